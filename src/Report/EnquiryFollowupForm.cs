/*
 * Shows an enquiry and follow-up report in a Crystal Reports viewer for a date range. The caller
 * must call EFDATA before the form loads, because the Load handler reads the stored fields. On
 * load, the handler takes the report folder from the master connection. It then runs a join query
 * against the firm and session database and binds the rows to a report file from that folder.
 * Pressing Escape asks the user before closing.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using POS.Properties;

namespace POS.Report
{
    public partial class EnquiryFollowupForm : Form
    {
        /// <summary>
        /// Filter values set by EFDATA; the dates stay strings until Load parses them with
        /// Convert.ToDateTime under the current culture.
        /// </summary>
        string frmdate, todate, eftype, firm, session;
        /// <summary>
        /// Replaced in Load by the firm and session connection. This first instance means the
        /// finally block still has an object to close if the handler fails before the replacement.
        /// </summary>
        SqlConnection con = new SqlConnection();
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Master connection, used only to look up the report folder.
        /// </summary>
        SqlConnection mcon;
        SqlDataAdapter da;
        DataTable dt;
        DataSet dsRPTPATH;
        string reportpath = "";
        public EnquiryFollowupForm()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);

            InitializeComponent();
        }
        /// <summary>
        /// A type of exactly "Enquiry" filters on enquiry date; any other value filters on
        /// follow-up date.
        /// </summary>
        public void EFDATA(string fdate, string tdate, string type, string fm, string ssn)
        {
            frmdate = fdate; todate = tdate; eftype = type; firm = fm; session = ssn;
        }
        private void EnquiryFollowupForm_Load(object sender, EventArgs e)
        {
            try
            {
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                // Only the first row's ReportPath is used.
                string query = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(query, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");

                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // A DBNull or blank value becomes "" through ToString and falls back to the
                    // default folder. The path is joined to the file name with no separator, so a
                    // stored "D:\Reports" would load "D:\ReportsEnquiryFollowupReport.rpt".
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? "C:\\NORVENO\\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = "C:\\NORVENO\\";
                }

                if (eftype.Equals("Enquiry"))
                {
                    // The inner join pairs each enquiry with its follow-ups by mobile number and
                    // enquiry date. The result has one row per follow-up, and enquiries with no
                    // follow-up are left out. BETWEEN includes both end dates.
                    string quer = "select AUTO_CUSTOMERENQUIRY.MobileNo,AUTO_CUSTOMERENQUIRY.Name,AUTO_CUSTOMERENQUIRY.Gender," +
                    "AUTO_CUSTOMERENQUIRY.DOB,AUTO_CUSTOMERENQUIRY.EnquiryDate,AUTO_CUSTOMERENQUIRY.EnquiryTime," +
                    "AUTO_CUSTOMERENQUIRY.Consultant,AUTO_CUSTOMERENQUIRY.ReferedBy,AUTO_CUSTOMERENQUIRY.Address,AUTO_CUSTOMERENQUIRY.Area,AUTO_CUSTOMERENQUIRY.City," +
                    "AUTO_CUSTOMERENQUIRY.CurrFollowupdate,AUTO_CUSTOMERENQUIRY.Remark,AUTO_CUSTOMERFOLLOWUP.MobNo,AUTO_CUSTOMERFOLLOWUP.EnqDate," +
                    "AUTO_CUSTOMERFOLLOWUP.Followupdate,AUTO_CUSTOMERFOLLOWUP.FollowupRemark,AUTO_CUSTOMERFOLLOWUP.FollowupStatus from AUTO_CUSTOMERENQUIRY " +
                    "INNER JOIN AUTO_CUSTOMERFOLLOWUP on AUTO_CUSTOMERENQUIRY.MobileNo=AUTO_CUSTOMERFOLLOWUP.MobNo and AUTO_CUSTOMERENQUIRY.EnquiryDate=AUTO_CUSTOMERFOLLOWUP.EnqDate where " +
                    "AUTO_CUSTOMERENQUIRY.EnquiryDate BETWEEN @FEnquiryDate and @TEnquiryDate";

                    da = new SqlDataAdapter(quer, con);
                    // A date string that cannot be parsed throws FormatException, which the
                    // general catch shows to the user.
                    da.SelectCommand.Parameters.AddWithValue("FEnquiryDate", Convert.ToDateTime(frmdate));
                    da.SelectCommand.Parameters.AddWithValue("TEnquiryDate", Convert.ToDateTime(todate));
                    dt = new DataTable();
                    // Fill opens the closed connection itself and closes it again afterwards.
                    da.Fill(dt);

                    ReportDocument rpt = new ReportDocument();
                    // The report stays with the viewer while the form is open, so it is closed and
                    // disposed only when the form closes.
                    this.FormClosed += (s, a) => { rpt.Close(); rpt.Dispose(); };
                    rpt.Load(reportpath + "EnquiryFollowupReport.rpt");
                    rpt.SetDataSource(dt);
                    crystalReportViewer1.ReportSource = rpt;
                }
                else
                {
                    // Same columns and join as the enquiry branch, but filtered on the follow-up
                    // date.
                    string quer = "select AUTO_CUSTOMERENQUIRY.MobileNo,AUTO_CUSTOMERENQUIRY.Name,AUTO_CUSTOMERENQUIRY.Gender," +
                    "AUTO_CUSTOMERENQUIRY.DOB,AUTO_CUSTOMERENQUIRY.EnquiryDate,AUTO_CUSTOMERENQUIRY.EnquiryTime," +
                    "AUTO_CUSTOMERENQUIRY.Consultant,AUTO_CUSTOMERENQUIRY.ReferedBy,AUTO_CUSTOMERENQUIRY.Address,AUTO_CUSTOMERENQUIRY.Area,AUTO_CUSTOMERENQUIRY.City," +
                    "AUTO_CUSTOMERENQUIRY.CurrFollowupdate,AUTO_CUSTOMERENQUIRY.Remark,AUTO_CUSTOMERFOLLOWUP.MobNo,AUTO_CUSTOMERFOLLOWUP.EnqDate," +
                    "AUTO_CUSTOMERFOLLOWUP.Followupdate,AUTO_CUSTOMERFOLLOWUP.FollowupRemark,AUTO_CUSTOMERFOLLOWUP.FollowupStatus from AUTO_CUSTOMERENQUIRY " +
                    "INNER JOIN AUTO_CUSTOMERFOLLOWUP on AUTO_CUSTOMERENQUIRY.MobileNo=AUTO_CUSTOMERFOLLOWUP.MobNo and AUTO_CUSTOMERENQUIRY.EnquiryDate=AUTO_CUSTOMERFOLLOWUP.EnqDate where " +
                    "AUTO_CUSTOMERFOLLOWUP.Followupdate BETWEEN @FFollowupDate and @TFollowupDate";

                    da = new SqlDataAdapter(quer, con);
                    da.SelectCommand.Parameters.AddWithValue("FFollowupDate", Convert.ToDateTime(frmdate));
                    da.SelectCommand.Parameters.AddWithValue("TFollowupDate", Convert.ToDateTime(todate));
                    dt = new DataTable();
                    da.Fill(dt);

                    ReportDocument rpt = new ReportDocument();
                    this.FormClosed += (s, a) => { rpt.Close(); rpt.Dispose(); };
                    rpt.Load(reportpath + "EnquiryFollowupReport.rpt");
                    rpt.SetDataSource(dt);
                    crystalReportViewer1.ReportSource = rpt;
                }
            }
            catch (SqlException sq)
            {
                // On any error the message is shown and the form stays open with an empty viewer.
                MessageBox.Show(sq.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                con.Close();
            }
        }
        private void EnquiryFollowupForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set in the designer, so Escape reaches the form even while the viewer
            // has focus.
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult dr = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                if (dr == DialogResult.OK)
                    this.Close();
            }
        }
    }
}
