/*
 * Shows a Crystal Reports annexure for one firm and session over a date range: type "B" lists
 * sales bill lines and type "A" lists purchase entries. The caller must call DATA before the form
 * loads, because the Load handler reads the fields that DATA sets. On load, the firm's TIN and
 * address and the report folder are read through the master connection. The chosen query then runs
 * through a firm-and-session connection, and its table plus three parameters are bound to the
 * viewer. Escape asks before closing, and closing the form hands the viewer to ShownReport.Close.
 */
using CrystalDecisions.CrystalReports.Engine;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace POS.Report
{
    public partial class ANNEXUREB : Form
    {
        /// <summary>
        /// Placeholder that Load replaces with the firm-and-session connection; the finally block
        /// closes whichever instance is held.
        /// </summary>
        SqlConnection con = new SqlConnection();
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Built from dmac's connection string in the constructor; used only for the firm header
        /// and report-path lookups.
        /// </summary>
        SqlConnection mcon;
        SqlDataAdapter da;
        DataSet ds;
        DataSet dsRPTPATH;
        DataTable dt;
        string reportpath = "";

        /// <summary>
        /// Filled by DATA and read by the Load handler; the dates stay strings and reach SQL as
        /// string parameters.
        /// </summary>
        string frmdt;
        string todt;
        string session;
        string firm;
        string tinno;
        string type;
        /// <summary>
        /// add, add1, c and s each hold one address part with its separator in front, or an empty
        /// string, so joining them skips blank parts.
        /// </summary>
        string add;
        string add1;
        string c;
        string s;
        string tax;
        public ANNEXUREB()
        {
            // CreateConnection runs first so that dmac.SqlCon is set before its connection string
            // is copied.
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
            this.FormClosed += (s, ev) => ShownReport.Close(crystalReportViewer1);
        }
        /// <summary>
        /// Only stores its arguments; nothing is queried until the form's Load event fires. tp
        /// selects the report, and vat is the tax-code filter used by type "B".
        /// </summary>
        public void DATA(string dtfrm, string dtto, string tp, string ssn,string fm, string vat)
        {
            frmdt = dtfrm;
            todt = dtto;
            type = tp;
            session = ssn;
            firm = fm;
            tax = vat;
        }

        private void ANNEXUREB_Load(object sender, EventArgs e)
        {
            try
            {
                // Connection for the transaction tables of the chosen firm and session; all three
                // report queries run through it.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);



                // Firm header lookup by company name; if several rows match, only the first is
                // used.
                string d = "select TIN_No,Address,Address1,City,State from AUTO_FIRM where Company_Name=@Company_Name";
                da = new SqlDataAdapter(d, mcon);
                da.SelectCommand.Parameters.AddWithValue("@Company_Name", firm);
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    tinno = ds.Tables[0].Rows[0]["TIN_No"].ToString();
                    // Example: Address "Main Rd", Address1 empty, City "Pune", State empty gives
                    // add ",Main Rd", add1 "", c ", Pune" and s "". The FIRM parameter then
                    // becomes the firm name followed by " ,Main Rd, Pune".
                    if (string.IsNullOrEmpty(ds.Tables[0].Rows[0]["Address"].ToString()))
                        add = "";
                    else
                        add = ","+ds.Tables[0].Rows[0]["Address"].ToString();

                    if (string.IsNullOrEmpty(ds.Tables[0].Rows[0]["Address1"].ToString()))
                        add1 = "";
                    else
                        add1 = ", "+ds.Tables[0].Rows[0]["Address1"].ToString();
                    if (string.IsNullOrEmpty(ds.Tables[0].Rows[0]["City"].ToString()))
                        c = "";
                    else
                        c = ", "+ds.Tables[0].Rows[0]["City"].ToString();
                    if (string.IsNullOrEmpty(ds.Tables[0].Rows[0]["State"].ToString()))
                        s = "";
                    else
                        s = ", "+ds.Tables[0].Rows[0]["State"].ToString();

                }
                else
                {
                    // No matching firm row: every part is blanked so the report parameters are
                    // still set, to empty text.
                    tinno = "";
                    add = "";
                    add1 = "";
                    c = "";
                    s = "";
                }



                // Only the first row's ReportPath is used. A missing row or an empty value falls
                // back to the default folder. The path is joined directly to the .rpt file name,
                // so a stored path needs its trailing backslash.
                string q2 = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(q2, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {

                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();

                }
                else
                    reportpath = @"C:\NORVENO\";

                // Any type other than "A" or "B" leaves the viewer without a report and shows no
                // message.
                if (type == "B")
                {
                    // An empty or null tax limits the rows to Tax_Code 'NT'; otherwise the else
                    // branch filters on the given code. Both branches keep only Paid or Pending
                    // bills. The inner joins drop any bill line that lacks a matching item, group,
                    // customer or BillPrint row.
                    if (string.IsNullOrEmpty(tax))
                    {

                        string x = "SELECT APOS_Billing.Bill_No, APOS_Group_Master.Commodity_Code,APOS_Group_Master.GroupCode, APOS_Customer.Cust_Name, APOS_Customer.Cust_Address, APOS_Customer.Cust_City, APOS_Customer.Cust_State, APOS_Customer.Cust_TINNO, APOS_Billing.VAT_Percentage, APOS_Billing.Taxable_Amt,APOS_Billing.Date, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.VAT, APOS_Billing.NetAmount, APOS_PurchaseMaster.UOM,APOS_BillPrint.Round_Value "
                             +"FROM APOS_Billing INNER JOIN APOS_PurchaseMaster on APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code "
                             + "INNER JOIN APOS_Group_Master on APOS_PurchaseMaster.Item_Group=APOS_Group_Master.GroupCode "
            + "INNER JOIN APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code "
           + "INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No "
            +"where APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Tax_Code='NT' and (APOS_Billing.Bill_Status='Paid' or APOS_Billing.Bill_Status='Pending') "
             +" and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(x, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", frmdt);
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", todt);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        dt = new DataTable();
                        da.Fill(dt);
                        // The .rpt is read from the report folder at run time. The data source is
                        // set before the parameters, and the report must define SESSION, FIRM and
                        // TINNO or SetParameterValue throws into the catch below.
                        ReportDocument cr = new ReportDocument();
                        cr.Load(reportpath + "ANNEXUREB.rpt");
                        cr.SetDataSource(dt);
                        cr.SetParameterValue("SESSION", session);
                        cr.SetParameterValue("FIRM", firm+" "+add+add1+c+s);
                        cr.SetParameterValue("TINNO", tinno);
                        crystalReportViewer1.ReportSource = cr;
                    }
                    else
                    {
                        // Same query as the NT branch, except that Tax_Code comes from the
                        // @TaxCode parameter.
                        string x = "SELECT APOS_Billing.Bill_No, APOS_Group_Master.Commodity_Code,APOS_Group_Master.GroupCode, APOS_Customer.Cust_Name, APOS_Customer.Cust_Address, APOS_Customer.Cust_City, APOS_Customer.Cust_State, APOS_Customer.Cust_TINNO, APOS_Billing.VAT_Percentage, APOS_Billing.Taxable_Amt,APOS_Billing.Date, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.VAT, APOS_Billing.NetAmount, APOS_PurchaseMaster.UOM,APOS_BillPrint.Round_Value "
                             + "FROM APOS_Billing INNER JOIN APOS_PurchaseMaster on APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code "
                             + "INNER JOIN APOS_Group_Master on APOS_PurchaseMaster.Item_Group=APOS_Group_Master.GroupCode "
            + "INNER JOIN APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code "
           + "INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No "
            + "where APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Tax_Code=@TaxCode and (APOS_Billing.Bill_Status='Paid' or APOS_Billing.Bill_Status='Pending') "
             + " and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";

                        da = new SqlDataAdapter(x, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", frmdt);
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", todt);
                        da.SelectCommand.Parameters.AddWithValue("@TaxCode", tax);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cr = new ReportDocument();
                        cr.Load(reportpath + "ANNEXUREB.rpt");
                        cr.SetDataSource(dt);
                        cr.SetParameterValue("SESSION", session);
                        cr.SetParameterValue("FIRM", firm + " " + add + add1 + c + s);
                        cr.SetParameterValue("TINNO", tinno);
                        crystalReportViewer1.ReportSource = cr;
                    }

                }

                // Purchase entries in the date range, kept only for suppliers whose LST_No is
                // neither NULL nor empty. NULLIF turns '' into NULL so that one IS NOT NULL test
                // covers both cases. Each entry must also match an APOS_PETotal row by
                // Reference_No.
                if (type == "A")
                {
                    string x = "SELECT APOS_Group_Master.Commodity_Code, APOS_PETotal.Round_Value, APOS_PurchaseMaster.UOM, APOS_PurchaseEntry.Pur_EntryNo, APOS_PurchaseEntry.Date, " +
                    " APOS_PurchaseEntry.Cal_Vat, APOS_PurchaseEntry.Tax_Amt, APOS_PurchaseEntry.Amount, APOS_PurchaseEntry.Quantity, APOS_Supplier_Master.Supplier_Name, " +
                    "APOS_Supplier_Master.Address, APOS_Supplier_Master.CityName, APOS_Supplier_Master.StateName, APOS_Supplier_Master.LST_No, " +
                    " APOS_PurchaseEntry.Item_Description FROM APOS_PurchaseEntry INNER JOIN APOS_PETotal on APOS_PurchaseEntry.Reference_No=APOS_PETotal.Reference_No INNER JOIN " +
                    " APOS_PurchaseMaster on APOS_PurchaseEntry.Item_Code=APOS_PurchaseMaster.Item_Code INNER JOIN APOS_Group_Master " +
                    "ON APOS_PurchaseMaster.Item_Group=APOS_Group_Master.GroupCode INNER JOIN APOS_Supplier_Master on APOS_PurchaseEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code " +
                    "where APOS_PurchaseEntry.Date between @FromDate and @ToDate and NULLIF(APOS_Supplier_Master.LST_No, '') IS NOT NULL"
+ " and APOS_PurchaseEntry.Firm=@Firm and APOS_PurchaseEntry.Session=@Session";
                    da = new SqlDataAdapter(x, con);
                    da.SelectCommand.Parameters.AddWithValue("@FromDate", frmdt);
                    da.SelectCommand.Parameters.AddWithValue("@ToDate", todt);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    da.Fill(dt);
                    ReportDocument cr = new ReportDocument();
                    // Uses the same folder and the same three parameters as type "B", but loads
                    // the other report file.
                    cr.Load(reportpath + "ANNEXUREA.rpt");
                    cr.SetDataSource(dt);
                    cr.SetParameterValue("SESSION", session);
                    cr.SetParameterValue("FIRM", firm + " " + add + add1 + c + s);
                    cr.SetParameterValue("TINNO", tinno);
                    crystalReportViewer1.ReportSource = cr;
                }
            }
            catch(SqlException ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Fill opens and closes a closed connection by itself, so this Close is for the
                // firm-and-session connection.
                con.Close();
            }

        }

        /// <summary>
        /// The designer sets KeyPreview, so the form sees Escape even while the viewer has focus.
        /// </summary>
        private void ANNEXUREB_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Cancel keeps the form open; only OK closes it.
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    this.Close();
                }
            }
        }
    }
}
