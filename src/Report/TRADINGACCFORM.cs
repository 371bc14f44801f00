/*
 * Builds and shows a trading account report for one firm, session and date range. A caller must
 * pass those values through DATA before the form loads, because the Load handler reads them to
 * make the firm connection and to bind every query. On load it reads a print text and a report
 * folder through the connection built in the constructor. It then runs three queries on the firm
 * connection: all day-book entries joined to their heads, the non-credit direct-expense entries,
 * and one row of billing totals. These feed the main report, its first subreport and its
 * parameters, and the finished document goes to the docked viewer, while Escape asks before
 * closing.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS.Report
{
    public partial class TRADINGACCFORM : Form
    {
        /// <summary>
        /// Built in the constructor from the connection DataMAccess creates; used only for the
        /// PCS_INFO and APOS_ReportPath lookups, which need no firm or session.
        /// </summary>
        SqlConnection mcon;
        /// <summary>
        /// Because it starts as an empty connection object, the finally block in Load still has
        /// something to close when the firm connection is never built; Load replaces it with the
        /// connection made from firm and session.
        /// </summary>
        SqlConnection con = new SqlConnection();
        SqlDataAdapter da, daBILLPURCHASE;
        DataTable dt;
        DataSet ds, dsBILLPURCHASE, dsRPTPATH;
        string session;
        string firm;
        string frmdt;
        string todt;
        string sno;
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// The eight billing totals are kept and passed to the report as strings, not numbers; each
        /// starts at "0.00" and Load overwrites it from the aggregate row.
        /// </summary>
        string wotaxbillpurchase = "0.00";
        string wtaxbillpurchase = "0.00";
        string bamount = "0.00";
        string btaxamt = "0.00";
        string bnontaxamt = "0.00";
        string btax = "0.00";
        string bsgst = "0.00";
        string bcgst = "0.00";
        /// <summary>
        /// A folder prefix: the report file name is appended with no separator, so a stored path
        /// has to end with its own backslash.
        /// </summary>
        string reportpath = "";
        string Header;
        public TRADINGACCFORM()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        /// <summary>
        /// Only stores the values; nothing is queried until Load runs. The dates stay strings and
        /// are parsed later, once by SQL Server and once by Convert.ToDateTime.
        /// </summary>
        public void DATA(string fdt, string tdt, string fm, string ssn)
        {
            frmdt = fdt;
            todt = tdt;
            firm = fm;
            session = ssn;
        }

        private void TRADINGACCFORM_Load(object sender, EventArgs e)
        {
            try
            {
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                String qur = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(qur, mcon);
                ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                // With an Admin row, sno takes that row's CPrintText even when it is empty; the
                // fixed fallback text is used only when no Admin row exists.
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    sno = string.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    sno = "Developed by Example Softworks-0000000000";
                }

                String qurREPORTPATH = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(qurREPORTPATH, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                // Unlike the print text, an empty stored path also falls back to the default
                // folder, so reportpath is never empty.
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }

                // Built from the date strings exactly as DATA received them, with no reformatting.
                Header = "TRADING ACCOUNT FROM " + frmdt + " TO " + todt + "";
                // Day-book entries in the range for this firm and session, leaving out Cancelled
                // and Finished ones; the inner join drops any entry whose head has no
                // APOS_DayBook_Master row. Style 103 makes SQL Server read the strings as
                // dd/mm/yyyy. This table becomes the main report's data.
                String qr = "SELECT APOS_DayBook_Management.POS_Code, APOS_DayBook_Management.Date, APOS_DayBook_Management.DayBook_Type, APOS_DayBook_Management.Reference_No, APOS_DayBook_Management.Settlement_Mode, APOS_DayBook_Management.DayBook_Head,APOS_DayBook_Management.Transfer_Amt,APOS_DayBook_Management.Amount, APOS_DayBook_Management.Narration, APOS_DayBook_Management.Pay_Amount, APOS_DayBook_Management.Cash,APOS_DayBook_Management.CBCard,APOS_DayBook_Management.Credit,APOS_DayBook_Management.Cheque,APOS_DayBook_Management.Wallet,APOS_DayBook_Management.Loyalty_Card,APOS_DayBook_Management.Offer,APOS_DayBook_Management.Cashier,APOS_DayBook_Master.DBType,APOS_DayBook_Master.DBHead FROM APOS_DayBook_Management INNER JOIN APOS_DayBook_Master on APOS_DayBook_Management.DayBook_Head=APOS_DayBook_Master.DBHead where APOS_DayBook_Management.Date between Convert(DateTime,@FromDate,103) and Convert(DateTime,@ToDate,103) and APOS_DayBook_Management.Status<>'Cancelled' and APOS_DayBook_Management.Status<>'Finished' and APOS_DayBook_Management.Session=@Session and APOS_DayBook_Management.Firm=@Firm";
                da = new SqlDataAdapter(qr, con);
                da.SelectCommand.Parameters.AddWithValue("@FromDate", frmdt);
                da.SelectCommand.Parameters.AddWithValue("@ToDate", todt);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dt = new DataTable();
                da.Fill(dt);

                // Same columns as the first query, narrowed to non-credit entries whose head type
                // is either spelling of direct expense; ds is reused, so the PCS_INFO result it
                // held is discarded.
                String qrrs = "SELECT APOS_DayBook_Management.POS_Code, APOS_DayBook_Management.Date, APOS_DayBook_Management.DayBook_Type, APOS_DayBook_Management.Reference_No, APOS_DayBook_Management.Settlement_Mode, APOS_DayBook_Management.DayBook_Head,APOS_DayBook_Management.Transfer_Amt,APOS_DayBook_Management.Amount, APOS_DayBook_Management.Narration, APOS_DayBook_Management.Pay_Amount, APOS_DayBook_Management.Cash,APOS_DayBook_Management.CBCard,APOS_DayBook_Management.Credit,APOS_DayBook_Management.Cheque,APOS_DayBook_Management.Wallet,APOS_DayBook_Management.Loyalty_Card,APOS_DayBook_Management.Offer,APOS_DayBook_Management.Cashier,APOS_DayBook_Master.DBType,APOS_DayBook_Master.DBHead FROM APOS_DayBook_Management INNER JOIN APOS_DayBook_Master on APOS_DayBook_Management.DayBook_Head=APOS_DayBook_Master.DBHead where APOS_DayBook_Management.Date between Convert(DateTime,@FromDate,103) and Convert(DateTime,@ToDate,103) and APOS_DayBook_Management.Status<>'Cancelled' and APOS_DayBook_Management.Status<>'Finished' and APOS_DayBook_Management.Settlement_Mode<>'Credit' and (APOS_DayBook_Master.DBType='Direct Expenses' or APOS_DayBook_Master.DBType='Direct Expense') and APOS_DayBook_Management.Session=@Session and APOS_DayBook_Management.Firm=@Firm";
                da = new SqlDataAdapter(qrrs, con);
                da.SelectCommand.Parameters.AddWithValue("@FromDate", frmdt);
                da.SelectCommand.Parameters.AddWithValue("@ToDate", todt);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds);

                // WOTAX and WTAX sum cost times quantity, from APur_Cost and Pur_Cost
                // respectively; outside unit type MU a nonzero UC divides the cost first. Example:
                // Pur_Cost 120, UC 12, Quantity 5 gives 120 / 12 * 5 = 50, while UC 0 gives 120 *
                // 5 = 600. The other six columns are plain sums of billing amounts, and ISNULL
                // turns an empty match into 0.
                String qurBILLPURCHASE = "select ISNULL(SUM(CASE WHEN UnitType='MU' then ((ISNULL(convert(DECIMAL(18, 2), APur_Cost), 0)) * (ISNULL(convert(DECIMAL(18, 2), Quantity), 0))) ELSE (CASE WHEN UC = 0 or UC = 0.00 then ((ISNULL(convert(DECIMAL(18, 2), APur_Cost), 0)) * (ISNULL(convert(DECIMAL(18, 2), Quantity), 0))) ELSE ((ISNULL(convert(DECIMAL(18, 2), APur_Cost), 0))/(convert(DECIMAL(18, 2), UC)) * (ISNULL(convert(DECIMAL(18, 2), Quantity), 0))) END) END),0) as WOTAX,ISNULL(SUM(CASE WHEN UnitType='MU' then ((ISNULL(convert(DECIMAL(18, 2), Pur_Cost), 0)) * (ISNULL(convert(DECIMAL(18, 2), Quantity), 0))) ELSE (CASE WHEN UC = 0 or UC = 0.00 then ((ISNULL(convert(DECIMAL(18, 2), Pur_Cost), 0)) * (ISNULL(convert(DECIMAL(18, 2), Quantity), 0))) ELSE ((ISNULL(convert(DECIMAL(18, 2), Pur_Cost), 0))/(convert(DECIMAL(18, 2), UC)) * (ISNULL(convert(DECIMAL(18, 2), Quantity), 0))) END) END),0) as WTAX,ISNULL(SUM(ISNULL(Convert(DECIMAL(18,2),NetAmount),0)),0) as BAMOUNT,ISNULL(SUM(ISNULL(Convert(DECIMAL(18,2),Taxable_Amt),0)),0) as BTAXAMT,ISNULL(SUM(ISNULL(Convert(DECIMAL(18,2),NonTax_Amt),0)),0) as BNONTAXAMT,ISNULL(SUM(ISNULL(Convert(DECIMAL(18,2),VAT),0)),0) as BTAX,ISNULL(SUM(ISNULL(Convert(DECIMAL(18,2),VT_Value),0)),0) as BSGST,ISNULL(SUM(ISNULL(Convert(DECIMAL(18,2),ST_Value),0)),0) as BCGST from APOS_Billing where Sett_Type = @Sett_Type and Bill_Status<>@Bill_Status and Date between @FromDate and @ToDate and Session = @Session and Firm = @Firm";
                daBILLPURCHASE = new SqlDataAdapter(qurBILLPURCHASE, con);
                daBILLPURCHASE.SelectCommand.Parameters.AddWithValue("@Sett_Type", "Bill");
                daBILLPURCHASE.SelectCommand.Parameters.AddWithValue("@Bill_Status", "Cancelled");
                // These dates are parsed by Convert.ToDateTime under the current culture, while
                // the first two queries let SQL Server parse the same strings as style 103, so the
                // two reads agree only when the culture's date order matches dd/mm/yyyy.
                daBILLPURCHASE.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                daBILLPURCHASE.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                daBILLPURCHASE.SelectCommand.Parameters.AddWithValue("@Session", session);
                daBILLPURCHASE.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dsBILLPURCHASE = new DataSet();
                daBILLPURCHASE.Fill(dsBILLPURCHASE, "APOS_Billing");
                // An aggregate with no GROUP BY yields one row even when no bills match, so on
                // success the totals come from that row and are 0 rather than DBNull.
                if (dsBILLPURCHASE.Tables["APOS_Billing"].Rows.Count > 0)
                {
                    wotaxbillpurchase = dsBILLPURCHASE.Tables["APOS_Billing"].Rows[0]["WOTAX"].ToString();
                    wtaxbillpurchase = dsBILLPURCHASE.Tables["APOS_Billing"].Rows[0]["WTAX"].ToString();
                    bamount = dsBILLPURCHASE.Tables["APOS_Billing"].Rows[0]["BAMOUNT"].ToString();
                    btaxamt = dsBILLPURCHASE.Tables["APOS_Billing"].Rows[0]["BTAXAMT"].ToString();
                    bnontaxamt = dsBILLPURCHASE.Tables["APOS_Billing"].Rows[0]["BNONTAXAMT"].ToString();
                    btax = dsBILLPURCHASE.Tables["APOS_Billing"].Rows[0]["BTAX"].ToString();
                    bsgst = dsBILLPURCHASE.Tables["APOS_Billing"].Rows[0]["BSGST"].ToString();
                    bcgst = dsBILLPURCHASE.Tables["APOS_Billing"].Rows[0]["BCGST"].ToString();
                }
                else
                {
                    wotaxbillpurchase = "0.00";
                    wtaxbillpurchase = "0.00";
                    bamount = "0.00";
                    btaxamt = "0.00";
                    bnontaxamt = "0.00";
                    btax = "0.00";
                    bsgst = "0.00";
                    bcgst = "0.00";
                }

                // The .rpt file is looked up under reportpath; a missing file throws and lands in
                // the general catch.
                CrystalDecisions.CrystalReports.Engine.ReportDocument doc = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                doc.Load(reportpath + "TRADINGACCREPORT.rpt");
                // The subreport is picked by position, so the direct-expense rows depend on the
                // subreport order inside the .rpt file.
                doc.Subreports[0].SetDataSource(ds.Tables[0]);
                doc.SetDataSource(dt);
                // HEADER, FIRM and SNO are set on the subreport named DIRECTEXPENSE.rpt here and
                // again on the main report below, since parameters with the same name in the two
                // reports are set separately.
                doc.SetParameterValue("HEADER", Header, "DIRECTEXPENSE.rpt");
                doc.SetParameterValue("FIRM", firm, "DIRECTEXPENSE.rpt");
                doc.SetParameterValue("SNO", sno, "DIRECTEXPENSE.rpt");
                doc.SetParameterValue("WOTAXBILLPURCHASE", wotaxbillpurchase);
                doc.SetParameterValue("WTAXBILLPURCHASE", wtaxbillpurchase);
                doc.SetParameterValue("BAMOUNT", bamount);
                doc.SetParameterValue("BTAXAMT", btaxamt);
                doc.SetParameterValue("BNONTAXAMT", bnontaxamt);
                doc.SetParameterValue("BTAX", btax);
                doc.SetParameterValue("BSGST", bsgst);
                doc.SetParameterValue("BCGST", bcgst);
                doc.SetParameterValue("HEADER", Header);
                doc.SetParameterValue("FIRM", firm);
                doc.SetParameterValue("SNO", sno);
                // Handing the loaded document to the viewer is the step that displays it.
                crystalReportViewer1.ReportSource = doc;
            }
            catch (SqlException t)
            {
                // Any failure is shown as a message and the form stays open with an empty viewer.
                MessageBox.Show(t.Message);
            }
            catch (Exception t)
            {
                MessageBox.Show(t.Message);

            }

            finally
            {
                // Runs whether or not loading failed; SqlDataAdapter.Fill opens and closes a
                // closed connection by itself, so con is normally already closed here.
                con.Close();
            }
        }

        /// <summary>
        /// KeyPreview is set in the designer, so the form sees Escape before the viewer control
        /// does; closing happens only when the user picks OK.
        /// </summary>
        private void TRADINGACCFORM_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    Close();
                }
            }
            return;
        }
    }
}
