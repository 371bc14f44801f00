/*
 * Computes per-tax-code sale and purchase totals for one location and date range and shows them in
 * a report viewer. TAXDATA stores the filters. Load reads the report folder over the master
 * connection and pulls sale lines and purchase entries over the firm and session's data connection
 * through Fill. It builds an in-memory TAXCOMPUTATION table with one row per tax code using Sum,
 * binds it to TAXCOMPUTATION.rpt, and Escape asks before closing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace POS.Report
{
    /// <summary>
    /// Shows the tax computation that TAXCOMPUTATIONE asks for: for one location and date range,
    /// the sales' taxable value and tax and the purchases' taxable value and input tax, per tax code,
    /// and the tax payable (sales tax less input tax).
    /// </summary>
    public partial class TAXCOMPUTATIONFORME : Form
    {
        /// <summary>
        /// Replaced in Load before the data queries run; Fill compares its argument against this
        /// field to decide whether to add the filter parameters.
        /// </summary>
        SqlConnection con = new SqlConnection();
        SqlConnection mcon;
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        SqlDataAdapter da;
        string location, frmdt, todt, session, firm, reportpath = "";

        public TAXCOMPUTATIONFORME()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        public void TAXDATA(string loc, string fdt, string tdt, string ssn, string fm)
        {
            location = loc;
            frmdt = fdt;
            todt = tdt;
            session = ssn;
            firm = fm;
        }

        private void TAXCOMPUTATIONFORME_Load(object sender, EventArgs e)
        {
            try
            {
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                // Passed mcon, so Fill adds no parameters to this query.
                DataTable dtpath = Fill(mcon, "select ReportPath from APOS_ReportPath");
                reportpath = dtpath.Rows.Count > 0 && !string.IsNullOrEmpty(dtpath.Rows[0]["ReportPath"].ToString()) ? dtpath.Rows[0]["ReportPath"].ToString() : @"C:\NORVENO\";

                // Sale lines with ITYPE 'N' and cancelled bills are left out. The purchase query
                // below aliases its columns to the same three names, so Sum reads both tables
                // alike.
                DataTable sale = Fill(con, "select Tax_Code,Taxable_Amt,VAT from APOS_Billing where ITYPE<>'N' and Location=@Location and Bill_Status<>'Cancelled' and Date between @FromDate and @ToDate and Session=@Session and Firm=@Firm");
                DataTable purchase = Fill(con, "select Tax as Tax_Code,Tax_Amt as Taxable_Amt,Cal_Vat as VAT from APOS_PurchaseEntry where Location=@Location and PESTATUS<>'Cancelled' and Date between @FromDate and @ToDate and Session=@Session and Firm=@Firm");

                DataTable tax = new DataTable("TAXCOMPUTATION");
                tax.Columns.Add("Tax_Code");
                foreach (string c in new[] { "Sale_Taxable", "Sale_Tax", "Purchase_Taxable", "Purchase_Tax", "Tax_Payable" })
                {
                    tax.Columns.Add(c, typeof(double));
                }
                // Codes come from both tables, made distinct and sorted, so a code found only in
                // purchases still gets a row, with zero sale columns and a negative payable.
                IEnumerable<string> codes = sale.AsEnumerable().Concat(purchase.AsEnumerable()).Select(r => r["Tax_Code"].ToString()).Distinct().OrderBy(c => c);
                foreach (string code in codes)
                {
                    // If sale VAT under a code is 5.00 and 10.00 and purchase VAT is 12.00, then
                    // sv is 15, pv is 12 and Tax_Payable is 3.00; the difference is rounded again
                    // to two places.
                    double st = Sum(sale, code, "Taxable_Amt"), sv = Sum(sale, code, "VAT"), pt = Sum(purchase, code, "Taxable_Amt"), pv = Sum(purchase, code, "VAT");
                    tax.Rows.Add(code, st, sv, pt, pv, Math.Round(sv - pv, 2));
                }

                ReportDocument cryRpt = new ReportDocument();
                cryRpt.Load(reportpath + "TAXCOMPUTATION.rpt");
                cryRpt.SetDataSource(tax);
                cryRpt.SetParameterValue("FIRM", firm);
                cryRpt.SetParameterValue("HEADER", "TAX COMPUTATION FOR " + location + " FROM " + frmdt + " TO " + todt);
                crystalReportViewer1.ReportSource = cryRpt;
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // The adapters in Fill open and close con themselves; this Close also runs after a
                // failure.
                con.Close();
            }
        }

        private DataTable Fill(SqlConnection connection, string sql)
        {
            // The shared adapter field is overwritten on every call.
            da = new SqlDataAdapter(sql, connection);
            // The five filter parameters are added only for the data connection, and the same set
            // goes with both the sale and the purchase query.
            if (connection == con)
            {
                da.SelectCommand.Parameters.AddWithValue("@Location", location);
                // The dates are parsed with the current culture; a text that cannot be parsed
                // throws, and Load shows its message.
                da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
            }
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Adds up the column over rows whose code text equals code, counting empty or NULL as
        /// zero, since DBNull prints as empty. Each value is parsed from its text with the current
        /// culture, and the total is rounded to two places.
        /// </summary>
        private static double Sum(DataTable dt, string code, string column)
        {
            return Math.Round(dt.AsEnumerable().Where(r => r["Tax_Code"].ToString() == code)
                .Sum(r => string.IsNullOrEmpty(r[column].ToString()) ? 0 : Convert.ToDouble(r[column].ToString())), 2);
        }

        private void TAXCOMPUTATIONFORME_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // The form closes only after OK in the confirmation box.
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    Close();
                }
            }
        }
    }
}
