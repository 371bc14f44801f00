/*
 * Shows employee attendance and salary data in a Crystal Reports viewer for a date range. A caller
 * stores the filters through GETDATA, and the Load handler does the querying. It reads the print
 * text and report folder from the master connection, then queries the firm/session connection.
 * Choice "ALL" loads EMPSALREPORT.rpt for every employee or an id range. Otherwise a single
 * employee is shown in EMPINDIVIDUALREPORT.rpt, whose first subreport gets its own copy of the
 * rows. Closing the form passes the viewer to ShownReport.Close.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace POS.Report
{    
    public partial class EMPSALARY : Form
    {     
          /// <summary>
          /// Starts as an empty connection so the finally block in Load can call Close even if Load
          /// fails early.
          /// </summary>
          SqlConnection con = new SqlConnection();
          /// <summary>
          /// Master connection, used only for the print text and report folder lookups.
          /// </summary>
          SqlConnection mcon;
          /// <summary>
          /// Second copy of the single-employee rows, bound to the subreport.
          /// </summary>
          private DataSet dsSUB;
        SqlDataAdapter da;
          DataSet ds,dsRPTPATH;
          DataTable dt;
          /// <summary>
          /// choice "ALL" picks the list report; any other value needs frmemp for the individual
          /// report.
          /// </summary>
          string frmdate, todate, frmemp, toemp, firm, session, header, choice,sno;          
        string reportpath = "";
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
          /// <summary>
          /// The FormClosed hook is added before InitializeComponent, but its lambda reads
          /// crystalReportViewer1 only when the form closes.
          /// </summary>
          public EMPSALARY() {
              dmac.CreateConnection();
              mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
              this.FormClosed += (s, e) => ShownReport.Close(crystalReportViewer1);
            InitializeComponent(); 
        }
          /// <summary>
          /// Only stores values for Load; the dates should be dd/mm/yyyy text because the queries
          /// use SQL Server style 103.
          /// </summary>
          public void GETDATA(string frmdt, string todt, string femp, string temp, string fm, string ssn, string chc)
          {
              frmdate = frmdt;
              todate = todt;
              frmemp = femp;
              toemp = temp;
              firm = fm;
              session = ssn;
              choice = chc;
          }

          /// <summary>
          /// Sends only the dates and employee bounds, with null as empty string; firm and session
          /// pick the connection and are never query parameters.
          /// </summary>
          private void AddQueryParameters(SqlCommand cmd)
          {
              cmd.Parameters.AddWithValue("@frmdate", frmdate ?? "");
              cmd.Parameters.AddWithValue("@todate", todate ?? "");
              cmd.Parameters.AddWithValue("@frmemp", frmemp ?? "");
              cmd.Parameters.AddWithValue("@toemp", toemp ?? "");
          }

          /// <summary>
          /// Any exception is shown in a message box and leaves the viewer empty.
          /// </summary>
          private void EMPSALARY_Load(object sender, EventArgs e)
        {
            try
            {
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                string Query1 = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(Query1, mcon);
                ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    // A null or blank CPrintText gives an empty SNO; with no admin row, a fixed
                    // credit text is used.
                    sno = string.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    sno = "Developed by Contoso Systems-5550001234";
                }

                string Q1 = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(Q1, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // Only the first row counts. The folder is joined straight to the file name,
                    // so it needs a trailing backslash.
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" :
                        dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }

                // Uses the date strings exactly as given.
                header = "EMPLOYEE SALARY SHEET FROM " + frmdate + " TO " + todate;
                // Case-sensitive text comparison; "all" takes the individual branch.
                if (choice == "ALL")
                {
                    // If either employee bound is blank, every employee in the date range is
                    // included.
                    if (string.IsNullOrEmpty(frmemp) || string.IsNullOrEmpty(toemp))
                    {
                        // The inner join drops attendance rows with no matching AUTO_Employee row,
                        // and the date range includes both end days.
                        string query = "select AUTO_EMPATTENDANCE.Employee_Id,AUTO_EMPATTENDANCE.Date,AUTO_EMPATTENDANCE.TimeIn,AUTO_EMPATTENDANCE.TimeOut,AUTO_EMPATTENDANCE.OverTime,AUTO_EMPATTENDANCE.Status,AUTO_EMPATTENDANCE.Present,AUTO_EMPATTENDANCE.Absent,AUTO_EMPATTENDANCE.Leave,AUTO_EMPATTENDANCE.Holiday,AUTO_EMPATTENDANCE.Extraday,AUTO_EMPATTENDANCE.Total_Time,AUTO_EMPATTENDANCE.Total_Hour,AUTO_EMPATTENDANCE.Total_Minute,AUTO_EMPATTENDANCE.Dsalary,AUTO_EMPATTENDANCE.Odsalary,AUTO_EMPATTENDANCE.Opsalary,AUTO_EMPATTENDANCE.Omsalary,AUTO_EMPATTENDANCE.AdvAmount,AUTO_EMPATTENDANCE.Remark,AUTO_EMPATTENDANCE.Type,AUTO_Employee.Employee_Id,AUTO_Employee.Employee_Name from AUTO_EMPATTENDANCE INNER JOIN AUTO_Employee ON AUTO_EMPATTENDANCE.Employee_Id=AUTO_Employee.Employee_Id where AUTO_EMPATTENDANCE.Date between Convert(DateTime,@frmdate,103) and Convert(DateTime,@todate,103)";
                        da = new SqlDataAdapter(query, con);
                        AddQueryParameters(da.SelectCommand);
                        dt = new DataTable();
                        da.Fill(dt);
                        CrystalDecisions.CrystalReports.Engine.ReportDocument cry = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                        cry.Load(reportpath + "EMPSALREPORT.rpt");
                        cry.SetDataSource(dt);
                        cry.SetParameterValue("FIRM", firm);
                        cry.SetParameterValue("HEADER", header);
                        cry.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cry;
                    }
                    else
                    {
                        // Adds an inclusive Employee_Id range from @frmemp to @toemp.
                        string query = "select AUTO_EMPATTENDANCE.Employee_Id,AUTO_EMPATTENDANCE.Date,AUTO_EMPATTENDANCE.TimeIn,AUTO_EMPATTENDANCE.TimeOut,AUTO_EMPATTENDANCE.OverTime,AUTO_EMPATTENDANCE.Status,AUTO_EMPATTENDANCE.Present,AUTO_EMPATTENDANCE.Absent,AUTO_EMPATTENDANCE.Leave,AUTO_EMPATTENDANCE.Holiday,AUTO_EMPATTENDANCE.Extraday,AUTO_EMPATTENDANCE.Total_Time,AUTO_EMPATTENDANCE.Total_Hour,AUTO_EMPATTENDANCE.Total_Minute,AUTO_EMPATTENDANCE.Dsalary,AUTO_EMPATTENDANCE.Odsalary,AUTO_EMPATTENDANCE.Opsalary,AUTO_EMPATTENDANCE.Omsalary,AUTO_EMPATTENDANCE.AdvAmount,AUTO_EMPATTENDANCE.Remark,AUTO_EMPATTENDANCE.Type,AUTO_Employee.Employee_Id,AUTO_Employee.Employee_Name from AUTO_EMPATTENDANCE INNER JOIN AUTO_Employee ON AUTO_EMPATTENDANCE.Employee_Id=AUTO_Employee.Employee_Id where AUTO_EMPATTENDANCE.Date between Convert(DateTime,@frmdate,103) and Convert(DateTime,@todate,103) and AUTO_EMPATTENDANCE.Employee_Id between @frmemp and @toemp";
                        da = new SqlDataAdapter(query, con);
                        AddQueryParameters(da.SelectCommand);
                        dt = new DataTable();
                        da.Fill(dt);
                        CrystalDecisions.CrystalReports.Engine.ReportDocument cry = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                        cry.Load(reportpath + "EMPSALREPORT.rpt");
                        cry.SetDataSource(dt);
                        cry.SetParameterValue("FIRM", firm);
                        cry.SetParameterValue("HEADER", header);
                        cry.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cry;
                    }                  
                }
                else if (!string.IsNullOrEmpty(frmemp))
                {
                    // Selects Leavehd and LeaveDay as well, which the list queries do not.
                    string query = "select AUTO_EMPATTENDANCE.Employee_Id,AUTO_EMPATTENDANCE.Date,AUTO_EMPATTENDANCE.TimeIn,AUTO_EMPATTENDANCE.TimeOut,AUTO_EMPATTENDANCE.OverTime,AUTO_EMPATTENDANCE.Status,AUTO_EMPATTENDANCE.Present,AUTO_EMPATTENDANCE.Absent,AUTO_EMPATTENDANCE.Leave,AUTO_EMPATTENDANCE.Holiday,AUTO_EMPATTENDANCE.Extraday,AUTO_EMPATTENDANCE.Leavehd,AUTO_EMPATTENDANCE.Total_Time,AUTO_EMPATTENDANCE.Total_Hour,AUTO_EMPATTENDANCE.Total_Minute,AUTO_EMPATTENDANCE.Dsalary,AUTO_EMPATTENDANCE.Odsalary,AUTO_EMPATTENDANCE.Opsalary,AUTO_EMPATTENDANCE.Omsalary,AUTO_EMPATTENDANCE.AdvAmount,AUTO_EMPATTENDANCE.Remark,AUTO_EMPATTENDANCE.Type,AUTO_Employee.Employee_Id,AUTO_Employee.Employee_Name,AUTO_Employee.LeaveDay from AUTO_EMPATTENDANCE INNER JOIN AUTO_Employee ON AUTO_EMPATTENDANCE.Employee_Id=AUTO_Employee.Employee_Id where AUTO_EMPATTENDANCE.Date between Convert(DateTime,@frmdate,103) and Convert(DateTime,@todate,103) and AUTO_EMPATTENDANCE.Employee_Id = @frmemp";
                    da = new SqlDataAdapter(query, con);
                    AddQueryParameters(da.SelectCommand);
                    dt = new DataTable();
                    // Fill runs the same query twice, so the main report and the subreport get
                    // separate tables with the same rows.
                    dsSUB = new DataSet();
                    da.Fill(dt);
                    da.Fill(dsSUB);
                    CrystalDecisions.CrystalReports.Engine.ReportDocument cry = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                    cry.Load(reportpath + "EMPINDIVIDUALREPORT.rpt");
                    // Subreports[0] is the first subreport in the file; a report with none throws,
                    // and the error is shown in the message box.
                    cry.Subreports[0].SetDataSource(dsSUB.Tables[0]);
                    cry.SetDataSource(dt);
                    cry.SetParameterValue("FIRM", firm);
                    cry.SetParameterValue("HEADER", header);
                    cry.SetParameterValue("SNO", sno);
                    crystalReportViewer1.ReportSource = cry;
                }
               
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());

            }

            finally {
                // Closes only con; the adapters open and close mcon themselves during Fill.
                con.Close();
            }
        }

        /// <summary>
        /// Escape asks for confirmation first; KeyPreview lets the form see the key before the
        /// viewer does.
        /// </summary>
        private void EMPSALARY_KeyDown(object sender, KeyEventArgs e)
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
