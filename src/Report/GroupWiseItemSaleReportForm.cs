/*
 * Shows a group-wise item sales report in a Crystal Reports viewer that fills the whole form. The
 * caller passes filters through GroupData before the form loads. The Load handler then reads a
 * print credit and a report folder from the main database, reads the report header from a
 * per-firm, per-session database, and runs one sales query. The report type, the def flag and
 * whether a group code was given choose one of eight branches. The query result and four header
 * parameters are bound to a .rpt file, which becomes the viewer's source.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace POS.Report
{
    public class GroupWiseItemSaleReportForm : Form
    {
        /// <summary>
        /// Connection built from the main data-access object's connection string. It serves only
        /// the PCS_INFO and APOS_ReportPath lookups in the Load handler.
        /// </summary>
        private SqlConnection mcon;
        private SqlDataAdapter da;
        private DataTable dt;
        private DataSet ds;
        private DataSet dsRPTPATH;
        /// <summary>
        /// Filter values copied in by GroupData and read by the Load handler and
        /// AddFilterParameters. They stay null until GroupData runs.
        /// </summary>
        public string poscode;
        public string fdate;
        public string todate;
        public string groupcode;
        /// <summary>
        /// Report title built in the Load handler from the date range and passed to every .rpt as
        /// the "Header" parameter.
        /// </summary>
        public string Header;
        public string pos;
        /// <summary>
        /// Holds the Active value read for this POS code. Only the exact string "True" turns on the
        /// custom report header.
        /// </summary>
        public string active;
        /// <summary>
        /// Custom header text passed as "RPHEAD". It is empty unless the attribute is active and a
        /// header row exists.
        /// </summary>
        public string rphead;
        public string session;
        public string firm;
        /// <summary>
        /// Footer credit passed as the "SNO" parameter.
        /// </summary>
        public string sno;
        /// <summary>
        /// Chooses the billing column the POS code is matched against: "Y" matches
        /// APOS_Billing.POS_Code, and any other value, null included, matches APOS_Billing.DPOS.
        /// </summary>
        public string def;
        private IContainer components;
        private CrystalReportViewer crystalReportViewer1;
        /// <summary>
        /// Placeholder connection. The Load handler replaces it with one built for the chosen firm
        /// and session, and closes it in its finally block.
        /// </summary>
        private SqlConnection con = new SqlConnection();
        private DataMAccess dmac = new DataMAccess();
        private DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Only an exact "Summary" picks the summary .rpt. The empty default and any other text
        /// pick the detailed one.
        /// </summary>
        public string reporttype = "";
        /// <summary>
        /// Folder that .rpt file names are appended to without a separator, so a stored path must
        /// end with a backslash.
        /// </summary>
        public string reportpath = "";

        /// <summary>
        /// Prepares the main connection before the controls are built. The firm and session
        /// connection is made later in the Load handler, once GroupData has supplied those values.
        /// </summary>
        public GroupWiseItemSaleReportForm()
        {
            this.dmac.CreateConnection();
            this.mcon = new SqlConnection(this.dmac.SqlCon.ConnectionString);
            this.InitializeComponent();
        }

        /// <summary>
        /// Copies the caller's filter choices into fields. It must be called before the form is
        /// shown, because the Load handler reads these fields and uses firm and session to open the
        /// data connection. Combo box text is trimmed, so a group box left blank or holding only
        /// spaces gives an empty group code and an unfiltered query.
        /// </summary>
        public void GroupData(ComboBox pcode, string date, string tdate, ComboBox gcode, ComboBox rpttype, string ssn, string fm, string pdef)
        {
            this.poscode = pcode.Text.Trim();
            this.fdate = date;
            this.todate = tdate;
            this.groupcode = gcode.Text.Trim();
            this.reporttype = rpttype.Text.Trim();
            this.session = ssn;
            this.firm = fm;
            this.def = pdef;
        }

        /// <summary>
        /// Binds the six filter fields as named parameters on a query, turning null into an empty
        /// string. Every query uses this helper, so each command carries all six parameters even
        /// when its text refers to only some of them. Values are sent as parameters rather than
        /// joined into the SQL text.
        /// </summary>
        private void AddFilterParameters(SqlCommand command)
        {
            command.Parameters.AddWithValue("@poscode", this.poscode ?? "");
            command.Parameters.AddWithValue("@fdate", this.fdate ?? "");
            command.Parameters.AddWithValue("@todate", this.todate ?? "");
            command.Parameters.AddWithValue("@groupcode", this.groupcode ?? "");
            command.Parameters.AddWithValue("@session", this.session ?? "");
            command.Parameters.AddWithValue("@firm", this.firm ?? "");
        }

        /// <summary>
        /// Builds and shows the report when the form loads. The steps run in this order: credit
        /// text, report folder, title, header attribute, header text, then one data query and
        /// report binding. Any exception shows a message box and leaves the viewer empty.
        /// </summary>
        private void GroupWiseReportForm_Load(object sender, EventArgs e)
        {
            try
            {
                // The data connection depends on firm and session, so GroupData must already have
                // run.
                this.dlac.CreateConnection(this.firm, this.session);
                this.con = new SqlConnection(this.dlac.SqlCon.ConnectionString);
                string text = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                // SqlDataAdapter.Fill opens a closed connection itself and closes it again
                // afterwards, so mcon is never opened by hand here.
                this.da = new SqlDataAdapter(text, this.mcon);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "PCS_INFO");
                if (this.ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    // A missing or DBNull CPrintText turns into an empty string through ToString,
                    // so an admin row with no text prints no credit at all.
                    this.sno = ((string.IsNullOrEmpty(this.ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString())) ? "" : this.ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString());
                }
                else
                {
                    // Used only when no admin row exists.
                    this.sno = "Developed by Example Software";
                }
                string text2 = "select ReportPath from APOS_ReportPath";
                this.da = new SqlDataAdapter(text2, this.mcon);
                this.dsRPTPATH = new DataSet();
                this.da.Fill(this.dsRPTPATH, "APOS_ReportPath");
                if (this.dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // An empty or DBNull ReportPath falls back to the same fixed folder used when
                    // the table has no rows.
                    this.reportpath = ((string.IsNullOrEmpty(this.dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString())) ? "C:\\NORVENO\\" : this.dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString());
                }
                else
                {
                    this.reportpath = "C:\\NORVENO\\";
                }
                // For example, fdate A and todate B give "Group Wise Item Sale From A To B". The
                // dates appear exactly as the caller passed them.
                this.Header = "Group Wise Item Sale From " + this.fdate + " To " + this.todate;
                this.pos = this.poscode;
                // Checks whether this POS code has the daily group-wise report attribute. This
                // runs on the firm and session connection, bound with @poscode.
                string text3 = "select Active from APOS_ARAttributes where POS_Code=@poscode and Attributes='Daily Group Wise Item Sale Report'";
                this.da = new SqlDataAdapter(text3, this.con);
                this.AddFilterParameters(this.da.SelectCommand);
                this.ds = new DataSet();
                // Filling without a table name puts the result in Tables[0], which the next lines
                // read.
                this.da.Fill(this.ds);
                if (this.ds.Tables[0].Rows.Count > 0)
                {
                    this.active = this.ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                {
                    this.active = "False";
                }
                // The comparison is exact and case-sensitive. A missing attribute row was already
                // set to "False" above.
                if (this.active == "True")
                {
                    string text4 = "select Report_Header from APOS_AllHeader where POS_Code=@poscode";
                    this.da = new SqlDataAdapter(text4, this.con);
                    this.AddFilterParameters(this.da.SelectCommand);
                    this.ds = new DataSet();
                    this.da.Fill(this.ds);
                    if (this.ds.Tables[0].Rows.Count > 0)
                    {
                        this.rphead = this.ds.Tables[0].Rows[0]["Report_Header"].ToString();
                    }
                    else
                    {
                        this.rphead = "";
                    }
                }
                else
                {
                    this.rphead = "";
                }
                // Chooses the .rpt file: summary here, detailed in the else branches below. Within
                // each file, def picks the POS column and an empty group code drops the Item_Group
                // filter, giving 2 × 2 × 2 query and file pairs. The SQL text of each summary
                // branch matches its detailed counterpart.
                if (this.reporttype.Equals("Summary"))
                {
                    // "Y" matches the POS code against APOS_Billing.POS_Code.
                    if (this.def == "Y")
                    {
                        // An empty group code means all groups, so the query leaves out the
                        // Item_Group condition.
                        if (string.IsNullOrEmpty(this.groupcode))
                        {
                            // Joins billing lines to items on both item code and firm, so an item
                            // code shared by two firms does not double the rows. It keeps rows in
                            // the session and firm whose dates fall between the two dd/mm/yyyy
                            // strings (SQL Server style 103), and drops Cancelled, Refund and
                            // Finished bills. The column names, including the Expr1 alias, must
                            // match the fields the .rpt expects.
                            string text5 = "SELECT  APOS_PurchaseMaster.Item_Code AS Expr1, APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Item_Group, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.Date FROM APOS_PurchaseMaster INNER JOIN APOS_Billing ON APOS_PurchaseMaster.Item_Code = APOS_Billing.Item_Code and APOS_PurchaseMaster.Firm=APOS_Billing.Firm where APOS_Billing.POS_Code=@poscode and APOS_Billing.Date between Convert(DateTime,@fdate,103) and Convert(DateTime,@todate,103) and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Session=@session and APOS_Billing.Firm=@firm ";
                            this.da = new SqlDataAdapter(text5, this.con);
                            this.AddFilterParameters(this.da.SelectCommand);
                            this.dt = new DataTable();
                            this.da.Fill(this.dt);
                            // The .rpt must be loaded before its data source and parameters can be
                            // set. A missing file or an unknown parameter name throws, and the
                            // general catch below handles it.
                            ReportDocument reportDocument = new ReportDocument();
                            reportDocument.Load(this.reportpath + "GroupWiseItemSaleSummaryReport.rpt");
                            reportDocument.SetDataSource(this.dt);
                            reportDocument.SetParameterValue("RPHEAD", this.rphead);
                            reportDocument.SetParameterValue("FIRM", this.firm);
                            reportDocument.SetParameterValue("Header", this.Header);
                            reportDocument.SetParameterValue("SNO", this.sno);
                            // Assigning ReportSource last makes the viewer render the fully bound
                            // report.
                            this.crystalReportViewer1.ReportSource = reportDocument;
                        }
                        else
                        {
                            // Same query with Item_Group = @groupcode added.
                            string text6 = "SELECT  APOS_PurchaseMaster.Item_Code AS Expr1, APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Item_Group, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.Date FROM APOS_PurchaseMaster INNER JOIN APOS_Billing ON APOS_PurchaseMaster.Item_Code = APOS_Billing.Item_Code and APOS_PurchaseMaster.Firm=APOS_Billing.Firm where APOS_Billing.POS_Code=@poscode and APOS_Billing.Date between Convert(DateTime,@fdate,103) and Convert(DateTime,@todate,103) and APOS_PurchaseMaster.Item_Group=@groupcode and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Session=@session and APOS_Billing.Firm=@firm ";
                            this.da = new SqlDataAdapter(text6, this.con);
                            this.AddFilterParameters(this.da.SelectCommand);
                            this.dt = new DataTable();
                            this.da.Fill(this.dt);
                            ReportDocument reportDocument2 = new ReportDocument();
                            reportDocument2.Load(this.reportpath + "GroupWiseItemSaleSummaryReport.rpt");
                            reportDocument2.SetDataSource(this.dt);
                            reportDocument2.SetParameterValue("RPHEAD", this.rphead);
                            reportDocument2.SetParameterValue("FIRM", this.firm);
                            reportDocument2.SetParameterValue("Header", this.Header);
                            reportDocument2.SetParameterValue("SNO", this.sno);
                            this.crystalReportViewer1.ReportSource = reportDocument2;
                        }
                    }
                    else if (string.IsNullOrEmpty(this.groupcode))
                    {
                        // A def other than "Y" matches the POS code against APOS_Billing.DPOS
                        // instead of POS_Code.
                        string text7 = "SELECT  APOS_PurchaseMaster.Item_Code AS Expr1, APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Item_Group, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.Date FROM APOS_PurchaseMaster INNER JOIN APOS_Billing ON APOS_PurchaseMaster.Item_Code = APOS_Billing.Item_Code and APOS_PurchaseMaster.Firm=APOS_Billing.Firm where APOS_Billing.DPOS=@poscode  and APOS_Billing.Date between Convert(DateTime,@fdate,103) and Convert(DateTime,@todate,103) and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Session=@session and APOS_Billing.Firm=@firm ";
                        this.da = new SqlDataAdapter(text7, this.con);
                        this.AddFilterParameters(this.da.SelectCommand);
                        this.dt = new DataTable();
                        this.da.Fill(this.dt);
                        ReportDocument reportDocument3 = new ReportDocument();
                        reportDocument3.Load(this.reportpath + "GroupWiseItemSaleSummaryReport.rpt");
                        reportDocument3.SetDataSource(this.dt);
                        reportDocument3.SetParameterValue("RPHEAD", this.rphead);
                        reportDocument3.SetParameterValue("FIRM", this.firm);
                        reportDocument3.SetParameterValue("Header", this.Header);
                        reportDocument3.SetParameterValue("SNO", this.sno);
                        this.crystalReportViewer1.ReportSource = reportDocument3;
                    }
                    else
                    {
                        // Matches on DPOS and also filters by item group.
                        string text8 = "SELECT  APOS_PurchaseMaster.Item_Code AS Expr1, APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Item_Group, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.Date FROM APOS_PurchaseMaster INNER JOIN APOS_Billing ON APOS_PurchaseMaster.Item_Code = APOS_Billing.Item_Code and APOS_PurchaseMaster.Firm=APOS_Billing.Firm where APOS_Billing.DPOS=@poscode  and APOS_Billing.Date between Convert(DateTime,@fdate,103) and Convert(DateTime,@todate,103) and APOS_PurchaseMaster.Item_Group=@groupcode and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Session=@session and APOS_Billing.Firm=@firm ";
                        this.da = new SqlDataAdapter(text8, this.con);
                        this.AddFilterParameters(this.da.SelectCommand);
                        this.dt = new DataTable();
                        this.da.Fill(this.dt);
                        ReportDocument reportDocument4 = new ReportDocument();
                        reportDocument4.Load(this.reportpath + "GroupWiseItemSaleSummaryReport.rpt");
                        reportDocument4.SetDataSource(this.dt);
                        reportDocument4.SetParameterValue("RPHEAD", this.rphead);
                        reportDocument4.SetParameterValue("FIRM", this.firm);
                        reportDocument4.SetParameterValue("Header", this.Header);
                        reportDocument4.SetParameterValue("SNO", this.sno);
                        this.crystalReportViewer1.ReportSource = reportDocument4;
                    }
                }
                else if (this.def == "Y")
                {
                    if (string.IsNullOrEmpty(this.groupcode))
                    {
                        // Matches on POS_Code with no group filter. The detailed file is loaded
                        // below.
                        string text9 = "SELECT  APOS_PurchaseMaster.Item_Code AS Expr1, APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Item_Group, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.Date FROM APOS_PurchaseMaster INNER JOIN APOS_Billing ON APOS_PurchaseMaster.Item_Code = APOS_Billing.Item_Code and APOS_PurchaseMaster.Firm=APOS_Billing.Firm where APOS_Billing.POS_Code=@poscode and APOS_Billing.Date between Convert(DateTime,@fdate,103) and Convert(DateTime,@todate,103) and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Session=@session and APOS_Billing.Firm=@firm ";
                        this.da = new SqlDataAdapter(text9, this.con);
                        this.AddFilterParameters(this.da.SelectCommand);
                        this.dt = new DataTable();
                        this.da.Fill(this.dt);
                        ReportDocument reportDocument5 = new ReportDocument();
                        reportDocument5.Load(this.reportpath + "GroupWiseItemSaleDetailedReport.rpt");
                        reportDocument5.SetDataSource(this.dt);
                        reportDocument5.SetParameterValue("RPHEAD", this.rphead);
                        reportDocument5.SetParameterValue("FIRM", this.firm);
                        reportDocument5.SetParameterValue("Header", this.Header);
                        reportDocument5.SetParameterValue("SNO", this.sno);
                        this.crystalReportViewer1.ReportSource = reportDocument5;
                    }
                    else
                    {
                        // Matches on POS_Code with the group filter.
                        string text10 = "SELECT  APOS_PurchaseMaster.Item_Code AS Expr1, APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Item_Group, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.Date FROM APOS_PurchaseMaster INNER JOIN APOS_Billing ON APOS_PurchaseMaster.Item_Code = APOS_Billing.Item_Code and APOS_PurchaseMaster.Firm=APOS_Billing.Firm where APOS_Billing.POS_Code=@poscode and APOS_Billing.Date between Convert(DateTime,@fdate,103) and Convert(DateTime,@todate,103) and APOS_PurchaseMaster.Item_Group=@groupcode and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Session=@session and APOS_Billing.Firm=@firm ";
                        this.da = new SqlDataAdapter(text10, this.con);
                        this.AddFilterParameters(this.da.SelectCommand);
                        this.dt = new DataTable();
                        this.da.Fill(this.dt);
                        ReportDocument reportDocument6 = new ReportDocument();
                        reportDocument6.Load(this.reportpath + "GroupWiseItemSaleDetailedReport.rpt");
                        reportDocument6.SetDataSource(this.dt);
                        reportDocument6.SetParameterValue("RPHEAD", this.rphead);
                        reportDocument6.SetParameterValue("FIRM", this.firm);
                        reportDocument6.SetParameterValue("Header", this.Header);
                        reportDocument6.SetParameterValue("SNO", this.sno);
                        this.crystalReportViewer1.ReportSource = reportDocument6;
                    }
                }
                else if (string.IsNullOrEmpty(this.groupcode))
                {
                    // Matches on DPOS with no group filter.
                    string text11 = "SELECT  APOS_PurchaseMaster.Item_Code AS Expr1, APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Item_Group, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.Date FROM APOS_PurchaseMaster INNER JOIN APOS_Billing ON APOS_PurchaseMaster.Item_Code = APOS_Billing.Item_Code and APOS_PurchaseMaster.Firm=APOS_Billing.Firm where APOS_Billing.DPOS=@poscode  and APOS_Billing.Date between Convert(DateTime,@fdate,103) and Convert(DateTime,@todate,103) and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Session=@session and APOS_Billing.Firm=@firm ";
                    this.da = new SqlDataAdapter(text11, this.con);
                    this.AddFilterParameters(this.da.SelectCommand);
                    this.dt = new DataTable();
                    this.da.Fill(this.dt);
                    ReportDocument reportDocument7 = new ReportDocument();
                    reportDocument7.Load(this.reportpath + "GroupWiseItemSaleDetailedReport.rpt");
                    reportDocument7.SetDataSource(this.dt);
                    reportDocument7.SetParameterValue("RPHEAD", this.rphead);
                    reportDocument7.SetParameterValue("FIRM", this.firm);
                    reportDocument7.SetParameterValue("Header", this.Header);
                    reportDocument7.SetParameterValue("SNO", this.sno);
                    this.crystalReportViewer1.ReportSource = reportDocument7;
                }
                else
                {
                    // Matches on DPOS with the group filter.
                    string text12 = "SELECT  APOS_PurchaseMaster.Item_Code AS Expr1, APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Item_Group, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.Date FROM APOS_PurchaseMaster INNER JOIN APOS_Billing ON APOS_PurchaseMaster.Item_Code = APOS_Billing.Item_Code and APOS_PurchaseMaster.Firm=APOS_Billing.Firm where APOS_Billing.DPOS=@poscode  and APOS_Billing.Date between Convert(DateTime,@fdate,103) and Convert(DateTime,@todate,103) and APOS_PurchaseMaster.Item_Group=@groupcode and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Session=@session and APOS_Billing.Firm=@firm ";
                    this.da = new SqlDataAdapter(text12, this.con);
                    this.AddFilterParameters(this.da.SelectCommand);
                    this.dt = new DataTable();
                    this.da.Fill(this.dt);
                    ReportDocument reportDocument8 = new ReportDocument();
                    reportDocument8.Load(this.reportpath + "GroupWiseItemSaleDetailedReport.rpt");
                    reportDocument8.SetDataSource(this.dt);
                    reportDocument8.SetParameterValue("RPHEAD", this.rphead);
                    reportDocument8.SetParameterValue("FIRM", this.firm);
                    reportDocument8.SetParameterValue("Header", this.Header);
                    reportDocument8.SetParameterValue("SNO", this.sno);
                    this.crystalReportViewer1.ReportSource = reportDocument8;
                }
            }
            catch (SqlException ex)
            {
                // SqlException is caught before Exception because the more specific type must come
                // first. Either way the user sees the message and the viewer keeps no report.
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex2)
            {
                MessageBox.Show(ex2.Message);
            }
            finally
            {
                // Runs after success or failure. Closing a connection that is already closed does
                // nothing, and Fill has already returned the connection to the state it found it
                // in.
                this.con.Close();
            }
        }

        /// <summary>
        /// Asks for confirmation before closing on Escape. KeyPreview, set in InitializeComponent,
        /// lets the form see keys even while the viewer has focus.
        /// </summary>
        private void GroupWiseItemSaleReportForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Releases the designer-created components before the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a maximized, fixed-border form with a docked viewer whose close, export, refresh,
        /// logo and tool panel are hidden. It turns on KeyPreview for the Escape handler and wires
        /// the Load event that produces the report.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GroupWiseItemSaleReportForm));
            this.crystalReportViewer1 = new CrystalReportViewer();
            this.SuspendLayout();
            this.crystalReportViewer1.ActiveViewIndex = -1;
            this.crystalReportViewer1.BorderStyle = BorderStyle.FixedSingle;
            this.crystalReportViewer1.Cursor = Cursors.Default;
            this.crystalReportViewer1.Dock = DockStyle.Fill;
            this.crystalReportViewer1.Location = new Point(0, 0);
            this.crystalReportViewer1.Name = "crystalReportViewer1";
            this.crystalReportViewer1.ShowCloseButton = false;
            this.crystalReportViewer1.ShowExportButton = false;
            this.crystalReportViewer1.ShowLogo = false;
            this.crystalReportViewer1.ShowRefreshButton = false;
            this.crystalReportViewer1.Size = new Size(331, 282);
            this.crystalReportViewer1.TabIndex = 0;
            this.crystalReportViewer1.ToolPanelView = ToolPanelViewType.None;
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ButtonHighlight;
            this.ClientSize = new Size(331, 282);
            this.Controls.Add(this.crystalReportViewer1);
            this.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.KeyPreview = true;
            this.Name = "GroupWiseItemSaleReportForm";
            this.Text = "GROUP WISE ITEM SALE REPORT";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.GroupWiseReportForm_Load);
            this.KeyDown += new KeyEventHandler(this.GroupWiseItemSaleReportForm_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
