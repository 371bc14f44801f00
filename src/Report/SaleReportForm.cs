/*
 * Lists billed sale lines for a date range, for one POS or for all, in a report viewer built in
 * code. PDData stores the filters before the form loads. The Load handler reads the report folder
 * over the master connection, then queries bill headers joined to their lines and customers over
 * the firm and session's data connection. It binds the rows to the SaleReport layout picked by
 * memc, and Escape closes the window without asking.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;

namespace POS.Report
{
    /// <summary>
    /// The day's sale report that the billing screen's Sale Report button opens: the saved,
    /// uncancelled bill lines of the POS (all POS when none is given) from one date to the other,
    /// with their customers, in the layout SaleReport + memc (SaleReportWC: with customers).
    /// </summary>
    public class SaleReportForm : Form
    {
        private readonly DataLAccess dlac = new DataLAccess();
        private readonly DataMAccess dmac = new DataMAccess();
        private readonly CrystalReportViewer crystalReportViewer1 = new CrystalReportViewer();
        /// <summary>
        /// Set only through PDData; Load reads them as they stand when the form loads.
        /// </summary>
        private string fdate, poscode, tdate, memc, session, firm, def, withtcs;

        public SaleReportForm()
        {
            Name = "SaleReportForm";
            Text = "SALE REPORT";
            ClientSize = new Size(800, 500);
            KeyPreview = true;
            WindowState = FormWindowState.Maximized;
            crystalReportViewer1.Name = "crystalReportViewer1";
            crystalReportViewer1.Dock = DockStyle.Fill;
            Controls.Add(crystalReportViewer1);
            Load += SaleReportForm_Load;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }

        /// <summary>Must be called before the form loads; an empty pcode reports every POS.</summary>
        public void PDData(string fdate, string pcode, string tdate, string memc, string ssn, string fm, string pdef, string withtcs)
        {
            this.fdate = fdate;
            poscode = pcode;
            this.tdate = tdate;
            this.memc = memc;
            session = ssn;
            firm = fm;
            def = pdef;
            this.withtcs = withtcs;
        }

        private void SaleReportForm_Load(object sender, EventArgs e)
        {
            try
            {
                // The master connection is created on each load and is used only for the report
                // folder lookup.
                dmac.CreateConnection();
                DataTable path = new DataTable();
                new SqlDataAdapter("select ReportPath from APOS_ReportPath", dmac.SqlCon).Fill(path);
                // A missing row or an empty ReportPath falls back to the fixed folder; a stored
                // path must end in a separator because the file name is appended directly.
                string reportpath = path.Rows.Count > 0 && !string.IsNullOrEmpty(path.Rows[0][0].ToString()) ? path.Rows[0][0].ToString() : "C:\\NORVENO\\";
                dlac.CreateConnection(firm, session);
                // Headers join their lines on bill number, POS, session and firm, and customers
                // join by LEFT JOIN, so a bill with no matching customer still appears with empty
                // customer columns. Ordering by date, bill and S_No keeps each bill's lines
                // together in line order.
                SqlDataAdapter da = new SqlDataAdapter("SELECT APOS_BillPrint.Bill_No,APOS_BillPrint.Date,APOS_BillPrint.POS_Code,APOS_Billing.Item_Code,APOS_Billing.Item_Description,APOS_Billing.Quantity,APOS_Billing.SubTotal,APOS_Billing.Discount,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt,APOS_Billing.NonTax_Amt,APOS_Billing.VAT,APOS_Billing.CessAmt,APOS_Billing.NetAmount," +
                    "APOS_BillPrint.Amount,APOS_BillPrint.Round_Value,APOS_BillPrint.Sett_Mode,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_TINNO FROM APOS_BillPrint INNER JOIN APOS_Billing ON APOS_BillPrint.Bill_No=APOS_Billing.Bill_No and APOS_BillPrint.POS_Code=APOS_Billing.POS_Code and APOS_BillPrint.Session=APOS_Billing.Session and APOS_BillPrint.Firm=APOS_Billing.Firm " +
                    "LEFT JOIN APOS_Customer ON APOS_BillPrint.Cust_Code=APOS_Customer.Cust_Code where APOS_BillPrint.Date between Convert(DateTime,@fdate,103) and Convert(DateTime,@tdate,103) and APOS_BillPrint.Sett_Type='Bill' and APOS_BillPrint.Bill_Status<>'Cancelled' " +
                    "and (@poscode='' or APOS_BillPrint.POS_Code=@poscode) and APOS_BillPrint.Session=@session and APOS_BillPrint.Firm=@firm order by APOS_BillPrint.Date,APOS_BillPrint.Bill_No,APOS_Billing.S_No", new SqlConnection(dlac.SqlCon.ConnectionString));
                // The dates go to SQL as text and are converted there with style 103,
                // day/month/year, so the caller's text must follow that form; null is sent as an
                // empty string.
                da.SelectCommand.Parameters.AddWithValue("@fdate", fdate ?? "");
                da.SelectCommand.Parameters.AddWithValue("@tdate", tdate ?? "");
                // An empty code makes @poscode='' true, so the POS test drops out and every POS is
                // reported.
                da.SelectCommand.Parameters.AddWithValue("@poscode", poscode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@session", session ?? "");
                da.SelectCommand.Parameters.AddWithValue("@firm", firm);
                DataTable dt = new DataTable();
                da.Fill(dt);
                ReportDocument rd = new ReportDocument();
                // memc picks the layout: an empty value loads SaleReport.rpt, and "WC" loads
                // SaleReportWC.rpt.
                rd.Load(reportpath + "SaleReport" + memc + ".rpt");
                rd.SetDataSource(dt);
                // With poscode "P1" and dates A and B, the header reads "SALE(P1) FROM A TO B"; an
                // empty code shows ALL instead.
                rd.SetParameterValue("Header", "SALE(" + (string.IsNullOrEmpty(poscode) ? "ALL" : poscode) + ") FROM " + fdate + " TO " + tdate);
                rd.SetParameterValue("FIRM", firm);
                rd.SetParameterValue("WITHTCS", withtcs);
                crystalReportViewer1.ReportSource = rd;
            }
            catch (SqlException ex)
            {
                // Only SqlException is caught here; other exceptions raised while loading the
                // report leave the Load handler.
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
