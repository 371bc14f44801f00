/*
 * Builds a supplier-wise item sale listing for a date range and shows it in a report viewer.
 * SummaryData stores the filters, and the Load handler does the work. It reads the print text and
 * report folder over the master connection, queries bill lines over the firm and session's data
 * connection, and binds them to SupplierWiseSaleReport.rpt with firm, header and print-text
 * parameters. Escape asks for confirmation before closing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace POS.Report
{
    /// <summary>
    /// Shows the sale of the items of a range of suppliers in a report viewer. SUPPLIERWISESALE
    /// passes the filters through SummaryData before showing it; Load does the work. The supplier
    /// of an item is its APOS_PurchaseMaster row at the bill's location.
    /// </summary>
    public partial class SUPPLIERWISESALEFORM : Form
    {
        /// <summary>
        /// Starts as an unconfigured connection and is replaced in Load; if Load fails before that,
        /// the finally block closes this empty instance.
        /// </summary>
        SqlConnection con = new SqlConnection();
        SqlConnection mcon;
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        SqlDataAdapter da;
        DataSet ds;
        public string poscode, frmdate, todate, fromsupp, tosupp, session, firm, def, header, sno;
        public string reportpath = "";

        public SUPPLIERWISESALEFORM()
        {
            // The master connection string is copied when the form is built, before any filters
            // arrive; mcon serves the print text and report folder queries in Load.
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        /// <summary>
        /// Dates are the pickers' text; with def "Y" bills are matched on POS_Code, otherwise on
        /// DPOS. The supplier range applies only when both ends are given.
        /// </summary>
        public void SummaryData(string pcode, string date, string tdate, string fsupp, string tsupp, string ssn, string fm, string pdef)
        {
            poscode = pcode;
            frmdate = date;
            todate = tdate;
            fromsupp = fsupp;
            tosupp = tsupp;
            session = ssn;
            firm = fm;
            def = pdef;
        }

        private void SUPPLIERWISESALEFORM_Load(object sender, EventArgs e)
        {
            try
            {
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                da = new SqlDataAdapter("select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'", mcon);
                ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                // With no admin row, sno falls back to a fixed text; an admin row whose CPrintText
                // is empty still gives an empty sno.
                sno = ds.Tables["PCS_INFO"].Rows.Count > 0 ? ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString() : "Developed by EXAMPLESOFT-0000000000";

                da = new SqlDataAdapter("select ReportPath from APOS_ReportPath", mcon);
                ds = new DataSet();
                da.Fill(ds, "APOS_ReportPath");
                // The stored path is used only when a row exists and is non-empty, otherwise the
                // fixed folder; the file name is appended with no separator, so a stored path must
                // end in a backslash.
                reportpath = ds.Tables["APOS_ReportPath"].Rows.Count > 0 && !String.IsNullOrEmpty(ds.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? ds.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString() : @"C:\NORVENO\";

                header = "SUPPLIER WISE SALE FROM " + frmdate + " TO " + todate;
                // With fromsupp "S01" and tosupp empty, no supplier filter is applied at all,
                // rather than an open-ended one.
                bool range = !String.IsNullOrEmpty(fromsupp) && !String.IsNullOrEmpty(tosupp);
                // Items reach suppliers through APOS_PurchaseMaster on item, location and firm, so
                // an item with several purchase master rows at a location appears once per row.
                // Cancelled, refunded and finished bills are left out, and only bill settlements
                // count.
                string query = "SELECT APOS_PurchaseMaster.Supplier_Code, APOS_Supplier_Master.Supplier_Name, APOS_Billing.Item_Code, APOS_Billing.Item_Description, APOS_Billing.Item_Rate, APOS_Billing.Quantity, APOS_Billing.NetAmount, APOS_Billing.Date FROM APOS_Billing INNER JOIN APOS_PurchaseMaster on APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseMaster.Supplier_Code=APOS_Supplier_Master.Supplier_Code where "
                    + (def == "Y" ? "APOS_Billing.POS_Code=@POS_Code" : "APOS_Billing.DPOS=@POS_Code")
                    + " and APOS_Billing.Date between @FROMDATE and @TODATE"
                    + (range ? " and APOS_PurchaseMaster.Supplier_Code between @FSUPP and @TSUPP" : "")
                    + " and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm order by APOS_PurchaseMaster.Supplier_Code, APOS_Billing.Item_Code";
                da = new SqlDataAdapter(query, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                // Dates are parsed with the current culture and cut to midnight; a text that
                // cannot be parsed throws, and the catch shows its message.
                da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(frmdate).Date);
                da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate).Date);
                // Both supplier parameters are always added, with null sent as empty, even when
                // the range clause is left out of the query.
                da.SelectCommand.Parameters.AddWithValue("@FSUPP", fromsupp ?? "");
                da.SelectCommand.Parameters.AddWithValue("@TSUPP", tosupp ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                DataTable dt = new DataTable();
                da.Fill(dt);

                ReportDocument cryRpt = new ReportDocument();
                cryRpt.Load(reportpath + "SupplierWiseSaleReport.rpt");
                cryRpt.SetDataSource(dt);
                cryRpt.SetParameterValue("FIRM", firm);
                cryRpt.SetParameterValue("Header", header);
                cryRpt.SetParameterValue("SNO", sno);
                crystalReportViewer1.ReportSource = cryRpt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Fill opens and closes the connection itself; this Close also runs on the failure
                // paths.
                con.Close();
            }
        }

        private void SUPPLIERWISESALEFORM_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview, set in the designer, lets the form see Escape before the viewer does;
            // the form closes only after OK.
            if (e.KeyCode == Keys.Escape && MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                this.Close();
            }
        }
    }
}
