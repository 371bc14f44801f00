/*
 * Builds and shows a profit and loss report for a date range, firm and session in a Crystal
 * Reports viewer. The caller creates the form, passes the range, firm and session through DATA,
 * and then shows it; the Load handler reads company print text and the report folder over one
 * connection, fetches day-book rows and a billing purchase summary over the firm's connection, and
 * binds them to a main report and two sub-reports. Escape asks for confirmation before closing the
 * form.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace POS.Report
{
    public partial class PROFITLOSSFORM : Form
    {
        /// <summary>
        /// Starts as an empty connection so that the Close in the Load handler's finally block has
        /// an object to act on even when an exception occurs before the firm connection is
        /// assigned.
        /// </summary>
        SqlConnection con = new SqlConnection();
        /// <summary>
        /// Built in the constructor from the connection created by dmac; used only for the company
        /// info and report path lookups, not for the day-book or billing queries.
        /// </summary>
        SqlConnection mcon;
        SqlDataAdapter da, daBILLPURCHASE;
        DataSet ds, ds1, dsBILLPURCHASE,dsRPTPATH;
        DataTable dt;
        /// <summary>
        /// Filled by DATA before the form loads. sno holds the print text shown on the report, and
        /// Header is built from the two dates in the Load handler.
        /// </summary>
        private string frmdt, todt, session, firm, Header, sno;
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Billing purchase totals kept as text because they are passed straight to report
        /// parameters; each defaults to "0.00".
        /// </summary>
        string wotaxbillpurchase = "0.00", wtaxbillpurchase = "0.00", bamount = "0.00", btaxamt = "0.00", bnontaxamt = "0.00", btax = "0.00", bsgst = "0.00", bcgst = "0.00";
        string reportpath = "";

        /// <summary>
        /// The dmac connection must be created before InitializeComponent so that mcon is ready by
        /// the time the form loads.
        /// </summary>
        public PROFITLOSSFORM()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        /// <summary>
        /// Must be called after construction and before the form is shown, because the Load handler
        /// reads these fields to build its queries and the report header.
        /// </summary>
        public void DATA(string fdt, string tdt, string fm, string ssn)
        {
            frmdt = fdt;
            todt = tdt;
            firm = fm;
            session = ssn;
        }

        /// <summary>
        /// Runs on form load despite its name; it is wired to Load in the designer. The whole load
        /// runs inside one try, so any failed query or report load shows a message box and the
        /// viewer stays empty.
        /// </summary>
        private void BALANCESHEETFORM_Load(object sender, EventArgs e)
        {
            try
            {
                //Company INfo
                dlac.CreateConnection(firm, session);
                // Day-book and billing queries run against this firm and session connection, while
                // the two lookups below use mcon.
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                string Quer = "select Office_PhoneNo,CPrintText from IXRORIO_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(Quer, mcon);
                ds = new DataSet();
                da.Fill(ds, "IXRORIO_INFO");
                if (ds.Tables["IXRORIO_INFO"].Rows.Count > 0)
                {
                    // Takes CPrintText from the first admin row; an empty value or a database null
                    // becomes "", so the report then shows no print text.
                    sno = String.IsNullOrEmpty(ds.Tables["IXRORIO_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["IXRORIO_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    // Fixed fallback text, used only when the info table has no admin row.
                    sno = "Developed by Example Systems-0000000000";
                }
                string querr = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(querr, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // The stored folder is joined to the file name with no separator added, so it
                    // must end with a backslash; for example "D:\Reports\" gives
                    // "D:\Reports\PROFITLOSSREPORT.rpt". An empty value falls back to the default
                    // folder.
                    reportpath = String.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }
                // With fdt "01/04/2024" and tdt "31/03/2025" this reads "PROFIT & LOSS ACCOUNT
                // FROM 01/04/2024 TO 31/03/2025".
                Header = "PROFIT & LOSS ACCOUNT FROM " + this.frmdt + " TO " + this.todt + "";
                //indirect expense
                string cmd = "SELECT APOS_DayBook_Management.POS_Code, APOS_DayBook_Management.Date, APOS_DayBook_Management.DayBook_Type, APOS_DayBook_Management.Reference_No, APOS_DayBook_Management.Settlement_Mode, APOS_DayBook_Management.DayBook_Head,APOS_DayBook_Management.Transfer_Amt,APOS_DayBook_Management.Amount, APOS_DayBook_Management.Narration, APOS_DayBook_Management.Pay_Amount, APOS_DayBook_Management.Cash,APOS_DayBook_Management.CBCard,APOS_DayBook_Management.Credit,APOS_DayBook_Management.Cheque,APOS_DayBook_Management.Wallet,APOS_DayBook_Management.Loyalty_Card,APOS_DayBook_Management.Offer,APOS_DayBook_Management.Cashier,APOS_DayBook_Master.DBType,APOS_DayBook_Master.DBHead FROM APOS_DayBook_Management INNER JOIN APOS_DayBook_Master on APOS_DayBook_Management.DayBook_Head=APOS_DayBook_Master.DBHead where APOS_DayBook_Management.Date between Convert(DateTime,@FromText,103) and Convert(DateTime,@ToText,103) and APOS_DayBook_Management.Status<>'Cancelled' and APOS_DayBook_Management.Status<>'Finished' and APOS_DayBook_Management.Session=@Session and APOS_DayBook_Management.Firm=@Firm";
                da = new SqlDataAdapter(cmd, con);
                // A null date or session is sent as DBNull, and then the BETWEEN and equality
                // tests match no rows.
                da.SelectCommand.Parameters.AddWithValue("@FromText", (object)this.frmdt ?? DBNull.Value);
                da.SelectCommand.Parameters.AddWithValue("@ToText", (object)this.todt ?? DBNull.Value);
                da.SelectCommand.Parameters.AddWithValue("@Session", (object)this.session ?? DBNull.Value);
                da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                dt = new DataTable();
                da.Fill(dt);
                // Same join and filters as the main query, but it also leaves out Credit
                // settlements and keeps only heads typed as indirect expense, under either
                // spelling. It feeds the first sub-report.
                string quer = "SELECT APOS_DayBook_Management.POS_Code, APOS_DayBook_Management.Date, APOS_DayBook_Management.DayBook_Type, APOS_DayBook_Management.Reference_No, APOS_DayBook_Management.Settlement_Mode, APOS_DayBook_Management.DayBook_Head,APOS_DayBook_Management.Transfer_Amt,APOS_DayBook_Management.Amount, APOS_DayBook_Management.Narration, APOS_DayBook_Management.Pay_Amount, APOS_DayBook_Management.Cash,APOS_DayBook_Management.CBCard,APOS_DayBook_Management.Credit,APOS_DayBook_Management.Cheque,APOS_DayBook_Management.Wallet,APOS_DayBook_Management.Loyalty_Card,APOS_DayBook_Management.Offer,APOS_DayBook_Management.Cashier,APOS_DayBook_Master.DBType,APOS_DayBook_Master.DBHead FROM APOS_DayBook_Management INNER JOIN APOS_DayBook_Master on APOS_DayBook_Management.DayBook_Head=APOS_DayBook_Master.DBHead where APOS_DayBook_Management.Date between Convert(DateTime,@FromText,103) and Convert(DateTime,@ToText,103) and APOS_DayBook_Management.Settlement_Mode<>'Credit' and APOS_DayBook_Management.Status<>'Cancelled' and APOS_DayBook_Management.Status<>'Finished' and (APOS_DayBook_Master.DBType='Indirect Expense' or APOS_DayBook_Master.DBType= 'Indirect Expenses') and APOS_DayBook_Management.Session=@Session and APOS_DayBook_Management.Firm=@Firm";
                da = new SqlDataAdapter(quer, con);
                da.SelectCommand.Parameters.AddWithValue("@FromText", (object)this.frmdt ?? DBNull.Value);
                da.SelectCommand.Parameters.AddWithValue("@ToText", (object)this.todt ?? DBNull.Value);
                da.SelectCommand.Parameters.AddWithValue("@Session", (object)this.session ?? DBNull.Value);
                da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                ds = new DataSet();
                da.Fill(ds);
                //indirect income
                string query = "SELECT APOS_DayBook_Management.POS_Code, APOS_DayBook_Management.Date, APOS_DayBook_Management.DayBook_Type, APOS_DayBook_Management.Reference_No, APOS_DayBook_Management.Settlement_Mode, APOS_DayBook_Management.DayBook_Head,APOS_DayBook_Management.Transfer_Amt,APOS_DayBook_Management.Amount, APOS_DayBook_Management.Narration, APOS_DayBook_Management.Pay_Amount, APOS_DayBook_Management.Cash,APOS_DayBook_Management.CBCard,APOS_DayBook_Management.Credit,APOS_DayBook_Management.Cheque,APOS_DayBook_Management.Wallet,APOS_DayBook_Management.Loyalty_Card,APOS_DayBook_Management.Offer,APOS_DayBook_Management.Cashier,APOS_DayBook_Master.DBType,APOS_DayBook_Master.DBHead FROM APOS_DayBook_Management INNER JOIN APOS_DayBook_Master on APOS_DayBook_Management.DayBook_Head=APOS_DayBook_Master.DBHead where APOS_DayBook_Management.Date between Convert(DateTime,@FromText,103) and Convert(DateTime,@ToText,103) and APOS_DayBook_Management.Settlement_Mode<>'Credit' and APOS_DayBook_Management.Status<>'Cancelled' and APOS_DayBook_Management.Status<>'Finished' and (APOS_DayBook_Master.DBType='Indirect Income' or APOS_DayBook_Master.DBType= 'InDirect Income') and APOS_DayBook_Management.Session=@Session and APOS_DayBook_Management.Firm=@Firm";
                da = new SqlDataAdapter(query, con);
                da.SelectCommand.Parameters.AddWithValue("@FromText", (object)this.frmdt ?? DBNull.Value);
                da.SelectCommand.Parameters.AddWithValue("@ToText", (object)this.todt ?? DBNull.Value);
                da.SelectCommand.Parameters.AddWithValue("@Session", (object)this.session ?? DBNull.Value);
                da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                ds1 = new DataSet();
                da.Fill(ds1);

                //Billing Purchase
                string qq = "select ISNULL(SUM(CASE WHEN UnitType='MU' then ((ISNULL(convert(DECIMAL(18, 2), APur_Cost), 0)) * (ISNULL(convert(DECIMAL(18, 2), Quantity), 0))) ELSE (CASE WHEN UC = 0 or UC = 0.00 then ((ISNULL(convert(DECIMAL(18, 2), APur_Cost), 0)) * (ISNULL(convert(DECIMAL(18, 2), Quantity), 0))) ELSE ((ISNULL(convert(DECIMAL(18, 2), APur_Cost), 0))/(convert(DECIMAL(18, 2), UC)) * (ISNULL(convert(DECIMAL(18, 2), Quantity), 0))) END) END),0) as WOTAX,ISNULL(SUM(CASE WHEN UnitType='MU' then ((ISNULL(convert(DECIMAL(18, 2), Pur_Cost), 0)) * (ISNULL(convert(DECIMAL(18, 2), Quantity), 0))) ELSE (CASE WHEN UC = 0 or UC = 0.00 then ((ISNULL(convert(DECIMAL(18, 2), Pur_Cost), 0)) * (ISNULL(convert(DECIMAL(18, 2), Quantity), 0))) ELSE ((ISNULL(convert(DECIMAL(18, 2), Pur_Cost), 0))/(convert(DECIMAL(18, 2), UC)) * (ISNULL(convert(DECIMAL(18, 2), Quantity), 0))) END) END),0) as WTAX,ISNULL(SUM(ISNULL(Convert(DECIMAL(18,2),NetAmount),0)),0) as BAMOUNT,ISNULL(SUM(ISNULL(Convert(DECIMAL(18,2),Taxable_Amt),0)),0) as BTAXAMT,ISNULL(SUM(ISNULL(Convert(DECIMAL(18,2),NonTax_Amt),0)),0) as BNONTAXAMT,ISNULL(SUM(ISNULL(Convert(DECIMAL(18,2),VAT),0)),0) as BTAX,ISNULL(SUM(ISNULL(Convert(DECIMAL(18,2),VT_Value),0)),0) as BSGST,ISNULL(SUM(ISNULL(Convert(DECIMAL(18,2),ST_Value),0)),0) as BCGST from APOS_Billing where Sett_Type = @Sett_Type and Bill_Status<>@Bill_Status and Date between @FromDate and @ToDate and Session = @Session and Firm = @Firm";
                daBILLPURCHASE = new SqlDataAdapter(qq, con);
                daBILLPURCHASE.SelectCommand.Parameters.AddWithValue("@Sett_Type", "Bill");
                daBILLPURCHASE.SelectCommand.Parameters.AddWithValue("@Bill_Status", "Cancelled");
                // Unlike the day-book queries, these dates are parsed on the client with the
                // current culture, so the date text must also be readable in that form.
                daBILLPURCHASE.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                daBILLPURCHASE.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                daBILLPURCHASE.SelectCommand.Parameters.AddWithValue("@Session", this.session);
                daBILLPURCHASE.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                dsBILLPURCHASE = new DataSet();
                daBILLPURCHASE.Fill(dsBILLPURCHASE, "APOS_Billing");
                // Copies each aggregate as text into the fields that become report parameters.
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
                    // Resets every total to "0.00" so that no value is left over from an earlier
                    // load.
                    this.wotaxbillpurchase = "0.00";
                    this.wtaxbillpurchase = "0.00";
                    this.bamount = "0.00";
                    this.btaxamt = "0.00";
                    this.bnontaxamt = "0.00";
                    this.btax = "0.00";
                    this.bsgst = "0.00";
                    this.bcgst = "0.00";
                }
                ReportDocument doc = new ReportDocument();
                doc.Load(reportpath + "PROFITLOSSREPORT.rpt");
                // Sub-reports are bound by position, so the expense and income sub-reports must
                // stay first and second in the .rpt file.
                doc.Subreports[0].SetDataSource(ds.Tables[0]);
                doc.Subreports[1].SetDataSource(ds1.Tables[0]);
                doc.SetDataSource(dt);
                // The third argument aims the parameter at the named sub-report; the header, firm
                // and sno values are set separately for each sub-report and for the main report.
                doc.SetParameterValue("HEADER", this.Header, "INDIRECTEXPENSE.rpt");
                doc.SetParameterValue("FIRM", this.firm, "INDIRECTEXPENSE.rpt");
                doc.SetParameterValue("SNO", this.sno, "INDIRECTEXPENSE.rpt");
                doc.SetParameterValue("HEADER", this.Header, "INDIRECTINCOME.rpt");
                doc.SetParameterValue("FIRM", this.firm, "INDIRECTINCOME.rpt");
                doc.SetParameterValue("SNO", this.sno, "INDIRECTINCOME.rpt");
                // Main report parameters carrying the billing purchase and tax totals fetched
                // above.
                doc.SetParameterValue("WOTAXBILLPURCHASE", wotaxbillpurchase);
                doc.SetParameterValue("WTAXBILLPURCHASE", wtaxbillpurchase);
                doc.SetParameterValue("BAMOUNT", bamount);
                doc.SetParameterValue("BTAXAMT", btaxamt);
                doc.SetParameterValue("BNONTAXAMT", bnontaxamt);
                doc.SetParameterValue("BTAX", btax);
                doc.SetParameterValue("BSGST", bsgst);
                doc.SetParameterValue("BCGST", bcgst);
                doc.SetParameterValue("HEADER", Header);
                doc.SetParameterValue("FIRM", this.firm);
                doc.SetParameterValue("SNO", sno);
                // The report appears only when every step above succeeds.
                crystalReportViewer1.ReportSource = doc;
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                // Closes only the firm connection; mcon is not closed here.
                con.Close();
            }
        }

        /// <summary>
        /// KeyPreview is set in the designer, so the form sees Escape before the focused viewer
        /// does.
        /// </summary>
        private void PROFITLOSSFORM_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Choosing OK closes the form and Cancel leaves it open. Keys other than Escape
                // are not handled here.
                DialogResult d = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                if (d == DialogResult.OK)
                {
                    this.Close();
                }
                return;
            }
        }
    }
}
