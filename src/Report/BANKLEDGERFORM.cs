/*
 * Shows one bank's ledger for a date range in a Crystal Reports viewer. The caller passes the
 * bank, session, firm and dates through POSDATA before the form loads. The Load handler reads a
 * footer text and the report folder from the connection built in the constructor. It reads an
 * optional header, opening and closing totals and the ledger rows through a connection chosen by
 * firm and session. All of it is bound to the report as its data source and parameters, and the
 * form's FormClosed handler releases the report.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace POS.Report
{
	public partial class BANKLEDGERFORM : Form
    {
        /// <summary>
        /// Connection built in the constructor from dmac; only the PCS_INFO and APOS_ReportPath
        /// lookups use it, while con is replaced in Load by the firm and session connection.
        /// </summary>
        private SqlConnection mcon;
        private SqlDataAdapter da;
        private SqlConnection con = new SqlConnection();
        private DataTable dt;
        private DataSet ds;
        private DataSet dsRPTPATH;

        /// <summary>
        /// Amount fields hold text already formatted as "0.00" because they go to the report only
        /// as parameter values.
        /// </summary>
        private string session, firm, bankname, frmdate, todate, active, rphead,sno, Header,dramt,cramt,tdramt,tcramt,tcrdr;
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        private string reportpath = "";
        private ReportDocument rpt;
        public BANKLEDGERFORM()
        {
            dmac.CreateConnection();
            // A new SqlConnection is built from the connection string so this form's adapters do
            // not use dmac's connection object.
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
            // The report document is closed and disposed when the form closes; rpt is set to null
            // so the handler does nothing if the report was never loaded.
            this.FormClosed += (s, ev) => { if (rpt != null) { rpt.Close(); rpt.Dispose(); rpt = null; } };
        }
        /// <summary>
        /// Must run before the form is shown, because Load reads these fields; the dates are read
        /// day first, by SQL style 103 and the en-GB culture.
        /// </summary>
        public void POSDATA(string bname, string ssn, string fm, string fdt,string tdt)
        {
            bankname = bname;
            frmdate = fdt;
            todate = tdt;
            session = ssn;
            firm = fm;
        }
        
        private void BANKLEDGERFORM_Load(object sender, EventArgs e)
        {
            try
            {
                // The second connection depends on firm and session, so POSDATA must have set
                // them.
                dlac.CreateConnection(firm, session); 
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                string P = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(P, mcon); ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    // The footer text comes from the first admin row, and an empty value stays
                    // empty. The fixed credit text below is used only when no admin row exists.
                    sno = String.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    sno = "Developed by Northwind Systems-5550100";
                }
                string d = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(d, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");

                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // An empty or missing path falls back to a fixed folder; the value needs a
                    // trailing separator because the report file name is appended to it directly.
                    reportpath = String.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }

                // The firm is joined into the SQL text, so its single quotes are doubled to keep
                // the string literal intact.
                string A = "select Active from APOS_ARAttributes where  Attributes='Day Book Management' and Firm='" + firm.Replace("'", "''") + "'";
                da = new SqlDataAdapter(A, con); ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    active = ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                {
                    active = "False";
                }
                // The header is shown only when the attribute's Active text is exactly "True"; any
                // other value, or no row, leaves it empty.
                if (active == "True")
                {
                    string HEAD = "select Report_Header from APOS_AllHeader where  Firm='" + firm.Replace("'", "''") + "'";
                    da = new SqlDataAdapter(HEAD, con); ds = new DataSet();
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

                Header = bankname + " LEDGER FROM " + frmdate + " TO " + todate;
                // Opening totals cover every non-cancelled entry before the from date, where the
                // bank appears either as Bank_Name or as TransferBank.
                string AMT = "select SUM(CAST(Payment as Float)) as DAMT,SUM(CAST(Receipt as Float)) as CAMT from AUTO_BANKBALANCE where (Bank_Name=@Bank_Name or TransferBank=@Bank_Name) and Date < Convert(DateTime,@FRMDT,103) and Status<>'Cancelled' and Firm=@Firm";
                da = new SqlDataAdapter(AMT, con);
                da.SelectCommand.Parameters.AddWithValue("@Bank_Name", bankname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                da.SelectCommand.Parameters.AddWithValue("@FRMDT", (object)frmdate ?? DBNull.Value);
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // SUM returns NULL when no rows match, which reads as an empty string here and
                    // becomes "0.00"; a sum of 1234.5 becomes "1234.50".
                    if (string.IsNullOrEmpty(ds.Tables[0].Rows[0]["DAMT"].ToString()))
                    { dramt = "0.00"; }
                    else
                    { dramt = Convert.ToDouble(ds.Tables[0].Rows[0]["DAMT"]).ToString("0.00"); }

                    if (string.IsNullOrEmpty(ds.Tables[0].Rows[0]["CAMT"].ToString()))
                    { cramt = "0.00"; }
                    else
                    { cramt = Convert.ToDouble(ds.Tables[0].Rows[0]["CAMT"]).ToString("0.00"); }
                }
                else
                {
                    dramt = "0.00";
                    cramt = "0.00";
                }

                // Closing totals use the same filter, but include every entry up to and including
                // the to date.
                string TAMT = "select SUM(CAST(Payment as Float)) as DAMT,SUM(CAST(Receipt as Float)) as CAMT from AUTO_BANKBALANCE where (Bank_Name=@Bank_Name or TransferBank=@Bank_Name) and Date <= Convert(DateTime,@TODT,103) and Status<>'Cancelled' and Firm=@Firm";
                da = new SqlDataAdapter(TAMT, con);
                da.SelectCommand.Parameters.AddWithValue("@Bank_Name", bankname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                da.SelectCommand.Parameters.AddWithValue("@TODT", (object)todate ?? DBNull.Value);
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (string.IsNullOrEmpty(ds.Tables[0].Rows[0]["DAMT"].ToString()))
                    { tdramt = "0.00"; }
                    else
                    { tdramt = Convert.ToDouble(ds.Tables[0].Rows[0]["DAMT"]).ToString("0.00"); }

                    if (string.IsNullOrEmpty(ds.Tables[0].Rows[0]["CAMT"].ToString()))
                    { tcramt = "0.00"; }
                    else
                    { tcramt = Convert.ToDouble(ds.Tables[0].Rows[0]["CAMT"]).ToString("0.00"); }
                }
                else
                {
                    tdramt = "0.00";
                    tcramt = "0.00";
                }
                // The net balance is receipts minus payments to the to date; for example, 1500.00
                // minus 400.00 gives "1100.00", and more payments than receipts give a negative
                // value.
                tcrdr = (Convert.ToDouble(tcramt) - Convert.ToDouble(tdramt)).ToString("0.00");
                // The BETWEEN filter includes both end dates, and the same bank and firm filters
                // apply as in the totals.
                string query = "select Bank_Name,Receipt,Payment,SETTMODE,ChequeNo,ChequeBank,TransferBank,Status,POS_Code,Location,Firm,RPNO,Date,Session,Narration,PartyCode,PartyName,Type,ATYPE from AUTO_BANKBALANCE where (Bank_Name=@Bank_Name or TransferBank=@Bank_Name) and Date between @FRMDATE and @TODATE and Status<>'Cancelled' and Firm=@Firm";
                da = new SqlDataAdapter(query, con);
                da.SelectCommand.Parameters.AddWithValue("@Bank_Name", bankname);
                // Both dates are parsed day first with the en-GB culture, matching style 103 in
                // the totals queries.
                da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdate, new CultureInfo("en-GB")));
                da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate, new CultureInfo("en-GB")));
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dt = new DataTable(); da.Fill(dt);


                rpt = new ReportDocument();
                // The report file name is fixed and is resolved inside the configured folder.
                rpt.Load(reportpath + @"BANKLEDGERREPORT.rpt");
                rpt.SetDataSource(dt);
                // Parameter names must match those defined in the report file, or
                // SetParameterValue fails and the catch below shows the error.
                rpt.SetParameterValue("Header", Header);
                rpt.SetParameterValue("FIRM", firm);
                rpt.SetParameterValue("RPHEAD", rphead);
                rpt.SetParameterValue("BNKNAME", bankname);
                rpt.SetParameterValue("SNO", sno);
                rpt.SetParameterValue("DRAMT", dramt);
                rpt.SetParameterValue("CRAMT", cramt);
                rpt.SetParameterValue("TRDR", tdramt);
                rpt.SetParameterValue("TRCR", tcramt);
                rpt.SetParameterValue("TCRDR", tcrdr);
                crystalReportViewer1.ReportSource = rpt;
            }
            catch (SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                // Only con is closed here; the adapters open and close their connections
                // themselves during Fill.
                con.Close();
            }
        }

        private void BANKLEDGERFORM_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape asks for confirmation and closes the form only on OK; other keys are ignored.
            if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    this.Close();
                }
                return;
            }
        }
    }
}
