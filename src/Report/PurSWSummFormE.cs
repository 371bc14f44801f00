/*
 * Builds a purchase report for a date range and shows it in the Crystal viewer, optionally
 * narrowed by an inclusive supplier-code range and by location. PSW_DATA must run before the form
 * loads, because the Load handler reads only the fields it sets. The constructor ties mcon to the
 * master database, from which Load reads the print text and the report folder. Load then connects
 * to the database chosen by firm and session and fills the purchase rows from it. The four query
 * branches differ only in their WHERE clause, and each feeds the same columns into the same report
 * file.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace POS.Report
{
    public partial class PurSWSummFormE : Form
    {

        /// <summary>
        /// Load replaces this object, but it starts as a real connection so that the finally
        /// block's Close has something to act on even if Load fails before reassigning it.
        /// </summary>
        SqlConnection con = new SqlConnection();
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        SqlConnection mcon;
        SqlDataAdapter da;
        DataTable dt;
        DataSet ds, dsRPTPATH;
        public string reportpath = "";
        public string loc;
        /// <summary>
        /// SFCode and STCode bound the supplier range, and the supplier filter is used only when
        /// both are non-empty.
        /// </summary>
        public string SFCode; public string STCode; public string FDate; public string TDate; public string session; public string firm;
        public string sno;
        public PurSWSummFormE()
        {
            
            // mcon is used only for the PCS_INFO and APOS_ReportPath lookups, never for purchase
            // data.
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }
        /// <summary>
        /// The ssn and fm arguments are stored as session and firm, which Load passes to dlac to
        /// pick the purchase database.
        /// </summary>
        public void PSW_DATA(string loc, string SFCode, string STCode, string FDate, string TDate, string ssn, string fm)
        {
            this.loc = loc;
            this.SFCode = SFCode; this.STCode = STCode; this.FDate = FDate; this.TDate = TDate;  this.session = ssn; this.firm = fm;

        }
        private void PurSWSummFormE_Load(object sender, EventArgs e)
        {
            try
            {
                // This must happen before any purchase query, since con gets its connection string
                // from dlac here.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                string Qry;
                // Only the first returned Admin row is read.
                Qry = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(Qry, mcon);
                ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    // A DBNull column gives an empty string from ToString, so sno becomes ""
                    // rather than null.
                    sno = string.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    // This fixed text is used only when no Admin row exists at all.
                    sno = "Developed by Examplesoft-0000000000";
                }

                string RptPath;
                RptPath = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(RptPath, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // The folder is joined to the file name with no separator, so a stored value
                    // like "D:\Reports\" must end in a backslash to give
                    // "D:\Reports\PurSWiseSummRpt.rpt".
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? "C:\\NORVENO\\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = "C:\\NORVENO\\";
                }

                // loc selects whether a Location filter is added, and the supplier range test
                // inside each side selects whether a Supplier_Code filter is added.
                if (string.IsNullOrEmpty(loc))
                {
                    // If either bound is missing, rows from every supplier are included.
                    if (string.IsNullOrEmpty(SFCode) || string.IsNullOrEmpty(STCode))
                    {
                        // Convert with style 103 reads the dates as day/month/year text, and
                        // BETWEEN includes both end dates.
                        Qry = "SELECT Reference_No, Date, Item_Code, Rate, Quantity, Amount,Supplier_Name FROM APOS_PurchaseNonEntry where Date between Convert(DateTime,@FDate,103) and Convert(DateTime,@TDate,103)";
                      
                    
                        da = new SqlDataAdapter(Qry, con);
                        // The ?? "" ensures each parameter carries a non-null value.
                        da.SelectCommand.Parameters.AddWithValue("@FDate", FDate ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@TDate", TDate ?? "");
                        dt = new DataTable();
                        da.Fill(dt);

                        ReportDocument RptPurSWSP = new ReportDocument();
                       
                      
                        // If the .rpt file is missing or unreadable, this throws, and the general
                        // catch below shows the message.
                        RptPurSWSP.Load(reportpath + "PurSWiseSummRpt.rpt");
                      

                        RptPurSWSP.SetDataSource(dt);
                    
                        // The sno text reaches the report only through its SNO parameter, so that
                        // parameter must exist in the .rpt file.
                        RptPurSWSP.SetParameterValue("SNO", sno);
                       
                        crystalReportViewer1.ReportSource = RptPurSWSP;

                    }
                    else
                    {
                        // Both supplier bounds are inclusive, so SFCode equal to STCode selects a
                        // single supplier.
                        Qry = "SELECT Reference_No, Date, Item_Code, Rate, Quantity, Amount,Supplier_Name FROM APOS_PurchaseNonEntry where Supplier_Code between @SFCode and @STCode and Date between Convert(DateTime,@FDate,103) and Convert(DateTime,@TDate,103)";
                        da = new SqlDataAdapter(Qry, con);
                        da.SelectCommand.Parameters.AddWithValue("@SFCode", SFCode);
                        da.SelectCommand.Parameters.AddWithValue("@STCode", STCode);
                        da.SelectCommand.Parameters.AddWithValue("@FDate", FDate ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@TDate", TDate ?? "");
                        dt = new DataTable();
                        da.Fill(dt);

                        ReportDocument RptPurSWSP = new ReportDocument();
                        
                     
                        RptPurSWSP.Load(reportpath + "PurSWiseSummRpt.rpt");
                       

                        RptPurSWSP.SetDataSource(dt);
                        RptPurSWSP.SetParameterValue("SNO", sno);
                       
                        crystalReportViewer1.ReportSource = RptPurSWSP;

                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(SFCode) || string.IsNullOrEmpty(STCode))
                    {
                        // Location must match loc exactly, and supplier codes are not filtered
                        // here.
                        Qry = "SELECT Reference_No, Date, Item_Code, Rate, Quantity, Amount,Supplier_Name FROM APOS_PurchaseNonEntry where Date between Convert(DateTime,@FDate,103) and Convert(DateTime,@TDate,103) and Location=@Loc";
                        da = new SqlDataAdapter(Qry, con);
                        da.SelectCommand.Parameters.AddWithValue("@FDate", FDate ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@TDate", TDate ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@Loc", loc);
                        dt = new DataTable();
                        da.Fill(dt);

                        ReportDocument RptPurSWSP = new ReportDocument();
                       
                      
                        RptPurSWSP.Load(reportpath + "PurSWiseSummRpt.rpt");
                      

                        RptPurSWSP.SetDataSource(dt);
                       
                        RptPurSWSP.SetParameterValue("SNO", sno);
                       
                        crystalReportViewer1.ReportSource = RptPurSWSP;

                    }
                    else
                    {
                        // This is the narrowest query, applying supplier range, date range and
                        // location together.
                        Qry = "SELECT Reference_No, Date, Item_Code, Rate, Quantity, Amount,Supplier_Name FROM APOS_PurchaseNonEntry where Supplier_Code between @SFCode and @STCode and Date between Convert(DateTime,@FDate,103) and Convert(DateTime,@TDate,103) and Location=@Loc";
                        da = new SqlDataAdapter(Qry, con);
                        da.SelectCommand.Parameters.AddWithValue("@SFCode", SFCode);
                        da.SelectCommand.Parameters.AddWithValue("@STCode", STCode);
                        da.SelectCommand.Parameters.AddWithValue("@FDate", FDate ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@TDate", TDate ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@Loc", loc);
                        dt = new DataTable();
                        da.Fill(dt);

                        ReportDocument RptPurSWSP = new ReportDocument();
                        
                    
                        RptPurSWSP.Load(reportpath + "PurSWiseSummRpt.rpt");
                       

                        RptPurSWSP.SetDataSource(dt);
                        RptPurSWSP.SetParameterValue("SNO", sno);
                       
                        crystalReportViewer1.ReportSource = RptPurSWSP;


                    }


                }


            }
            catch (SqlException ex)
            {
                // On either exception the form stays open and the viewer shows no report.
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Fill opens con itself when it is closed and closes it again afterwards, so this
                // call leaves con closed whichever branch ran.
                con.Close();
            }
        }

        /// <summary>
        /// The designer sets KeyPreview, so the form sees Escape even while the viewer has focus.
        /// </summary>
        private void PurSWSummFormE_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Only OK closes the form, and Cancel leaves the report open.
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    this.Close();
                }
            }
        }
    }
}
