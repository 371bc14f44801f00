/*
 * Shows a coupon detail report in a Crystal Reports viewer for one date range, session and firm.
 * The caller passes the criteria through DATA before the form loads. On load, the footer text and
 * report folder come from the dmac connection, and the COUPON attribute and report header come
 * from the firm-and-session dlac connection. One of three coupon queries, chosen by type, fills a
 * DataTable that feeds COUPONREPORT.rpt along with four parameters. Escape asks before closing,
 * and closing the form passes the viewer to ShownReport.Close.
 */
using System.Windows.Forms;
using System;
using System.Data;
using System.Drawing.Printing;
using System.Data.SqlClient;
using D = System.Drawing;
using CrystalDecisions.CrystalReports.Engine;

namespace POS.Report
{
    public partial class COUPONDETAILFORM : Form
    {
        /// <summary>
        /// Starts as an unopened connection, so the finally block in Load can call Close even if
        /// building the dlac connection throws before con is replaced.
        /// </summary>
        System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection();
        /// <summary>
        /// Built in the constructor from dmac and used only for the PCS_INFO and APOS_ReportPath
        /// lookups.
        /// </summary>
        System.Data.SqlClient.SqlConnection mcon = null;
        System.Data.SqlClient.SqlDataAdapter da;
        System.Data.DataTable dt;
        System.Data.DataSet ds;
        System.Data.DataSet dsRPTPATH;
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        string reportpath = "";
        /// <summary>
        /// Set only by DATA and read in Load, so DATA must run before the form is shown; frmdt and
        /// todt must be text that Convert.ToDateTime can parse.
        /// </summary>
        string type, frmdt, todt, session, firm;
        /// <summary>
        /// Filled in Load; rphead, sno and header become report parameters, and active decides
        /// whether rphead is looked up.
        /// </summary>
        string  active, rphead, sno, header;

        public COUPONDETAILFORM()
        {
            // Only the connection string of dmac is kept; mcon is a separate connection object
            // built from it.
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
            // The viewer is handed to ShownReport.Close when the form closes.
            this.FormClosed += (s, e) => ShownReport.Close(crystalReportViewer1);
        }

        /// <summary>
        /// Stores the criteria only and runs no queries. A type of "ALL" lists every coupon, "U"
        /// lists applied coupons (GU='Y'), and any other value lists coupons that were not applied
        /// (GU='N').
        /// </summary>
        public void DATA(string tp, string fdt, string tdt, string ssn, string fm)
        {
            type = tp;
            frmdt = fdt;
            todt = tdt;
            session = ssn;
            firm = fm;
        }

        private void COUPONDETAILFORM_Load(object sender, EventArgs e)
        {
            try
            {
                // SqlDataAdapter.Fill opens a closed connection and closes it again afterwards, so
                // con and mcon are never opened explicitly here.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                string str = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                da = new System.Data.SqlClient.SqlDataAdapter(str, mcon);
                ds = new System.Data.DataSet();
                da.Fill(ds, "PCS_INFO");
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    // Only the first row is read. A DBNull or empty CPrintText gives an empty
                    // footer text.
                    sno = (string.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString())) ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    // With no PCS_INFO admin row, the footer falls back to fixed text.
                    sno = "Developed by Example Software-0000000000";
                }
                string strRPTPATH = "select ReportPath from APOS_ReportPath";
                da = new System.Data.SqlClient.SqlDataAdapter(strRPTPATH, mcon);
                dsRPTPATH = new System.Data.DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // The folder is joined directly to the file name, so it needs a trailing
                    // backslash; for example, "D:\Reports\" becomes "D:\Reports\COUPONREPORT.rpt".
                    // An empty value uses the fixed default folder.
                    reportpath = (string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString())) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }
                // Only the COUPON attribute row for this firm matters, and just its first row is
                // read.
                string strAR = "select Active from APOS_ARAttributes where FIRM=@Firm and Attributes='COUPON'";
                da = new SqlDataAdapter(strAR, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    active = ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                {
                    active = "False";
                }
                // The comparison is exact and case-sensitive. A bit column converts to "True" or
                // "False", but a value such as "1" or "true" leaves the header blank.
                if (active == "True")
                {
                    string str1 = "select Report_Header from APOS_AllHeader where FIRM=@Firm";
                    da = new SqlDataAdapter(str1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        rphead = ds.Tables[0].Rows[0]["Report_Header"].ToString();
                    }
                    else
                    {
                        rphead = "";
                    }
                }
                else
                {
                    rphead = "";
                }

                // All three branches load the same .rpt file with the same parameters; only the GU
                // filter and the header wording differ.
                if (type == "ALL")
                {
                    // With frmdt "A" and todt "B", the header reads "COUPON DETAIL FROM A TO B",
                    // using the caller's text as given.
                    header = "COUPON DETAIL FROM " + frmdt + " TO " + todt;
                    // The INNER JOIN leaves out coupons whose Cust_Code has no APOS_Customer row.
                    // BETWEEN includes both end dates.
                    string str2 = "select AUTO_COUPON.Cust_Code,AUTO_COUPON.POS_Code,AUTO_COUPON.DPOS,AUTO_COUPON.CouponNo," +
                        "AUTO_COUPON.BarCouponNo,AUTO_COUPON.BillNo,AUTO_COUPON.CouponAmt,AUTO_COUPON.CouDate,AUTO_COUPON.GU,AUTO_COUPON.ABillNo,AUTO_COUPON.ABillDate," +
                        "AUTO_COUPON.Session,AUTO_COUPON.Firm,APOS_Customer.Cust_Code as Expr1,APOS_Customer.Cust_Name,APOS_Customer.Title,APOS_Customer.Cust_MobileNo from AUTO_COUPON INNER JOIN " +
                        "APOS_Customer ON AUTO_COUPON.Cust_Code=APOS_Customer.Cust_Code " +
                        "where AUTO_COUPON.CouDate between @FROMDATE and @TODATE and AUTO_COUPON.Session=@Session and AUTO_COUPON.Firm=@Firm";
                    da = new System.Data.SqlClient.SqlDataAdapter(str2, con);
                    // Convert.ToDateTime parses with the current culture; text it cannot parse
                    // throws a FormatException, which the general catch shows.
                    da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(frmdt));
                    da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new System.Data.DataTable();
                    da.Fill(dt);
                    ReportDocument orpt = new ReportDocument();
                    // A missing or unreadable file throws here and is reported by the general
                    // catch.
                    orpt.Load(reportpath + "COUPONREPORT.rpt");
                    orpt.SetDataSource(dt);
                    // The parameter names FIRM, RPHEAD, HEADER and SNO must exist in
                    // COUPONREPORT.rpt, and SetParameterValue is called after SetDataSource.
                    orpt.SetParameterValue("FIRM", firm);
                    orpt.SetParameterValue("RPHEAD", rphead);
                    orpt.SetParameterValue("HEADER", header);
                    orpt.SetParameterValue("SNO", sno);
                    crystalReportViewer1.ReportSource = orpt;
                }
                else if (type == "U")
                {
                    // Same columns and join as the ALL query, limited to rows with GU='Y'.
                    header = "APPLIED COUPON DETAIL FROM " + frmdt + " TO " + todt;
                    string str2 = "select AUTO_COUPON.Cust_Code,AUTO_COUPON.POS_Code,AUTO_COUPON.DPOS,AUTO_COUPON.CouponNo," +
                        "AUTO_COUPON.BarCouponNo,AUTO_COUPON.BillNo,AUTO_COUPON.CouponAmt,AUTO_COUPON.CouDate,AUTO_COUPON.GU,AUTO_COUPON.ABillNo,AUTO_COUPON.ABillDate," +
                        "AUTO_COUPON.Session,AUTO_COUPON.Firm,APOS_Customer.Cust_Code as Expr1,APOS_Customer.Cust_Name,APOS_Customer.Title,APOS_Customer.Cust_MobileNo from AUTO_COUPON INNER JOIN " +
                        "APOS_Customer ON AUTO_COUPON.Cust_Code=APOS_Customer.Cust_Code " +
                        "where AUTO_COUPON.CouDate between @FROMDATE and @TODATE and AUTO_COUPON.GU='Y' and AUTO_COUPON.Session=@Session and AUTO_COUPON.Firm=@Firm";
                    da = new System.Data.SqlClient.SqlDataAdapter(str2, con);
                    da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(frmdt));
                    da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new System.Data.DataTable();
                    da.Fill(dt);
                    ReportDocument orpt = new ReportDocument();
                    orpt.Load(reportpath + "COUPONREPORT.rpt");
                    orpt.SetDataSource(dt);
                    orpt.SetParameterValue("FIRM", firm);
                    orpt.SetParameterValue("RPHEAD", rphead);
                    orpt.SetParameterValue("HEADER", header);
                    orpt.SetParameterValue("SNO", sno);
                    crystalReportViewer1.ReportSource = orpt;
                }
                else
                {
                    // Any type other than "ALL" or "U", including null, reaches this branch.
                    header = "NOT APPLIED COUPON DETAIL FROM " + frmdt + " TO " + todt;
                    // Same columns and join as the ALL query, limited to rows with GU='N'.
                    string str2 = "select AUTO_COUPON.Cust_Code,AUTO_COUPON.POS_Code,AUTO_COUPON.DPOS,AUTO_COUPON.CouponNo," +
                        "AUTO_COUPON.BarCouponNo,AUTO_COUPON.BillNo,AUTO_COUPON.CouponAmt,AUTO_COUPON.CouDate,AUTO_COUPON.GU,AUTO_COUPON.ABillNo,AUTO_COUPON.ABillDate," +
                        "AUTO_COUPON.Session,AUTO_COUPON.Firm,APOS_Customer.Cust_Code as Expr1,APOS_Customer.Cust_Name,APOS_Customer.Title,APOS_Customer.Cust_MobileNo from AUTO_COUPON INNER JOIN " +
                        "APOS_Customer ON AUTO_COUPON.Cust_Code=APOS_Customer.Cust_Code " +
                        "where AUTO_COUPON.CouDate between @FROMDATE and @TODATE and AUTO_COUPON.GU='N' and AUTO_COUPON.Session=@Session and AUTO_COUPON.Firm=@Firm";
                    da = new System.Data.SqlClient.SqlDataAdapter(str2, con);
                    da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(frmdt));
                    da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new System.Data.DataTable();
                    da.Fill(dt);
                    ReportDocument orpt = new ReportDocument();
                    orpt.Load(reportpath + "COUPONREPORT.rpt");
                    orpt.SetDataSource(dt);
                    orpt.SetParameterValue("FIRM", firm);
                    orpt.SetParameterValue("RPHEAD", rphead);
                    orpt.SetParameterValue("HEADER", header);
                    orpt.SetParameterValue("SNO", sno);
                    crystalReportViewer1.ReportSource = orpt;
                }
            }
            catch (System.Data.SqlClient.SqlException Sqlexcp)
            {
                // SQL errors are shown as a message and the viewer is left without a report
                // source; the form stays open.
                MessageBox.Show(Sqlexcp.Message.ToString());
                return;
            }
            catch (Exception excp)
            {
                MessageBox.Show(excp.Message.ToString());
                return;
            }
            finally
            {
                // Runs after either catch returns as well, closing con; mcon is not closed here.
                con.Close();
            }
        }

        private void COUPONDETAILFORM_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set in the designer, so Escape reaches the form even when the viewer
            // has focus.
            if (e.KeyCode == Keys.Escape)
            {
                // OK closes the form, which then runs the FormClosed handler; Cancel leaves the
                // report open.
                DialogResult dr = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                if (dr == DialogResult.OK)
                {
                    this.Close();
                }
                return;
            }
        }
    }
}
