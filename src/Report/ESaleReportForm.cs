/*
 * Builds the daily sale report shown in the form's Crystal Reports viewer. PDData must run before
 * the form is shown, because the Load handler reads the date, POS code, session, firm and flag it
 * stores. On load, the master connection supplies the print text and the report folder. The
 * firm/session connection says whether a custom report header is active, and runs one of four bill
 * queries chosen by the flag and by whether a POS code was given. The rows and four parameters are
 * bound to SaleReportWC.rpt. Any error is shown in a message box, and Escape asks before closing.
 */
#region

using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

#endregion

namespace POS.Report
{
    public partial class ESaleReportForm : Form
    {
        /// <summary>
        /// Data access built per firm and session in the Load handler; its connection string feeds
        /// con.
        /// </summary>
        private readonly DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Master data access whose connection is created in the constructor and feeds mcon.
        /// </summary>
        private readonly DataMAccess dmac = new DataMAccess();
        /// <summary>
        /// Replaced in the Load handler by a firm/session connection. The initial empty instance
        /// only matters if the handler fails before that, so the finally block still has something
        /// to close.
        /// </summary>
        private SqlConnection con = new SqlConnection();
        /// <summary>
        /// Rebuilt for each query in the Load handler; no adapter outlives a single query.
        /// </summary>
        private SqlDataAdapter da;
        /// <summary>
        /// Reused for the PCS_INFO lookup, the attribute lookup and the header lookup, each time as
        /// a fresh DataSet.
        /// </summary>
        private DataSet ds;
        private DataSet dsRPTPATH;
        private DataTable dt;
        /// <summary>
        /// Master connection. Fill opens and closes it itself for the PCS_INFO and APOS_ReportPath
        /// queries.
        /// </summary>
        private SqlConnection mcon;
        /// <summary>
        /// Text of the Active column; a bit column reads "True" or "False" through ToString, and
        /// only "True" enables a custom header.
        /// </summary>
        public string Active;

        public string billdate,
            poscode;

        /// <summary>
        /// Only "Y" selects the branch that filters a given POS code on POS_Code. Any other value
        /// filters it on DPOS.
        /// </summary>
        public string def = "N";
        public string firm;
        public string Header;
        /// <summary>
        /// Folder prefix for the .rpt file, joined by plain concatenation, so a stored path needs
        /// its trailing backslash.
        /// </summary>
        public string reportpath = "";
        public string rpheader;
        public string session;
        public string sno;

        /// <summary>
        /// Connects to the master data before InitializeComponent, so mcon is ready by the time
        /// Load fires.
        /// </summary>
        public ESaleReportForm()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        /// <summary>
        /// Stores the filter values that the Load handler reads. Call it after construction and
        /// before showing the form, or the queries run with null values.
        /// </summary>
        public void PDData(string date, string pcode, string tdate, string ssn, string fm, string pdef)
        {
            billdate = date;
            poscode = pcode;
            session = ssn;
            firm = fm;
            def = pdef;
        }

        /// <summary>
        /// Runs every lookup in a fixed order: print text, report path, attribute flag, header,
        /// then the bill query. Each later step uses values set by the earlier ones.
        /// </summary>
        private void ESaleReportForm_Load(object sender, EventArgs e)
        {
            try

            {
                // Must come before any con query, since the attribute, header and bill queries all
                // go through this firm/session connection.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);


                // Only the first Admin row is read when several match.
                var qry = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(qry, mcon);
                ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                // An empty CPrintText leaves sno as "". Only a missing Admin row falls back to the
                // fixed credit text below.
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    sno = string.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString())
                        ? ""
                        : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    sno = "Developed by Example Softworks-0000000000";
                }

                qry = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(qry, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                // An empty or missing ReportPath falls back to the same default folder, so
                // reportpath is never empty after this step.
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString())
                        ? @"C:\NORVENO\"
                        : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }

                // A null poscode is sent as "", so the lookup still runs and simply matches rows
                // with an empty POS code.
                qry = "select Active from APOS_ARAttributes where Attributes='Sale Report' and POS_Code=@poscode and Firm=@firm";
                da = new SqlDataAdapter(qry, con);
                da.SelectCommand.Parameters.AddWithValue("@poscode", poscode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@firm", firm);
                ds = new DataSet();
                da.Fill(ds);
                // No matching attribute row counts as inactive, the same as a stored False.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    Active = ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                {
                    Active = "False";
                }

                // The header lookup runs only when the attribute is active. Every other outcome,
                // including a missing header row, leaves rpheader as "", so the report parameter
                // is never null.
                if (Active == "True")
                {
                    qry = "select Report_Header from APOS_ALLHeader where POS_Code=@poscode and Firm=@firm";
                    da = new SqlDataAdapter(qry, con);
                    da.SelectCommand.Parameters.AddWithValue("@poscode", poscode ?? "");
                    da.SelectCommand.Parameters.AddWithValue("@firm", firm);
                    ds = new DataSet();
                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        rpheader = ds.Tables[0].Rows[0]["Report_Header"].ToString();
                    }
                    else
                    {
                        rpheader = "";
                    }
                }
                else
                {
                    rpheader = "";
                }


                // Four cases from two tests: def "Y" or not, and poscode empty or not. When
                // poscode is empty, both def branches run the same query over all POS codes. When
                // a code is given, def "Y" matches it against POS_Code and any other def matches
                // it against DPOS.
                if (def == "Y")
                {
                    if (string.IsNullOrEmpty(poscode))
                    {
                        // Header text is the same in every branch; only the filter differs.
                        Header = "SALE(ALL) ON " + billdate;
                        // Joins bill header, line, sale info and customer rows for one date,
                        // session and firm. Only ITYPE 'N' lines on non-cancelled 'Bill'
                        // settlements are kept. Style 103 reads billdate as dd/mm/yyyy. The ORDER
                        // BY first swaps the bill's Prefix for spaces of equal length, so digits
                        // inside the prefix are skipped. It then sorts by the text before the
                        // first remaining digit and by the rest as an integer. For example, with
                        // Prefix INV, "INV9" gives INV and 9, and "INV10" gives INV and 10, so 9
                        // comes before 10 rather than after it as a plain string sort would.
                        qry =
                            "SELECT  APOS_Billing.SubTotal, APOS_BillPrint.Bill_No,APOS_BillPrint.Discount as Expr1,APOS_BillPrint.Freight,APOS_Billing.Discount,APOS_Billing.VAT_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_Billing.VAT,APOS_Billing.NetAmount, " +
                            "APOS_BillPrint.Amount, APOS_Billing.Other_Tax, APOS_Billing.Sales_Tax,APOS_Billing.Item_Code,APOS_BillPrint.Date,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt,APOS_Billing.NonTax_Amt, " +
                            "APOS_BillPrint.Bill_Status,APOS_BillPrint.Round_Value,APOS_BillPrint.Special_DiscAmt, " +
                            "APOS_SaleInfo.Company_Name, APOS_SaleInfo.Company_Code,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_TINNO FROM " +
                            "APOS_BillPrint INNER JOIN APOS_SaleInfo ON APOS_BillPrint.POS_Code = APOS_SaleInfo.POS_Code and APOS_BillPrint.Firm=APOS_SaleInfo.Firm " +
                            "INNER JOIN APOS_Billing ON APOS_BillPrint.Bill_No = APOS_Billing.Bill_No INNER JOIN APOS_Customer ON APOS_BillPrint.Cust_Code=APOS_Customer.Cust_Code " +
                            "where APOS_Billing.ITYPE='N' and APOS_BillPrint.Date= Convert(DateTime,@billdate,103) and APOS_BillPrint.Sett_Type='Bill' and APOS_BillPrint.Bill_Status<>'Cancelled' and " +
                            "APOS_BillPrint.Session=@session and APOS_BillPrint.Firm=@firm" +
                            " order by  LEFT(APOS_BillPrint.Bill_No,PATINDEX('%[0-9]%',REPLACE(APOS_BillPrint.Bill_No,APOS_BillPrint.Prefix,SPACE(Len(APOS_BillPrint.Prefix))))-1), " +
                            "CONVERT(INT,SUBSTRING(APOS_BillPrint.Bill_No,PATINDEX('%[0-9]%',REPLACE(APOS_BillPrint.Bill_No,APOS_BillPrint.Prefix,SPACE(Len(APOS_BillPrint.Prefix)))),LEN(APOS_BillPrint.Bill_No)))";
                        // Fill opens the firm connection itself when it is closed and leaves it as
                        // it found it.
                        da = new SqlDataAdapter(qry, con);
                        da.SelectCommand.Parameters.AddWithValue("@billdate", billdate ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@session", session ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        // Rows are fed straight to the report, so the column names in the SELECT
                        // must match the fields SaleReportWC.rpt expects.
                        var SaleRep = new ReportDocument();
                        SaleRep.Load(reportpath + "SaleReportWC.rpt");
                        SaleRep.SetDataSource(dt);
                        // The four parameter names must match those defined in the .rpt file. A
                        // name the report lacks raises an exception, which the catch blocks show
                        // as a message.
                        SaleRep.SetParameterValue("Header", Header);
                        SaleRep.SetParameterValue("RPHeader", rpheader);
                        SaleRep.SetParameterValue("FIRM", firm);
                        SaleRep.SetParameterValue("SNO", sno);
                        // Assigning the document renders the report in the viewer.
                        crystalReportViewer1.ReportSource = SaleRep;
                    }
                    else
                    {
                        Header = "SALE(ALL) ON " + billdate;
                        // Same columns and joins as the all-POS query but with a different column
                        // order, plus a filter on APOS_BillPrint.POS_Code.
                        qry =
                            "SELECT   APOS_Billing.SubTotal, APOS_BillPrint.Bill_No,APOS_BillPrint.Discount as Expr1,APOS_Billing.VAT,APOS_BillPrint.Freight, " +
                            "APOS_Billing.Discount, APOS_Billing.VAT_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_Billing.NetAmount, APOS_BillPrint.Amount, APOS_Billing.Other_Tax, " +
                            "APOS_Billing.Sales_Tax,APOS_Billing.Item_Code,APOS_BillPrint.Date,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt,APOS_Billing.NonTax_Amt, APOS_BillPrint.Bill_Status,APOS_BillPrint.Round_Value,APOS_BillPrint.Special_DiscAmt, " +
                            "APOS_SaleInfo.Company_Name, APOS_SaleInfo.Company_Code,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_TINNO FROM " +
                            "APOS_BillPrint INNER JOIN APOS_SaleInfo ON APOS_BillPrint.POS_Code = APOS_SaleInfo.POS_Code and APOS_BillPrint.Firm=APOS_SaleInfo.Firm " +
                            " INNER JOIN APOS_Billing ON APOS_BillPrint.Bill_No = APOS_Billing.Bill_No INNER JOIN APOS_Customer ON APOS_BillPrint.Cust_Code=APOS_Customer.Cust_Code " +
                            "where APOS_Billing.ITYPE='N' and APOS_BillPrint.Date=Convert(DateTime,@billdate,103) and APOS_BillPrint.Sett_Type='Bill' and APOS_BillPrint.Bill_Status<>'Cancelled' " +
                            "and APOS_BillPrint.POS_Code=@poscode and APOS_BillPrint.Session=@session and APOS_BillPrint.Firm=@firm" +
                            " order by  LEFT(APOS_BillPrint.Bill_No,PATINDEX('%[0-9]%',REPLACE(APOS_BillPrint.Bill_No,APOS_BillPrint.Prefix,SPACE(Len(APOS_BillPrint.Prefix))))-1), " +
                            "CONVERT(INT,SUBSTRING(APOS_BillPrint.Bill_No,PATINDEX('%[0-9]%',REPLACE(APOS_BillPrint.Bill_No,APOS_BillPrint.Prefix,SPACE(Len(APOS_BillPrint.Prefix)))),LEN(APOS_BillPrint.Bill_No)))";
                        da = new SqlDataAdapter(qry, con);
                        da.SelectCommand.Parameters.AddWithValue("@billdate", billdate ?? "");
                        // poscode is known to be non-empty in this branch, so no null fallback is
                        // applied.
                        da.SelectCommand.Parameters.AddWithValue("@poscode", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@session", session ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        var SaleRep = new ReportDocument();
                        SaleRep.Load(reportpath + "SaleReportWC.rpt");
                        SaleRep.SetDataSource(dt);
                        SaleRep.SetParameterValue("Header", Header);
                        SaleRep.SetParameterValue("RPHeader", rpheader);
                        SaleRep.SetParameterValue("FIRM", firm);
                        SaleRep.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = SaleRep;
                    }
                }
                else
                {
                    // Flag is not "Y". With no POS code this is the same all-POS query and binding
                    // as the "Y" case above.
                    if (string.IsNullOrEmpty(poscode))
                    {
                        Header = "SALE(ALL) ON " + billdate;
                        qry =
                            "SELECT  APOS_Billing.SubTotal, APOS_BillPrint.Bill_No,APOS_BillPrint.Discount as Expr1,APOS_BillPrint.Freight,APOS_Billing.Discount,APOS_Billing.VAT_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_Billing.VAT,APOS_Billing.NetAmount, " +
                            "APOS_BillPrint.Amount, APOS_Billing.Other_Tax, APOS_Billing.Sales_Tax,APOS_Billing.Item_Code,APOS_BillPrint.Date,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt,APOS_Billing.NonTax_Amt, " +
                            "APOS_BillPrint.Bill_Status,APOS_BillPrint.Round_Value,APOS_BillPrint.Special_DiscAmt, " +
                            "APOS_SaleInfo.Company_Name, APOS_SaleInfo.Company_Code,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_TINNO FROM " +
                            "APOS_BillPrint INNER JOIN APOS_SaleInfo ON APOS_BillPrint.POS_Code = APOS_SaleInfo.POS_Code and APOS_BillPrint.Firm=APOS_SaleInfo.Firm " +
                            "INNER JOIN APOS_Billing ON APOS_BillPrint.Bill_No = APOS_Billing.Bill_No INNER JOIN APOS_Customer ON APOS_BillPrint.Cust_Code=APOS_Customer.Cust_Code " +
                            "where APOS_Billing.ITYPE='N' and APOS_BillPrint.Date= Convert(DateTime,@billdate,103) and APOS_BillPrint.Sett_Type='Bill' and APOS_BillPrint.Bill_Status<>'Cancelled' and " +
                            "APOS_BillPrint.Session=@session and APOS_BillPrint.Firm=@firm" +
                            " order by  LEFT(APOS_BillPrint.Bill_No,PATINDEX('%[0-9]%',REPLACE(APOS_BillPrint.Bill_No,APOS_BillPrint.Prefix,SPACE(Len(APOS_BillPrint.Prefix))))-1), " +
                            "CONVERT(INT,SUBSTRING(APOS_BillPrint.Bill_No,PATINDEX('%[0-9]%',REPLACE(APOS_BillPrint.Bill_No,APOS_BillPrint.Prefix,SPACE(Len(APOS_BillPrint.Prefix)))),LEN(APOS_BillPrint.Bill_No)))";
                        da = new SqlDataAdapter(qry, con);
                        da.SelectCommand.Parameters.AddWithValue("@billdate", billdate ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@session", session ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        var SaleRep = new ReportDocument();
                        SaleRep.Load(reportpath + "SaleReportWC.rpt");
                        SaleRep.SetDataSource(dt);
                        SaleRep.SetParameterValue("Header", Header);
                        SaleRep.SetParameterValue("RPHeader", rpheader);
                        SaleRep.SetParameterValue("FIRM", firm);
                        SaleRep.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = SaleRep;
                    }
                    else
                    {
                        Header = "SALE(ALL) ON " + billdate;
                        // Like the "Y" per-POS query, except the POS code is matched against
                        // APOS_BillPrint.DPOS instead of POS_Code.
                        qry =
                            "SELECT   APOS_Billing.SubTotal, APOS_BillPrint.Bill_No,APOS_BillPrint.Discount as Expr1,APOS_Billing.VAT,APOS_BillPrint.Freight, " +
                            "APOS_Billing.Discount, APOS_Billing.VAT_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_Billing.NetAmount, APOS_BillPrint.Amount, APOS_Billing.Other_Tax, " +
                            "APOS_Billing.Sales_Tax,APOS_Billing.Item_Code,APOS_BillPrint.Date,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt,APOS_Billing.NonTax_Amt, APOS_BillPrint.Bill_Status,APOS_BillPrint.Round_Value,APOS_BillPrint.Special_DiscAmt, " +
                            "APOS_SaleInfo.Company_Name, APOS_SaleInfo.Company_Code,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_TINNO FROM " +
                            "APOS_BillPrint INNER JOIN APOS_SaleInfo ON APOS_BillPrint.POS_Code = APOS_SaleInfo.POS_Code and APOS_BillPrint.Firm=APOS_SaleInfo.Firm " +
                            " INNER JOIN APOS_Billing ON APOS_BillPrint.Bill_No = APOS_Billing.Bill_No INNER JOIN APOS_Customer ON APOS_BillPrint.Cust_Code=APOS_Customer.Cust_Code " +
                            "where APOS_Billing.ITYPE='N' and APOS_BillPrint.Date=Convert(DateTime,@billdate,103) and APOS_BillPrint.Sett_Type='Bill' and APOS_BillPrint.Bill_Status<>'Cancelled' " +
                            "and APOS_BillPrint.DPOS=@poscode and APOS_BillPrint.Session=@session and APOS_BillPrint.Firm=@firm" +
                            " order by  LEFT(APOS_BillPrint.Bill_No,PATINDEX('%[0-9]%',REPLACE(APOS_BillPrint.Bill_No,APOS_BillPrint.Prefix,SPACE(Len(APOS_BillPrint.Prefix))))-1), " +
                            "CONVERT(INT,SUBSTRING(APOS_BillPrint.Bill_No,PATINDEX('%[0-9]%',REPLACE(APOS_BillPrint.Bill_No,APOS_BillPrint.Prefix,SPACE(Len(APOS_BillPrint.Prefix)))),LEN(APOS_BillPrint.Bill_No)))";
                        da = new SqlDataAdapter(qry, con);
                        da.SelectCommand.Parameters.AddWithValue("@billdate", billdate ?? "");
                        // Non-empty here for the same reason as in the "Y" per-POS branch.
                        da.SelectCommand.Parameters.AddWithValue("@poscode", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@session", session ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        var SaleRep = new ReportDocument();
                        SaleRep.Load(reportpath + "SaleReportWC.rpt");
                        SaleRep.SetDataSource(dt);
                        SaleRep.SetParameterValue("Header", Header);
                        SaleRep.SetParameterValue("RPHeader", rpheader);
                        SaleRep.SetParameterValue("FIRM", firm);
                        SaleRep.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = SaleRep;
                    }
                }
            }
            catch (SqlException SQLexcep)
            {
                MessageBox.Show(SQLexcep.Message);
            }
            catch (Exception Excep)
            {
                MessageBox.Show(Excep.Message);
            }
            finally
            {
                // Closes only the firm connection. mcon needs no close here because Fill already
                // returns it to its prior state.
                con.Close();
            }
        }

        /// <summary>
        /// KeyPreview is set in the designer, so Escape reaches the form even while the viewer has
        /// focus. Cancel leaves the form open.
        /// </summary>
        private void ESaleReportForm_KeyDown(object sender, KeyEventArgs e)

        {
            if (e.KeyCode == Keys.Escape)
                if (MessageBox.Show(@"Do You want to Close ?", @"Warning", MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Asterisk) == DialogResult.OK)
                    Close();
        }
    }
}
