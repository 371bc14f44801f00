using System;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;

namespace POS.Report
{
    /// <summary>
    /// The item utilization report that BillingItemHistory opens: each item sold on the till's bills
    /// between the two dates (and between the two bills when both are chosen), with its quantity and
    /// amount, in the report ItemUtilizationReport.rpt of the report path.
    /// </summary>
    public class ItemUtilizationForm : Form
    {
        private CrystalReportViewer crystalReportViewer1;
        private DataMAccess dmac = new DataMAccess();
        private DataLAccess dlac = new DataLAccess();
        public string poscode, frmbill, tobill, fromdate, todate, type, session, firm, def;

        public ItemUtilizationForm()
        {
            crystalReportViewer1 = new CrystalReportViewer { Name = "crystalReportViewer1", Dock = DockStyle.Fill };
            Controls.Add(crystalReportViewer1);
            Name = "ItemUtilizationForm";
            Text = "ITEM UTILIZATION";
            KeyPreview = true;
            WindowState = FormWindowState.Maximized;
            Load += ItemUtilizationForm_Load;
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                {
                    Close();
                }
            };
        }

        /// <summary>
        /// The till, the bill range, the date range, the report type ("Daily"), the session and the
        /// firm, and pdef: "Y" when the till is the firm's default one (bills matched on POS_Code),
        /// else bills are matched on DPOS.
        /// </summary>
        public void IUData(string pos, string fbill, string tbill, string dt, string dt1, string type, string ssn, string fm, string pdef)
        {
            poscode = pos;
            frmbill = fbill;
            tobill = tbill;
            fromdate = dt;
            todate = dt1;
            this.type = type;
            session = ssn;
            firm = fm;
            def = pdef;
        }

        private void ItemUtilizationForm_Load(object sender, EventArgs e)
        {
            try
            {
                dmac.CreateConnection();
                DataTable path = new DataTable();
                new SqlDataAdapter("select ReportPath from APOS_ReportPath", dmac.SqlCon).Fill(path);
                string reportpath = path.Rows.Count > 0 ? path.Rows[0]["ReportPath"].ToString() : "";
                dlac.CreateConnection(firm, session);
                bool range = !string.IsNullOrEmpty(frmbill) && !string.IsNullOrEmpty(tobill);
                // The bill range compares the running numbers after each bill's prefix, as the
                // bill lists sort them.
                string sql = "select B.Item_Code,B.Item_Description,SUM(B.Quantity) as Quantity,SUM(B.NetAmount) as NetAmount from APOS_Billing B inner join APOS_BillPrint BP on B.Bill_No=BP.Bill_No and B.POS_Code=BP.POS_Code and B.Session=BP.Session and B.Firm=BP.Firm"
                    + " where " + (def == "Y" ? "B.POS_Code" : "B.DPOS") + "=@POS and B.Date between @FROMDATE and @TODATE and B.Bill_Status<>'Cancelled' and B.Session=@Session and B.Firm=@Firm"
                    + (range ? " and CONVERT(INT,SUBSTRING(BP.Bill_No,PATINDEX('%[0-9]%',REPLACE(BP.Bill_No,BP.Prefix,SPACE(LEN(BP.Prefix)))),LEN(BP.Bill_No))) between @FROMNO and @TONO" : "")
                    + " group by B.Item_Code,B.Item_Description order by B.Item_Code";
                SqlDataAdapter da = new SqlDataAdapter(sql, dlac.SqlCon);
                da.SelectCommand.Parameters.AddWithValue("@POS", poscode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(fromdate).Date);
                da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate).Date);
                da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm ?? "");
                if (range)
                {
                    da.SelectCommand.Parameters.AddWithValue("@FROMNO", RunningNumber(frmbill));
                    da.SelectCommand.Parameters.AddWithValue("@TONO", RunningNumber(tobill));
                }
                DataTable dt = new DataTable();
                da.Fill(dt);
                ReportDocument rpt = new ReportDocument();
                rpt.Load(reportpath + "ItemUtilizationReport.rpt");
                rpt.SetDataSource(dt);
                rpt.SetParameterValue("Header", "ITEM UTILIZATION (" + type + ") FROM " + fromdate + " TO " + todate);
                rpt.SetParameterValue("FIRM", firm);
                crystalReportViewer1.ReportSource = rpt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>The digits that end a bill number ("B12" gives 12).</summary>
        private static int RunningNumber(string bill)
        {
            Match m = Regex.Match(bill, @"\d+$");
            return m.Success ? Convert.ToInt32(m.Value) : 0;
        }
    }
}
