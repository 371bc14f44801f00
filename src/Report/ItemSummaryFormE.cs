/*
 * Shows an item-wise sales summary in a Crystal Reports viewer. The caller creates the form, calls
 * SummaryData to set POS code, date range, optional item-code range, session, firm and the def
 * flag, and then shows it; the Load handler reads every one of those fields. Load first reads
 * footer text and the report folder through the connection built in the constructor, then uses a
 * firm and session connection to decide the report header and to pull billing rows. The def flag
 * and whether both item codes are given pick one of four queries, whose rows and header strings
 * feed ItemSummaryReport.rpt. Escape asks before closing.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using POS;
using CrystalDecisions.CrystalReports.Engine;
using System.Linq;


namespace POS.Report
{
    public partial class ItemSummaryFormE : Form
    {
        /// <summary>
        /// Placeholder only; Load replaces it with the firm and session connection, and the finally
        /// block closes whichever object is held.
        /// </summary>
        SqlConnection con=new SqlConnection();
        /// <summary>
        /// Its CreateConnection must run before SqlCon is read; the constructor does this.
        /// </summary>
        DataMAccess dmac = new DataMAccess();
        private SqlConnection mcon;
        /// <summary>
        /// Connected per firm and session inside Load, so it depends on SummaryData having set
        /// both.
        /// </summary>
        private DataLAccess dlac = new DataLAccess();
        SqlDataAdapter da;
        DataTable dt;
        DataSet ds, dsRPTPATH;
        /// <summary>
        /// Filled by SummaryData; def starts as "N", so unless "Y" is passed the DPOS column is
        /// used for filtering.
        /// </summary>
        public string poscode,frmdate,todate,fromcode,tocode,rphead,active,session,firm,def="N",header;
        /// <summary>
        /// sno becomes the SNO report parameter; reportpath is joined straight to the file name, so
        /// it must end with a folder separator.
        /// </summary>
        public string sno,reportpath="";
       
        public ItemSummaryFormE()
        {
            // The connection string is copied into mcon, which carries the PCS_INFO and
            // APOS_ReportPath reads.
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        /// <summary>
        /// Only stores values; no checking happens until Load, where frmdate and todate go through
        /// Convert.ToDateTime using the current culture.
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

        private void ItemSummaryPDForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Billing, attribute and header tables are read through this firm and session
                // connection, not through mcon.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                // Only the first returned row is used if several admins exist.
                String query = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(query, mcon);
                ds=new DataSet();
                da.Fill(ds, "PCS_INFO");
                // An empty CPrintText gives an empty footer, while no admin row at all gives a
                // fixed credit line instead.
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()))
                        sno = ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                    else
                        sno = "";
                }
                else
                {
                    sno = "Developed by Example Softworks-0000000000";
                }

                // Only the first row counts; an empty value or no row falls back to a fixed
                // folder, and the file name is appended to either.
                String query2 = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(query2, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()))
                        reportpath = dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                    else
                        reportpath = @"C:\NORVENO\";
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }


                string sql = "select Active from APOS_ARAttributes where POS_Code=@POS_Code and Attributes='Item Sales Report'";
                da = new SqlDataAdapter(sql, con);
                // A null poscode is sent as an empty string, which matches no row and so leaves
                // active as "False".
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode ?? "");
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    active = ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                    active = "False";
                // A bit column converts to "True" or "False", and the comparison is
                // case-sensitive, so only an exact "True" enables the stored header.
                if (active == "True")
                {
                    String sql1 = "select Report_Header from APOS_AllHeader where POS_Code=@POS_Code";
                    da = new SqlDataAdapter(sql1, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode ?? "");
                    ds = new DataSet();
                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        rphead = ds.Tables[0].Rows[0]["Report_Header"].ToString();
                    }
                    else
                        rphead = "";
                }
                else
                    rphead = "";


                // Embeds the date strings exactly as the caller passed them, not the parsed dates
                // used in the queries.
                header  = "ITEM (E) WISE SALE FROM " + frmdate + " TO " + todate;

                // "Y" filters bills on POS_Code; any other value filters on DPOS with otherwise
                // identical queries.
                if (def == "Y")
                {
                    // The item range applies only when both codes are non-empty; if either is
                    // missing, all item codes in the period are listed.
                    if (string.IsNullOrEmpty(fromcode) || string.IsNullOrEmpty(tocode))
                    {
                        // Keeps only ITYPE 'N' rows settled as 'Bill' and drops Cancelled, Refund
                        // and Finished statuses; BETWEEN includes both end dates.
                        string sql2 = "SELECT APOS_Billing.Item_Code, APOS_Billing.Item_Description," +
                                   "APOS_Billing.Item_Rate, APOS_Billing.Quantity, APOS_Billing.NetAmount, APOS_Billing.Date " +
                                   "FROM APOS_Billing where APOS_Billing.ITYPE='N' and APOS_Billing.POS_Code=@POS_Code " +
                                   "and APOS_Billing.Date between @FROMDATE and @TODATE and " +
                                   "APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' " +
                                   "and APOS_Billing.Sett_Type='Bill' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                        da = new SqlDataAdapter(sql2, con);
                        // Unlike the attribute lookups, poscode is passed without a null fallback
                        // here.
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(frmdate));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);

                        // The parameter names RPHEAD, FIRM, Header and SNO must match those
                        // defined in the .rpt file, and the DataTable columns must match its
                        // fields.
                        ReportDocument cryRpt = new ReportDocument();
                        cryRpt.Load(reportpath + "ItemSummaryReport.rpt");
                        cryRpt.SetDataSource(dt);
                        cryRpt.SetParameterValue("RPHEAD", rphead);
                        cryRpt.SetParameterValue("FIRM", firm);
                        cryRpt.SetParameterValue("Header", header);
                        cryRpt.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryRpt;
                    }
                    else
                    {
                        // Item codes are compared as integers, so from "5" to "12" includes 7 and
                        // 10; a code that cannot be cast to int makes SQL Server raise an error,
                        // which lands in the SqlException handler.
                        String sql2 = "SELECT APOS_Billing.Item_Code, APOS_Billing.Item_Description," +
                                     "APOS_Billing.Item_Rate, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.Date " +
                                     "FROM APOS_Billing where APOS_Billing.ITYPE='N' and APOS_Billing.POS_Code=@POS_Code " +
                                     "and APOS_Billing.Date between @FROMDATE and @TODATE and " +
                                     "APOS_Billing.Item_Code between Cast(@FROMCODE as Int) and Cast(@TOCODE as Int) and " +
                                     "APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' " +
                                     "and APOS_Billing.Sett_Type='Bill' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                        da = new SqlDataAdapter(sql2, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(frmdate));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                        // Sent as strings and converted inside the query by the Cast calls.
                        da.SelectCommand.Parameters.AddWithValue("@FROMCODE", fromcode);
                        da.SelectCommand.Parameters.AddWithValue("@TOCODE", tocode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);

                        ReportDocument cryRpt = new ReportDocument();
                        cryRpt.Load(reportpath + "ItemSummaryReport.rpt");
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
                    if (string.IsNullOrEmpty(fromcode) || string.IsNullOrEmpty(tocode))
                    {
                        // Same as the def "Y" query except that the POS code is matched against
                        // DPOS.
                        string sql2 = "SELECT APOS_Billing.Item_Code, APOS_Billing.Item_Description," +
                                   "APOS_Billing.Item_Rate, APOS_Billing.Quantity, APOS_Billing.NetAmount, APOS_Billing.Date " +
                                   "FROM APOS_Billing where APOS_Billing.ITYPE='N' and APOS_Billing.DPOS=@POS_Code " +
                                   "and APOS_Billing.Date between @FROMDATE and @TODATE and " +
                                   "APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' " +
                                   "and APOS_Billing.Sett_Type='Bill' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                        da = new SqlDataAdapter(sql2, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(frmdate));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);

                        ReportDocument cryRpt = new ReportDocument();
                        cryRpt.Load(reportpath + "ItemSummaryReport.rpt");
                        cryRpt.SetDataSource(dt);
                        cryRpt.SetParameterValue("RPHEAD", rphead);
                        cryRpt.SetParameterValue("FIRM", firm);
                        cryRpt.SetParameterValue("Header", header);
                        cryRpt.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryRpt;
                    }
                    else
                    {
                        // Range version of the DPOS query, with the same integer casts on both
                        // codes.
                        String sql2 = "SELECT APOS_Billing.Item_Code, APOS_Billing.Item_Description," +
                                     "APOS_Billing.Item_Rate, APOS_Billing.Quantity, APOS_Billing.NetAmount, APOS_Billing.Date " +
                                     "FROM APOS_Billing where APOS_Billing.ITYPE='N' and APOS_Billing.DPOS=@POS_Code " +
                                     "and APOS_Billing.Date between @FROMDATE and @TODATE and " +
                                     "APOS_Billing.Item_Code between Cast(@FROMCODE as Int) and Cast(@TOCODE as Int) and " +
                                     "APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' " +
                                     "and APOS_Billing.Sett_Type='Bill' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                        da = new SqlDataAdapter(sql2, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(frmdate));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                        da.SelectCommand.Parameters.AddWithValue("@FROMCODE", fromcode);
                        da.SelectCommand.Parameters.AddWithValue("@TOCODE", tocode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);

                        ReportDocument cryRpt = new ReportDocument();
                        cryRpt.Load(reportpath + "ItemSummaryReport.rpt");
                        cryRpt.SetDataSource(dt);
                        cryRpt.SetParameterValue("RPHEAD", rphead);
                        cryRpt.SetParameterValue("FIRM", firm);
                        cryRpt.SetParameterValue("Header", header);
                        cryRpt.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryRpt;
                    }
                }
                
               
                

            }
            catch (SqlException ex)
            {
                // The message is shown and the form stays open with whatever the viewer already
                // held, empty if the failure came before binding.
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                // Also catches failures outside SQL, such as unparsable dates from
                // Convert.ToDateTime or a missing .rpt file.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Runs on success and failure alike; only the firm connection is closed here, mcon
                // is left as it is.
                this.con.Close();
            }
        }

        /// <summary>
        /// KeyPreview is on in the designer, so Escape reaches the form even while the viewer has
        /// focus.
        /// </summary>
        private void ItemSummaryFormE_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // OK closes the form; Cancel keeps the report open.
                if (MessageBox.Show("Do You want to Close ?",
                                    "Warning", MessageBoxButtons.OKCancel,
                                    MessageBoxIcon.Information) ==
                                    DialogResult.OK)
                {
                    this.Close();
                }
                return;
            }
        }
    }
}
