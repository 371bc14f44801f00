/*
 * Shows an expired-item list in a Crystal Reports viewer, filtered by dates, an optional item-code
 * range, location and firm. A caller must pass the filters through DATA before the form loads,
 * because the Load handler reads those fields. On load, footer text and the report folder come
 * from the connection built in the constructor, while the header flag, header text and item rows
 * come from a second connection built from firm and session. The handler picks one of four queries
 * from the date mode and whether both item bounds are set, then binds the resulting table and four
 * parameters to the report file.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace POS.Report
{
    public partial class EXPIREDITEMFORM : Form
    {
        /// <summary>
        /// Starts as an unconnected object so the finally block in Load always has something to
        /// close, even if Load fails before the per-firm connection is built.
        /// </summary>
        SqlConnection con = new SqlConnection();
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Built in the constructor and used only for the footer and report-path lookups; the
        /// adapter and data sets below are reused by every query in Load.
        /// </summary>
        SqlConnection mcon; SqlDataAdapter da; DataTable dt; DataSet ds; DataSet dsRPTPATH;
        /// <summary>
        /// The first eight are set by DATA; active, rphead, header and sno are worked out in Load.
        /// </summary>
        string expiredtype, location, fitem, titem, fdt, tdt, session, firm, active, rphead, header, sno;
        /// <summary>
        /// Used as a prefix joined straight to the report file name, so it must end with a path
        /// separator, as the fallback does.
        /// </summary>
        string reportpath = "";
        public EXPIREDITEMFORM()
        {
            // Runs before InitializeComponent, so mcon already has its connection string when the
            // form's Load event later fires.
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }
        /// <summary>
        /// Stores the filters without checking them; fdt and tdt are parsed later with
        /// Convert.ToDateTime under the current culture. An exptype of "Between" selects a date
        /// range, and any other value selects items expiring on or before frmdt.
        /// </summary>
        public void DATA(string exptype, string loc, string frmitem, string toitem, string frmdt, string todt, string ssn, string fm)
        {
            expiredtype = exptype; location = loc; fitem = frmitem; titem = toitem; fdt = frmdt; tdt = todt; session = ssn; firm = fm;
        }
        private void EXPIREDITEMFORM_Load(object sender, EventArgs e)
        {
            try
            {
                // Builds the per-firm connection from firm and session, so DATA has to be called
                // before the form is shown.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                string pci = "select Office_PhoneNo,CPrintText from IXRORIO_INFO where User_Level='Admin'"; 
                da = new SqlDataAdapter(pci, mcon); ds = new DataSet();
                da.Fill(ds, "IXRORIO_INFO");
                // Uses only the first Admin row; a blank CPrintText gives an empty footer, and no
                // row at all gives a fixed default footer text.
                if (ds.Tables["IXRORIO_INFO"].Rows.Count > 0) { sno = string.IsNullOrEmpty(ds.Tables["IXRORIO_INFO"].Rows[0]["CPrintText"].ToString()) == true ? "" : ds.Tables["IXRORIO_INFO"].Rows[0]["CPrintText"].ToString(); }
                else { sno = "Developed by Demo Vendor-0000000000"; }
                string rp = "select ReportPath from APOS_ReportPath"; da = new SqlDataAdapter(rp, mcon); dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                // A missing row or a blank path both fall back to the same fixed folder.
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0) { reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) == true ? "C:\\NORVENO\\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString(); }
                else { reportpath = "C:\\NORVENO\\"; }
                // The Active value is compared as text, so only a value whose string form is
                // exactly "True" turns the report header on.
                string check = "select Active from APOS_ARAttributes where  Attributes='Expired Item' and Firm=@Firm";
                da = new SqlDataAdapter(check, con);
                // A null firm is sent as DBNull; since an equality test with NULL never matches,
                // no row comes back and active becomes "False".
                da.SelectCommand.Parameters.AddWithValue("@Firm", (object)firm ?? DBNull.Value);
                ds = new DataSet(); da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0) { active = ds.Tables[0].Rows[0]["Active"].ToString(); }
                else { active = "False"; }
                if (active == "True")
                {
                    string rph = "select Report_Header from APOS_AllHeader where  Firm=@Firm";
                    da = new SqlDataAdapter(rph, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", (object)firm ?? DBNull.Value);
                    ds = new DataSet(); da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0) { rphead = ds.Tables[0].Rows[0]["Report_Header"].ToString(); }
                    else { rphead = ""; }
                }
                else { rphead = ""; }
                // For example, fitem "100" with titem "" takes the first inner branch, which drops
                // the item filter entirely.
                if (expiredtype == "Between")
                {
                    header = "EXPIRED ITEM LIST FROM " + fdt + " TO " + tdt;
                    // Both bounds are needed for the item filter; if either one is empty, all
                    // items are listed.
                    if (string.IsNullOrEmpty(fitem) || string.IsNullOrEmpty(titem))
                    {
                        // The inner join keeps only items whose purchase master row is marked 'Y'
                        // for the same location and firm, and each matching purchase row adds its
                        // own output row. BETWEEN includes both end dates.
                        string query = "select APOS_TempRate.Item_Code,APOS_TempRate.Item_Description,APOS_TempRate.MRP,APOS_TempRate.Expiry_Date from APOS_TempRate INNER JOIN APOS_PurchaseMaster " +
                            "on APOS_TempRate.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_TempRate.Location=APOS_PurchaseMaster.Location and APOS_TempRate.Firm=APOS_PurchaseMaster.Firm where " +
                            "APOS_PurchaseMaster.Expire=@Expire and APOS_TempRate.Expiry_Date between @FROMDATE and @TODATE and APOS_TempRate.Location=@Location and APOS_TempRate.Firm=@Firm order by Item_Code";
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@Expire", "Y");
                        da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(fdt));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(tdt));
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument oRPT = new ReportDocument();
                        // The file is loaded on every call and has to define the HEADER, RPHEAD,
                        // FIRM and SNO parameters; a missing one throws and ends up in the general
                        // catch.
                        oRPT.Load(reportpath + "EXPIREDITEMREPORT.rpt");
                        oRPT.SetDataSource(dt);
                        oRPT.SetParameterValue("HEADER", header);
                        oRPT.SetParameterValue("RPHEAD", rphead);
                        oRPT.SetParameterValue("FIRM", firm);
                        oRPT.SetParameterValue("SNO", sno);
                        // The viewer keeps this report as its source for as long as the form is
                        // open.
                        crystalReportViewer1.ReportSource = oRPT;
                    }
                    else
                    {
                        // Item codes are compared as strings under the database collation, so a
                        // range "100" to "200" also takes in "1500".
                        string query = "select APOS_TempRate.Item_Code,APOS_TempRate.Item_Description,APOS_TempRate.MRP,APOS_TempRate.Expiry_Date from APOS_TempRate INNER JOIN APOS_PurchaseMaster " +
                            "on APOS_TempRate.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_TempRate.Location=APOS_PurchaseMaster.Location and APOS_TempRate.Firm=APOS_PurchaseMaster.Firm where " +
                            "APOS_PurchaseMaster.Expire=@Expire and APOS_TempRate.Expiry_Date between @FROMDATE and @TODATE and APOS_TempRate.Item_Code between @FROMITEM and @TOITEM and APOS_TempRate.Location=@Location and APOS_TempRate.Firm=@Firm order by Item_Code";
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@Expire", "Y");
                        da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(fdt));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(tdt));
                        da.SelectCommand.Parameters.AddWithValue("@FROMITEM", fitem);
                        da.SelectCommand.Parameters.AddWithValue("@TOITEM", titem);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument oRPT = new ReportDocument();
                        oRPT.Load(reportpath + "EXPIREDITEMREPORT.rpt");
                        oRPT.SetDataSource(dt);
                        oRPT.SetParameterValue("HEADER", header);
                        oRPT.SetParameterValue("RPHEAD", rphead);
                        oRPT.SetParameterValue("FIRM", firm);
                        oRPT.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = oRPT;
                    }
                }
                else
                {
                    // In this mode only fdt is used; tdt is ignored and does not appear in the
                    // header.
                    header = "EXPIRED ITEM LIST ON OR BEFORE " + fdt;
                    if (string.IsNullOrEmpty(fitem) || string.IsNullOrEmpty(titem))
                    {
                        // Uses the same join as the range branch but applies only an upper date
                        // bound, so every earlier expiry is included.
                        string query = "select APOS_TempRate.Item_Code,APOS_TempRate.Item_Description,APOS_TempRate.MRP,APOS_TempRate.Expiry_Date from APOS_TempRate INNER JOIN APOS_PurchaseMaster " +
                            "on APOS_TempRate.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_TempRate.Location=APOS_PurchaseMaster.Location and APOS_TempRate.Firm=APOS_PurchaseMaster.Firm where " +
                            "APOS_PurchaseMaster.Expire=@Expire and APOS_TempRate.Expiry_Date <= @FROMDATE and APOS_TempRate.Location=@Location and APOS_TempRate.Firm=@Firm order by Item_Code";
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@Expire", "Y");
                        da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(fdt));
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument oRPT = new ReportDocument();
                        oRPT.Load(reportpath + "EXPIREDITEMREPORT.rpt");
                        oRPT.SetDataSource(dt);
                        oRPT.SetParameterValue("HEADER", header);
                        oRPT.SetParameterValue("RPHEAD", rphead);
                        oRPT.SetParameterValue("FIRM", firm);
                        oRPT.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = oRPT;
                    }
                    else
                    {
                        string query = "select APOS_TempRate.Item_Code,APOS_TempRate.Item_Description,APOS_TempRate.MRP,APOS_TempRate.Expiry_Date from APOS_TempRate INNER JOIN APOS_PurchaseMaster " +
                            "on APOS_TempRate.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_TempRate.Location=APOS_PurchaseMaster.Location and APOS_TempRate.Firm=APOS_PurchaseMaster.Firm where " +
                            "APOS_PurchaseMaster.Expire=@Expire and APOS_TempRate.Expiry_Date <= @FROMDATE and APOS_TempRate.Item_Code between @FROMITEM and @TOITEM and APOS_TempRate.Location=@Location and APOS_TempRate.Firm=@Firm order by Item_Code";
                        // Uses the same item-range rule as the date-range branch, with only the
                        // upper date bound.
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@Expire", "Y");
                        da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(fdt));
                        da.SelectCommand.Parameters.AddWithValue("@FROMITEM", fitem);
                        da.SelectCommand.Parameters.AddWithValue("@TOITEM", titem);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument oRPT = new ReportDocument();
                        oRPT.Load(reportpath + "EXPIREDITEMREPORT.rpt");
                        oRPT.SetDataSource(dt);
                        oRPT.SetParameterValue("HEADER", header);
                        oRPT.SetParameterValue("RPHEAD", rphead);
                        oRPT.SetParameterValue("FIRM", firm);
                        oRPT.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = oRPT;
                    }
                }
            }
            catch (SqlException ex)
            {
                // Only the message is shown; the form stays open with an empty viewer.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                // This also catches bad date text from Convert.ToDateTime and errors from loading
                // the report file or setting its parameters.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            finally
            {
                // Closes only the per-firm connection. Each Fill opens and closes its adapter's
                // connection on its own when that connection starts closed.
                con.Close();
            }
        }
        private void EXPIREDITEMFORM_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set in the designer, so Escape reaches this handler even when the
            // viewer has focus.
            if (e.KeyCode == Keys.Escape)
            {
                // OK closes the form; Cancel or closing the message box leaves it open.
                DialogResult result; result = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                if (result == DialogResult.OK)
                {
                    this.Close();
                }
                else
                {
                    return;
                }
            }
        }
    }
}
