/*
 * Shows a department-wise sales report in a Crystal Reports viewer for one POS code, date range,
 * session and firm. A caller sets the filters through SummaryData, and the Load handler does the
 * rest. It reads the print text and report folder from the master connection and checks per-POS
 * settings on the firm/session connection. It then picks one of four billing queries by the def
 * flag and by whether an item-alias range was given. Finally it binds the result and four text
 * parameters to DEPTSALEREPORT.rpt. Closing the form passes the viewer to ShownReport.Close.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace POS.Report
{    
    public partial class DEPTSUMMARYFORM : Form
    {     
          /// <summary>
          /// Starts as an empty connection so the finally block in Load can call Close even if
          /// building the firm/session connection throws first.
          /// </summary>
          SqlConnection con = new SqlConnection();
          /// <summary>
          /// Master connection built in the constructor; used only for the PCS_INFO and
          /// APOS_ReportPath lookups.
          /// </summary>
          SqlConnection mcon;
          SqlDataAdapter da;
          /// <summary>
          /// ds is reused for each lookup in turn; dsRPTPATH holds only the report-path result.
          /// </summary>
          DataSet ds,dsRPTPATH;
          DataTable dt;
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
          /// <summary>
          /// SummaryData fills the filter values; Load fills active, rphead, header and sno.
          /// </summary>
          public string poscode,sdate,todate,fromcode,tocode,active,rphead,session,firm,header,sno,def;
          /// <summary>
          /// Prefixed straight onto the .rpt file name; Load overwrites it before any report is
          /// loaded.
          /// </summary>
          public string reportpath = "";
          /// <summary>
          /// The FormClosed lambda reads crystalReportViewer1 only when the form closes, after
          /// InitializeComponent has created it.
          /// </summary>
          public DEPTSUMMARYFORM() {
              dmac.CreateConnection();
              mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent(); 
            this.FormClosed += (s, ev) => ShownReport.Close(crystalReportViewer1);
        }
         /// <summary>
         /// Only stores values; nothing is queried until Load, so this must run before the form is
         /// shown. The dates should be dd/mm/yyyy text, because the queries convert them with SQL
         /// Server style 103. pdef "Y" filters on APOS_Billing.POS_Code; any other value, null
         /// included, filters on APOS_Billing.DPOS.
         /// </summary>
         public  void SummaryData(string pcode,string date,string tdate,string ficode,string ticode,string ssn,string fm, string pdef) {
                poscode = pcode;
                sdate = date;
                todate = tdate;
                fromcode = ficode;
                tocode = ticode;
                session = ssn;
                firm = fm;
                def = pdef;
        }

        /// <summary>
        /// Gives every command the same seven parameters, sending null fields as empty strings; a
        /// query that names fewer of them still receives all seven.
        /// </summary>
        private void AddQueryParameters(SqlCommand cmd)
        {
            cmd.Parameters.AddWithValue("@poscode", poscode ?? "");
            cmd.Parameters.AddWithValue("@sdate", sdate ?? "");
            cmd.Parameters.AddWithValue("@todate", todate ?? "");
            cmd.Parameters.AddWithValue("@fromcode", fromcode ?? "");
            cmd.Parameters.AddWithValue("@tocode", tocode ?? "");
            cmd.Parameters.AddWithValue("@session", session ?? "");
            cmd.Parameters.AddWithValue("@firm", firm ?? "");
        }

        /// <summary>
        /// The order matters: the firm/session connection comes first, then the master lookups, the
        /// active flag and header, and last the billing query. An exception goes to a message box
        /// and leaves the viewer without a report source.
        /// </summary>
        private void DEPTSUMMARYFORM_Load(object sender, EventArgs e)
        {
            try
            {
                // Uses the firm and session stored by SummaryData; these are null if it was never
                // called.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                // Only the first admin row is read.
                string Query1 = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(Query1, mcon);
                ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    // A null or blank CPrintText gives an empty SNO parameter; a DBNull value's
                    // ToString is also empty.
                    sno = string.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    // With no admin row, a fixed credit text is printed instead.
                    sno = "Developed by Contoso Systems-5550001234";
                }

                // Only the first row counts, and a blank or missing value falls back to the fixed
                // folder. The value needs a trailing backslash: "D:\Reports" would load
                // "D:\ReportsDEPTSALEREPORT.rpt".
                string Q1 = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(Q1, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" :
                        dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else {
                    reportpath = @"C:\NORVENO\";
                }

                //Active
                string act = "select Active from APOS_ARAttributes where POS_Code=@poscode and Attributes='Item Sales Report'";
                // Reads the Active flag stored under 'Item Sales Report' for this POS code on the
                // firm/session connection.
                da = new SqlDataAdapter(act, con);
                AddQueryParameters(da.SelectCommand);
                ds = new DataSet();
                da.Fill(ds);
                // A missing settings row counts as inactive.
                if(ds.Tables[0].Rows.Count>0)
                {
                    active = ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                {
                    active = "False";
                }

                // Case-sensitive text comparison; any value other than exactly "True" leaves the
                // report header blank.
                if (active == "True")
                {
                    // Only the first header row for the POS code is used.
                    string head = "select Report_Header from APOS_AllHeader where POS_Code=@poscode";
                    da = new SqlDataAdapter(head, con);
                    AddQueryParameters(da.SelectCommand);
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
                // Built from the date strings exactly as passed in, not reformatted.
                header = "DEPARTMENT WISE SALE FROM " + sdate + " TO " + todate;

                if (def == "Y")
                {
                    // If either bound of the alias range is blank, no alias filter is applied.
                    if (string.IsNullOrEmpty(fromcode) || string.IsNullOrEmpty(tocode))
                    {
                        // The inner joins drop billing lines that have no matching sale-info,
                        // item-master or purchase-master row. A line repeats once for each
                        // purchase-master row matching its item, location and firm. The date range
                        // includes both end days, and cancelled, refunded and finished bills are
                        // left out, as are settlements other than 'Bill'.
                        string query = " SELECT APOS_Billing.Item_Code, APOS_Billing.Item_Description,APOS_Billing.Item_Rate, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_SaleInfo.POS_Code,APOS_Billing.Date,APOS_Item_Master.Alias_Name, APOS_PurchaseMaster.MRP as PURMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code = APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm INNER JOIN APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm INNER JOIN APOS_PurchaseMaster on APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.POS_Code=@poscode and APOS_Billing.Date between Convert(DateTime,@sdate,103) and Convert(DateTime,@todate,103)and APOS_Billing.Session=@session and APOS_Billing.Firm=@firm and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Sett_Type='Bill'";

                        da = new SqlDataAdapter(query, con);
                        AddQueryParameters(da.SelectCommand);
                        dt = new DataTable();
                        da.Fill(dt);    
                // The table must be bound before the parameters are set, and RPHEAD, FIRM, Header
                // and SNO must match parameter names defined in the .rpt file.
                CrystalDecisions.CrystalReports.Engine.ReportDocument cry = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                cry.Load(reportpath + "DEPTSALEREPORT.rpt");
                cry.SetDataSource(dt);
                cry.SetParameterValue("RPHEAD", rphead);
                cry.SetParameterValue("FIRM", firm);
                        cry.SetParameterValue("Header", header);
                        cry.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cry;
                    }
                    else
                    {
                        // Same as the open-range query plus an Alias_Name range compared as text
                        // under the column collation, so "A100" to "A199" also takes "A1500" but
                        // not "A2".
                        string query = " SELECT APOS_Billing.Item_Code, APOS_Billing.Item_Description,APOS_Billing.Item_Rate, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_SaleInfo.POS_Code,APOS_Billing.Date,APOS_Item_Master.Alias_Name, APOS_PurchaseMaster.MRP as PURMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code = APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm INNER JOIN APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm INNER JOIN APOS_PurchaseMaster on APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.POS_Code=@poscode and APOS_Billing.Date between Convert(DateTime,@sdate,103) and Convert(DateTime,@todate,103) and APOS_Item_Master.Alias_Name between @fromcode and @tocode and APOS_Billing.Session=@session and APOS_Billing.Firm=@firm and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Sett_Type='Bill'";

                        da = new SqlDataAdapter(query, con);
                        AddQueryParameters(da.SelectCommand);
                        dt = new DataTable();
                        da.Fill(dt);
                        CrystalDecisions.CrystalReports.Engine.ReportDocument cry = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                        cry.Load(reportpath + "DEPTSALEREPORT.rpt");
                        cry.SetDataSource(dt);
                        cry.SetParameterValue("RPHEAD", rphead);
                        cry.SetParameterValue("FIRM", firm);
                        cry.SetParameterValue("Header", header);
                        cry.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cry;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(fromcode) || string.IsNullOrEmpty(tocode))
                    {
                        // Same rows as the POS_Code query, but @poscode is matched against
                        // APOS_Billing.DPOS.
                        string query = " SELECT APOS_Billing.Item_Code, APOS_Billing.Item_Description,APOS_Billing.Item_Rate, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_SaleInfo.POS_Code,APOS_Billing.Date,APOS_Item_Master.Alias_Name, APOS_PurchaseMaster.MRP as PURMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code = APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm INNER JOIN APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm INNER JOIN APOS_PurchaseMaster on APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.DPOS=@poscode and APOS_Billing.Date between Convert(DateTime,@sdate,103) and Convert(DateTime,@todate,103)and APOS_Billing.Session=@session and APOS_Billing.Firm=@firm and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Sett_Type='Bill'";

                        da = new SqlDataAdapter(query, con);
                        AddQueryParameters(da.SelectCommand);
                        dt = new DataTable();
                        da.Fill(dt);
                        CrystalDecisions.CrystalReports.Engine.ReportDocument cry = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                        cry.Load(reportpath + "DEPTSALEREPORT.rpt");
                        cry.SetDataSource(dt);
                        cry.SetParameterValue("RPHEAD", rphead);
                        cry.SetParameterValue("FIRM", firm);
                        cry.SetParameterValue("Header", header);
                        cry.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cry;
                    }
                    else
                    {
                        // DPOS match combined with the Alias_Name text range.
                        string query = " SELECT APOS_Billing.Item_Code, APOS_Billing.Item_Description,APOS_Billing.Item_Rate, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_SaleInfo.POS_Code,APOS_Billing.Date,APOS_Item_Master.Alias_Name, APOS_PurchaseMaster.MRP as PURMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code = APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm INNER JOIN APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm INNER JOIN APOS_PurchaseMaster on APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.DPOS=@poscode and APOS_Billing.Date between Convert(DateTime,@sdate,103) and Convert(DateTime,@todate,103) and APOS_Item_Master.Alias_Name between @fromcode and @tocode and APOS_Billing.Session=@session and APOS_Billing.Firm=@firm and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Sett_Type='Bill'";

                        da = new SqlDataAdapter(query, con);
                        AddQueryParameters(da.SelectCommand);
                        dt = new DataTable();
                        da.Fill(dt);
                        CrystalDecisions.CrystalReports.Engine.ReportDocument cry = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                        cry.Load(reportpath + "DEPTSALEREPORT.rpt");
                        cry.SetDataSource(dt);
                        cry.SetParameterValue("RPHEAD", rphead);
                        cry.SetParameterValue("FIRM", firm);
                        cry.SetParameterValue("Header", header);
                        cry.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cry;
                    }
                }
            }
            catch (SqlException ex)
            {
                // Database errors show only the message text; the form stays open with an empty
                // viewer.
                MessageBox.Show(ex.Message);
            }
            
                catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

            }
            finally
            {
                // Closes only con; the adapters open and close mcon themselves during Fill.
                con.Close();
                
            }

        }

        /// <summary>
        /// KeyPreview, set in the designer, lets the form see Escape before the viewer does; the
        /// form closes only on OK.
        /// </summary>
        private void DEPTSUMMARYFORM_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    this.Close();
                }
            }
        }

           
    }
}
