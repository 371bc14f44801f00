/*
 * Shows an item-wise sales report in a Crystal Reports viewer for one POS code, date range and
 * optional item-code range. The caller builds the form, passes the filters through SummaryData and
 * then shows it. The Load handler reads those fields, so SummaryData must come first. The
 * constructor opens a connection for shared settings (print text and report folder); on load a
 * second connection is built for the chosen firm and session, and it serves the attribute, header
 * and billing queries. The four billing queries differ only in which column matches the POS code
 * and whether an item-code range is applied.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace POS.Report
{
    public partial class ItemSummaryForm : Form
    {
        /// <summary>
        /// Per-firm, per-session connection, replaced in the Load handler with one built from dlac;
        /// it serves the attribute, header and billing queries and is closed in the finally block.
        /// </summary>
        SqlConnection con = new SqlConnection();
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Connection for settings not tied to a firm or session (PCS_INFO and APOS_ReportPath),
        /// built from dmac's connection string in the constructor.
        /// </summary>
        private SqlConnection mcon;
        SqlDataAdapter da;
        /// <summary>
        /// ds is reused by several queries in turn, so each query reads its result before the next
        /// one replaces it; dt holds the billing rows bound to the report.
        /// </summary>
        DataSet ds, dsRPTPATH; DataTable dt;
        /// <summary>
        /// Folder holding the .rpt file; the file name is appended with no separator, so the value
        /// must end with a path separator.
        /// </summary>
        public string reportpath = "";
        /// <summary>
        /// Filter values set by SummaryData and values worked out during Load; all are plain
        /// strings, and the dates are parsed only when the billing query runs.
        /// </summary>
        public string poscode, frmdate, todate, fromcode, tocode, active, rphead, session, firm, header, sno, def;
        public ItemSummaryForm()
        {
            // CreateConnection must run before SqlCon is read on the next line, so its connection
            // string is available.
            dmac.CreateConnection();
            this.mcon = new SqlConnection(this.dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }
        /// <summary>
        /// Only stores the filters; nothing is queried until the form loads. Pass "Y" as pdef to
        /// match bills on POS_Code; any other value matches on DPOS instead.
        /// </summary>
        public void SummaryData(string pcode, string date, string tdate, string ficode, string ticode, string ssn, string fm, string pdef)
        {
            poscode = pcode;
            frmdate = date;
            todate = tdate;
            fromcode = ficode;
            tocode = ticode;
            session = ssn;
            firm = fm;
            def = pdef;
        }
        private void ItemSummaryForm_Load(object sender, EventArgs e)
        {
            try
            
            {
                // firm and session must already be set by SummaryData, since they pick the
                // database connection for every later query except the two settings lookups.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(this.dlac.SqlCon.ConnectionString);

                var cquery = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                this.da = new SqlDataAdapter(cquery, this.mcon);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "PCS_INFO");
                // Only the first row is used; if the table has several Admin rows, the others are
                // ignored.
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    // A DBNull CPrintText turns into an empty string through ToString, so an empty
                    // or null column prints nothing rather than the fallback text.
                    sno = String.IsNullOrEmpty(this.ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : this.ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    // Used only when no Admin row exists at all, not when the row exists with
                    // empty text.
                    sno = "Developed by EXAMPLESOFT-0000000000";
                }

                var rpth = "select ReportPath from APOS_ReportPath";
                this.da = new SqlDataAdapter(rpth, this.mcon);
                this.dsRPTPATH = new DataSet();
                this.da.Fill(this.dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // An empty or null stored path falls back to the same default folder as a
                    // missing row.
                    reportpath = String.IsNullOrEmpty(this.dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : this.dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }

                var chact = "select Active from APOS_ARAttributes where POS_Code=@POS_Code and Attributes=@Attributes";
                this.da = new SqlDataAdapter(chact, this.con);
                this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Item Sales Report");
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_ARAttributes");
                // With no matching attribute row the header is treated as switched off.
                if (ds.Tables["APOS_ARAttributes"].Rows.Count > 0)
                {
                    active = this.ds.Tables["APOS_ARAttributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    active = "False";
                }

                // A bit column's ToString gives "True" or "False", so only an exact "True" turns
                // the custom report header on; any other text leaves it off.
                if (active == "True")
                {
                    var rhact = "select Report_Header from APOS_AllHeader where POS_Code=@POS_Code";
                    this.da = new SqlDataAdapter(rhact, this.con);
                    this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                    this.ds = new DataSet();
                    this.da.Fill(this.ds, "APOS_AllHeader");
                    if (ds.Tables["APOS_AllHeader"].Rows.Count > 0)
                    {
                        rphead = this.ds.Tables["APOS_AllHeader"].Rows[0]["Report_Header"].ToString();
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

                // Uses the date strings exactly as passed, so the title shows the caller's format,
                // e.g. "ITEM WISE SALE FROM 01/04/2023 TO 30/04/2023".
                header = "ITEM WISE SALE FROM " + frmdate + " TO " + todate;
                // "Y" filters bills on the POS_Code column and any other value on the DPOS column;
                // both branches bind the same poscode value.
                if (def == "Y")
                {
                    // If either end of the item-code range is missing, the range is dropped
                    // entirely and every item code is reported.
                    if (String.IsNullOrEmpty(fromcode) || String.IsNullOrEmpty(tocode))
                    {
                        // Skips ITYPE 'N' lines, cancelled, refunded and finished bills, and keeps
                        // only the 'Bill' settlement type. The ORDER BY sorts on the letters
                        // before the first digit, then on the digits as a number, so "AB2" comes
                        // before "AB10".
                        var query = @"SELECT APOS_Billing.Item_Code, APOS_Billing.Item_Description,APOS_Billing.Item_Rate, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount,APOS_Billing.Date FROM APOS_Billing where APOS_Billing.ITYPE<>'N' and APOS_Billing.POS_Code=@POS_Code and APOS_Billing.Date between @FROMDATE and @TODATE and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm order by LEFT(APOS_Billing.Item_Code,PATINDEX('%[0-9]%',APOS_Billing.Item_Code)-1), CONVERT(INT,SUBSTRING(APOS_Billing.Item_Code,PATINDEX('%[0-9]%',APOS_Billing.Item_Code),LEN(APOS_Billing.Item_Code)))";
                        this.da = new SqlDataAdapter(query, this.con);
                        this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        // Convert.ToDateTime throws on text it can't parse; the general catch
                        // below then shows the message and no report is loaded.
                        this.da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(frmdate));
                        this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                        this.da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        this.da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        this.dt = new DataTable();
                        this.da.Fill(this.dt);

                        CrystalDecisions.CrystalReports.Engine.ReportDocument cryRpt = new

                        CrystalDecisions.CrystalReports.Engine.ReportDocument();
                        // The .rpt file is loaded from disk on each form load, so a wrong report
                        // path surfaces as an exception shown in a message box.
                        cryRpt.Load(reportpath + @"ItemSummaryReport.rpt");
                        cryRpt.SetDataSource(dt);
                        // These four names must match the parameter names defined in
                        // ItemSummaryReport.rpt.
                        cryRpt.SetParameterValue("RPHEAD", rphead);
                        cryRpt.SetParameterValue("FIRM", firm);
                        cryRpt.SetParameterValue("Header", header);
                        cryRpt.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryRpt;
                    }
                    else
                    {
                        // Same filter and ordering as the query above, with the added item-code
                        // range, whose bounds are cast to Int on the server.
                        var query1 = @" SELECT APOS_Billing.Item_Code, APOS_Billing.Item_Description,APOS_Billing.Item_Rate, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount,APOS_Billing.Date FROM APOS_Billing where APOS_Billing.ITYPE<>'N' and APOS_Billing.POS_Code=@POS_Code and APOS_Billing.Date between @FROMDATE and @TODATE and APOS_Billing.Item_Code between Cast(@FROMCODE as Int) and Cast(@TOCODE as Int) and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm order by LEFT(APOS_Billing.Item_Code,PATINDEX('%[0-9]%',APOS_Billing.Item_Code)-1), CONVERT(INT,SUBSTRING(APOS_Billing.Item_Code,PATINDEX('%[0-9]%',APOS_Billing.Item_Code),LEN(APOS_Billing.Item_Code)))";
                        this.da = new SqlDataAdapter(query1, this.con);
                        this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        this.da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(frmdate));
                        this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                        this.da.SelectCommand.Parameters.AddWithValue("@FROMCODE", fromcode);
                        this.da.SelectCommand.Parameters.AddWithValue("@TOCODE", tocode);
                        this.da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        this.da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        this.dt = new DataTable();
                        this.da.Fill(this.dt);

                        CrystalDecisions.CrystalReports.Engine.ReportDocument cryRpt = new

                        CrystalDecisions.CrystalReports.Engine.ReportDocument();
                        cryRpt.Load(reportpath + @"ItemSummaryReport.rpt");
                        cryRpt.SetDataSource(dt);
                        cryRpt.SetParameterValue("RPHEAD", rphead);
                        cryRpt.SetParameterValue("FIRM", firm);
                        cryRpt.SetParameterValue("Header", header);
                        cryRpt.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryRpt;
                    }
                }
                else
                {
                    if (String.IsNullOrEmpty(fromcode) || String.IsNullOrEmpty(tocode))
                    {
                        // Same as the "Y" query without a code range, except the POS code is
                        // matched against DPOS.
                        var query2 = @" SELECT APOS_Billing.Item_Code, APOS_Billing.Item_Description,APOS_Billing.Item_Rate, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount,APOS_Billing.Date FROM APOS_Billing where APOS_Billing.ITYPE<>'N' and APOS_Billing.DPOS=@POS_Code and APOS_Billing.Date between @FROMDATE and @TODATE and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm order by LEFT(APOS_Billing.Item_Code,PATINDEX('%[0-9]%',APOS_Billing.Item_Code)-1), CONVERT(INT,SUBSTRING(APOS_Billing.Item_Code,PATINDEX('%[0-9]%',APOS_Billing.Item_Code),LEN(APOS_Billing.Item_Code)))";
                        this.da = new SqlDataAdapter(query2, this.con);
                        this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        this.da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(frmdate));
                        this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                        this.da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        this.da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        this.dt = new DataTable();
                        this.da.Fill(this.dt);

                        CrystalDecisions.CrystalReports.Engine.ReportDocument cryRpt = new

                        CrystalDecisions.CrystalReports.Engine.ReportDocument();
                        cryRpt.Load(reportpath + @"ItemSummaryReport.rpt");
                        cryRpt.SetDataSource(dt);
                        cryRpt.SetParameterValue("RPHEAD", rphead);
                        cryRpt.SetParameterValue("FIRM", firm);
                        cryRpt.SetParameterValue("Header", header);
                        cryRpt.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryRpt;
                    }
                    else
                    {
                        // DPOS match together with the item-code range; otherwise identical to the
                        // other three billing queries.
                        var query3 = @" SELECT APOS_Billing.Item_Code, APOS_Billing.Item_Description,APOS_Billing.Item_Rate, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount,APOS_Billing.Date FROM APOS_Billing where APOS_Billing.ITYPE<>'N' and APOS_Billing.DPOS=@POS_Code and APOS_Billing.Date between @FROMDATE and @TODATE and APOS_Billing.Item_Code between Cast(@FROMCODE as Int) and Cast(@TOCODE as Int) and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm order by LEFT(APOS_Billing.Item_Code,PATINDEX('%[0-9]%',APOS_Billing.Item_Code)-1), CONVERT(INT,SUBSTRING(APOS_Billing.Item_Code,PATINDEX('%[0-9]%',APOS_Billing.Item_Code),LEN(APOS_Billing.Item_Code)))";
                        this.da = new SqlDataAdapter(query3, this.con);
                        this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        this.da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(frmdate));
                        this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                        this.da.SelectCommand.Parameters.AddWithValue("@FROMCODE", fromcode);
                        this.da.SelectCommand.Parameters.AddWithValue("@TOCODE", tocode);
                        this.da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        this.da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        this.dt = new DataTable();
                        this.da.Fill(this.dt);

                        CrystalDecisions.CrystalReports.Engine.ReportDocument cryRpt = new

                        CrystalDecisions.CrystalReports.Engine.ReportDocument();
                        cryRpt.Load(reportpath + @"ItemSummaryReport.rpt");
                        cryRpt.SetDataSource(dt);
                        cryRpt.SetParameterValue("RPHEAD", rphead);
                        cryRpt.SetParameterValue("FIRM", firm);
                        cryRpt.SetParameterValue("Header", header);
                        cryRpt.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryRpt;
                    }
                }
            }
            catch (SqlException se)

            {
                MessageBox.Show(se.Message);
            }
            catch (Exception ex)

            {
                MessageBox.Show(ex.Message);
            }
            finally
            
            {
                // Runs whether the queries succeed or fail; it closes con, the per-firm
                // connection.
                con.Close();
            }
        }
        /// <summary>
        /// KeyPreview is set in the designer, so the form sees Escape even while the report viewer
        /// has focus.
        /// </summary>
        private void ItemSummaryForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Only OK closes the form; Cancel or dismissing the box leaves the report open.
                if (MessageBox.Show("Do You want to Close ?", "Warning",
                  MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                this.Close();
                }
            }
        }
    }
}
