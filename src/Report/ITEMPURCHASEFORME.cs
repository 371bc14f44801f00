/*
 * Shows a Crystal Reports view of item-wise purchase rows for one location, date range, session
 * and firm, optionally narrowed to a range of item codes. The caller first fills the filter fields
 * through SummaryData and then shows the form. On Load, the report folder is read over the master
 * connection, and the purchase rows are read over a connection built from firm and session. The
 * rows are then bound to ITEMPURCHASEREPORT.rpt together with FIRM and HEADER parameters.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using POS;

namespace POS.Report
{
    public class ITEMPURCHASEFORME : Form
    {
        SqlConnection con = new SqlConnection();
        /// <summary>
        /// dmac supplies the master connection string used by mcon, while dlac builds the firm and
        /// session connection used by con.
        /// </summary>
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        SqlConnection mcon;
        SqlDataAdapter da;
        DataTable dt;
        DataSet dsRPTPATH = new DataSet();
        public string poscode, frmdate, todate, fromcode, tocode, rphead, active;
        public string reportpath = "";
        public string session, firm;
        public string header = "";
        private System.ComponentModel.IContainer components = null;
        private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1;
        /// <summary>
        /// mcon is built from dmac's connection string here, but con is only built in Load, because
        /// it needs firm and session.
        /// </summary>
        public ITEMPURCHASEFORME()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }
        /// <summary>
        /// Stores the filter values that Load reads, so it must be called before the form is shown;
        /// otherwise Load runs with null filters.
        /// </summary>
        public void SummaryData(string pcode, string date, string tdate, string ficode, string ticode, string ssn, string fm)
        {
            poscode = pcode;
            frmdate = date;
            todate = tdate;
            fromcode = ficode;
            tocode = ticode;
            session = ssn;
            firm = fm;
        }
        private void ITEMPURCHASEFORME_Load(object sender, EventArgs e)
        {
            try
            {
                // Depends on firm and session already being set by SummaryData.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                string SQLRPTPATH = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(SQLRPTPATH, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                // Only the first row's ReportPath is used; a fixed default folder is used when the
                // table is empty or that value is blank.
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                else
                    reportpath = @"C:\NORVENO\";
                // The dates go into the heading exactly as the caller passed them, with no
                // reformatting.
                header = "ITEM WISE PURCHASE FROM " + frmdate + " TO " + todate;
                // The item filter is dropped unless both codes are given, so a single code on its
                // own is ignored.
                if (string.IsNullOrEmpty(fromcode) || string.IsNullOrEmpty(tocode))
                {
                    string sql = "select Item_Code,Item_Description,Quantity,Amount " +
                        "from APOS_PurchaseNonEntry where Location=@Location and Date between @FROMDATE and @TODATE " +
                        "and PESTATUS<>'Cancelled'" +
                        " and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(sql, con);
                    da.SelectCommand.Parameters.AddWithValue("@Location", poscode);
                    // Convert.ToDateTime throws on an unparseable date string; the general catch
                    // below shows that message and leaves the viewer empty.
                    da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(frmdate));
                    da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);

                    CrystalDecisions.CrystalReports.Engine.ReportDocument rd = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                    // The file name is appended directly, so the report path must end with a
                    // directory separator.
                    rd.Load(reportpath + "ITEMPURCHASEREPORT.rpt");
                    rd.SetDataSource(dt);
                    rd.SetParameterValue("FIRM", firm);
                    rd.SetParameterValue("HEADER", header);
                    crystalReportViewer1.ReportSource = rd;
                }
                else
                {
                    // The codes are cast to int in SQL so the range is numeric: codes "5" to "12"
                    // include 10, which a text comparison would not. A non-numeric code raises a
                    // conversion SqlException.
                    string sql = "select Item_Code,Item_Description,Quantity,Amount " +
                        "from APOS_PurchaseNonEntry where Location=@Location and Item_Code between Cast(@FROMCODE as Int) and Cast(@TOCODE as Int) and Date between @FROMDATE and @TODATE " +
                        "and PESTATUS<>'Cancelled'" +
                        " and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(sql, con);
                    da.SelectCommand.Parameters.AddWithValue("@Location", poscode);
                    da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(frmdate));
                    da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                    da.SelectCommand.Parameters.AddWithValue("@FROMCODE", fromcode);
                    da.SelectCommand.Parameters.AddWithValue("@TOCODE", tocode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);

                    CrystalDecisions.CrystalReports.Engine.ReportDocument rd = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                    rd.Load(reportpath + "ITEMPURCHASEREPORT.rpt");
                    rd.SetDataSource(dt);
                    rd.SetParameterValue("FIRM", firm);
                    rd.SetParameterValue("HEADER", header);
                    crystalReportViewer1.ReportSource = rd;
                }
            }
            catch (SqlException sqle)
            {
                // Errors are only shown to the user, so the form stays open with no report loaded.
                MessageBox.Show(sqle.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so Escape reaches this handler even while the
        /// viewer has focus, and the form closes only after OK is confirmed.
        /// </summary>
        private void ITEMPURCHASEFORME_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.OK)
                {
                    this.Close();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docks the viewer to fill a maximized dialog and wires the Load and KeyDown handlers that
        /// drive the form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ITEMPURCHASEFORME));
            this.crystalReportViewer1 = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.SuspendLayout();
            // 
            // crystalReportViewer1
            // 
            this.crystalReportViewer1.ActiveViewIndex = -1;
            this.crystalReportViewer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.crystalReportViewer1.Cursor = System.Windows.Forms.Cursors.Default;
            this.crystalReportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crystalReportViewer1.Location = new System.Drawing.Point(0, 0);
            this.crystalReportViewer1.Name = "crystalReportViewer1";
            this.crystalReportViewer1.ShowCloseButton = false;
            this.crystalReportViewer1.ShowLogo = false;
            this.crystalReportViewer1.Size = new System.Drawing.Size(331, 282);
            this.crystalReportViewer1.TabIndex = 0;
            this.crystalReportViewer1.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            // 
            // ITEMPURCHASEFORME
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(331, 282);
            this.Controls.Add(this.crystalReportViewer1);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "ITEMPURCHASEFORME";
            this.Text = "ITEM PURCHASE REPORT (E)";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.ITEMPURCHASEFORME_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ITEMPURCHASEFORME_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
