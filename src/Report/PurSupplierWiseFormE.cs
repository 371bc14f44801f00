/*
 * Shows a supplier-wise purchase listing in a Crystal Reports viewer. The caller stores the
 * filters with PSW_DATA before the form is shown. The Load handler then reads footer text and the
 * report folder over the connection built by dmac, and the header switch and header text over the
 * firm and session connection built by dlac. It picks one of four queries, depending on whether a
 * location and a full supplier range were given, fills a DataTable and binds it to the report file
 * with four parameters. Pressing Escape asks for confirmation and then closes the form.
 */
#pragma warning disable CS0108
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using CrystalDecisions.CrystalReports.Engine;

namespace POS.Report
{
    public class PurSupplierWiseFormE : System.Windows.Forms.Form
    {
        /// <summary>
        /// Opened from dmac's connection string in the constructor, so it is ready before Load;
        /// used for the PCS_INFO and APOS_ReportPath lookups.
        /// </summary>
        private SqlConnection mcon;
        private SqlDataAdapter da;
        private DataTable dt;
        private DataSet ds;
        private DataSet dsRPTPATH;

        /// <summary>
        /// The filter and context fields below are public so PSW_DATA (or a caller directly) can
        /// set them; Load reads them only once, when the form first loads.
        /// </summary>
        public string location;
        public string SFCode;
        public string STCode;
        public string FDate;
        public string TDate;
        public string session;
        public string firm;
        public string active;
        public string rphead;
        /// <summary>
        /// Title passed to the report's HEADER parameter; it is rebuilt on each load from FDate and
        /// TDate.
        /// </summary>
        public string header;
        /// <summary>
        /// Footer text passed to the report's SNO parameter.
        /// </summary>
        public string sno;
        private System.ComponentModel.IContainer components = null;
        private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1;
        /// <summary>
        /// Starts with no connection string and is replaced in Load by the firm and session
        /// connection, which the finally block closes.
        /// </summary>
        private SqlConnection con = new SqlConnection();
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Folder prefix for the .rpt file; it is joined to the file name with no separator, so it
        /// must end with a backslash.
        /// </summary>
        public string reportpath = "";
        /// <summary>
        /// dmac.CreateConnection has to run before dmac.SqlCon is read, or there is no connection
        /// string to copy into mcon.
        /// </summary>
        public PurSupplierWiseFormE()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        /// <summary>
        /// Stores the filters only; nothing is queried here. Call this before the form is shown,
        /// because Load reads these fields. An empty loc means all locations, and an empty SFCode
        /// or STCode drops the supplier filter.
        /// </summary>
        public void PSW_DATA(string loc, string SFCode, string STCode, string FDate, string TDate, string ssn, string fm)
        {
            location = loc;
            this.SFCode = SFCode;
            this.STCode = STCode;
            this.FDate = FDate;
            this.TDate = TDate;
            session = ssn;
            firm = fm;
        }

        private void PurSupplierWiseFormE_Load(object sender, EventArgs e)
        {
            try
            {

                // The firm and session connection is built here rather than in the constructor
                // because firm and session are known only after PSW_DATA.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                string sql = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(sql, mcon);
                ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    // Takes CPrintText from the first Admin row, so an empty column gives an empty
                    // footer. The fixed text is used only when no Admin row exists.
                    sno = ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString() == "" || ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString() == null ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    sno = "Developed by Example Softworks-0000000000";
                }

                string sqlreportpath = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(sqlreportpath, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // Example: a stored value of D:\Reports\ loads
                    // D:\Reports\PurSupplierWiseRpt.rpt. An empty value, or no row, falls back to
                    // the fixed default folder.
                    reportpath = dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString() == "" || dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString() == null ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }


                // Reuses the da and ds fields. Later lookups replace them, so earlier results are
                // not kept.
                string sql1 = "select Active from APOS_ARAttributes where  Attributes='Purchase Supplier Wise' and Firm=@Firm";
                da = new SqlDataAdapter(sql1, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    active = ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                {
                    active = "False";
                }

                // Only the exact text "True" turns on the firm's report header. Any other value,
                // or no matching row, leaves rphead empty.
                if (active == "True")
                {
                    string sqh = "select Report_Header from APOS_AllHeader where Firm=@Firm";
                    da = new SqlDataAdapter(sqh, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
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

                // FDate and TDate are placed in the title as given, so the text shown is whatever
                // the caller passed, not the parsed dates.
                header = "SUPPLIER WISE PURCHASE FROM " + FDate + " TO " + TDate + "";
                // There are four branches: with or without a location, each with or without a
                // supplier range. All four share the same columns, joins and report file and
                // differ only in the WHERE clause.
                if (string.IsNullOrEmpty(location))
                {

                    // Both supplier bounds are needed for the range filter. If either one is
                    // empty, all suppliers are listed.
                    if (string.IsNullOrEmpty(SFCode) || string.IsNullOrEmpty(STCode))
                    {
                        // Rows are paired with their APOS_PENonTotal total on Reference_No,
                        // Session and Firm, and that total is returned as Expr1. Style 103 in
                        // Convert reads the date strings as dd/mm/yyyy, and BETWEEN includes both
                        // end dates.
                        string sql6 = "SELECT APOS_PurchaseNonEntry.Reference_No, APOS_PurchaseNonEntry.Date, APOS_PurchaseNonEntry.Item_Code, APOS_PurchaseNonEntry.Item_Description, APOS_PurchaseNonEntry.UOM, APOS_PurchaseNonEntry.Rate, APOS_PurchaseNonEntry.Quantity, APOS_PurchaseNonEntry.Amount, APOS_PurchaseNonEntry.Supplier_Code,APOS_PurchaseNonEntry.Supplier_Name, APOS_PurchaseNonEntry.Pur_EntryNo,APOS_PENonTotal.Amount AS Expr1 FROM  APOS_PurchaseNonEntry INNER JOIN APOS_PENonTotal on APOS_PurchaseNonEntry.Reference_No=APOS_PENonTotal.Reference_No and APOS_PurchaseNonEntry.Session=APOS_PENonTotal.Session and APOS_PurchaseNonEntry.Firm=APOS_PENonTotal.Firm where  APOS_PurchaseNonEntry.Date between Convert(DateTime,@FDate,103) and Convert(DateTime,@TDate,103)";
                        da = new SqlDataAdapter(sql6, con);
                        // The ?? "" keeps the parameter defined when the field is null. SFCode,
                        // STCode and location need no such guard, since the branch checks already
                        // make them non-empty wherever they are used.
                        da.SelectCommand.Parameters.AddWithValue("@FDate", FDate ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@TDate", TDate ?? "");
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();

                        // The report file must declare the FIRM, RPHEAD, HEADER and SNO parameters
                        // set below, and fields matching the query's columns, or loading or
                        // binding throws an error that the catch shows.
                        cryrpt.Load(reportpath + "PurSupplierWiseRpt.rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("RPHEAD", rphead);
                        cryrpt.SetParameterValue("HEADER", header);
                        cryrpt.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                    else
                    {
                        // The supplier range is inclusive at both ends. For example, SFCode S001
                        // and STCode S010 include both S001 and S010.
                        string sql7 = "SELECT APOS_PurchaseNonEntry.Reference_No, APOS_PurchaseNonEntry.Date, APOS_PurchaseNonEntry.Item_Code, APOS_PurchaseNonEntry.Item_Description, APOS_PurchaseNonEntry.UOM, APOS_PurchaseNonEntry.Rate, APOS_PurchaseNonEntry.Quantity, APOS_PurchaseNonEntry.Amount, APOS_PurchaseNonEntry.Supplier_Code,APOS_PurchaseNonEntry.Supplier_Name, APOS_PurchaseNonEntry.Pur_EntryNo,APOS_PENonTotal.Amount AS Expr1 FROM  APOS_PurchaseNonEntry INNER JOIN APOS_PENonTotal on APOS_PurchaseNonEntry.Reference_No=APOS_PENonTotal.Reference_No and APOS_PurchaseNonEntry.Session=APOS_PENonTotal.Session and APOS_PurchaseNonEntry.Firm=APOS_PENonTotal.Firm where APOS_PurchaseNonEntry.Supplier_Code between @SFCode and @STCode and APOS_PurchaseNonEntry.Date between Convert(DateTime,@FDate,103) and Convert(DateTime,@TDate,103)";
                        da = new SqlDataAdapter(sql7, con);
                        da.SelectCommand.Parameters.AddWithValue("@SFCode", SFCode);
                        da.SelectCommand.Parameters.AddWithValue("@STCode", STCode);
                        da.SelectCommand.Parameters.AddWithValue("@FDate", FDate ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@TDate", TDate ?? "");
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();

                        cryrpt.Load(reportpath + "PurSupplierWiseRpt.rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("RPHEAD", rphead);
                        cryrpt.SetParameterValue("HEADER", header);
                        cryrpt.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(SFCode) || string.IsNullOrEmpty(STCode))
                    {
                        // Only the location filter is added here; no supplier range is applied.
                        string sql8 = "SELECT APOS_PurchaseNonEntry.Reference_No, APOS_PurchaseNonEntry.Date, APOS_PurchaseNonEntry.Item_Code, APOS_PurchaseNonEntry.Item_Description, APOS_PurchaseNonEntry.UOM, APOS_PurchaseNonEntry.Rate, APOS_PurchaseNonEntry.Quantity, APOS_PurchaseNonEntry.Amount, APOS_PurchaseNonEntry.Supplier_Code,APOS_PurchaseNonEntry.Supplier_Name, APOS_PurchaseNonEntry.Pur_EntryNo,APOS_PENonTotal.Amount AS Expr1 FROM  APOS_PurchaseNonEntry INNER JOIN APOS_PENonTotal on APOS_PurchaseNonEntry.Reference_No=APOS_PENonTotal.Reference_No and APOS_PurchaseNonEntry.Session=APOS_PENonTotal.Session and APOS_PurchaseNonEntry.Firm=APOS_PENonTotal.Firm where APOS_PurchaseNonEntry.Location= @Location and APOS_PurchaseNonEntry.Date between Convert(DateTime,@FDate,103) and Convert(DateTime,@TDate,103)";
                        da = new SqlDataAdapter(sql8, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@FDate", FDate ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@TDate", TDate ?? "");
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();

                        cryrpt.Load(reportpath + "PurSupplierWiseRpt.rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("RPHEAD", rphead);
                        cryrpt.SetParameterValue("HEADER", header);
                        cryrpt.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                    else
                    {
                        // Applies all three filters together: supplier range, date range and
                        // location.
                        string sql9 = "SELECT APOS_PurchaseNonEntry.Reference_No, APOS_PurchaseNonEntry.Date, APOS_PurchaseNonEntry.Item_Code, APOS_PurchaseNonEntry.Item_Description, APOS_PurchaseNonEntry.UOM, APOS_PurchaseNonEntry.Rate, APOS_PurchaseNonEntry.Quantity, APOS_PurchaseNonEntry.Amount, APOS_PurchaseNonEntry.Supplier_Code,APOS_PurchaseNonEntry.Supplier_Name, APOS_PurchaseNonEntry.Pur_EntryNo,APOS_PENonTotal.Amount AS Expr1 FROM  APOS_PurchaseNonEntry INNER JOIN APOS_PENonTotal on APOS_PurchaseNonEntry.Reference_No=APOS_PENonTotal.Reference_No and APOS_PurchaseNonEntry.Session=APOS_PENonTotal.Session and APOS_PurchaseNonEntry.Firm=APOS_PENonTotal.Firm where APOS_PurchaseNonEntry.Supplier_Code between @SFCode and @STCode and APOS_PurchaseNonEntry.Date between Convert(DateTime,@FDate,103) and Convert(DateTime,@TDate,103) and APOS_PurchaseNonEntry.Location=@Location";
                        da = new SqlDataAdapter(sql9, con);
                        da.SelectCommand.Parameters.AddWithValue("@SFCode", SFCode);
                        da.SelectCommand.Parameters.AddWithValue("@STCode", STCode);
                        da.SelectCommand.Parameters.AddWithValue("@FDate", FDate ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@TDate", TDate ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();

                        cryrpt.Load(reportpath + "PurSupplierWiseRpt.rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("RPHEAD", rphead);
                        cryrpt.SetParameterValue("HEADER", header);
                        cryrpt.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Runs on success and on failure alike. Fill opens and closes the connection
                // itself, so this only makes sure con ends up closed.
                con.Close();
            }
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so the form sees Escape even while the viewer
        /// has focus.
        /// </summary>
        private void PurSupplierWiseFormE_KeyDown(object sender, KeyEventArgs e)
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
        /// Disposes the designer container only. The ReportDocument objects created in Load are not
        /// tracked in components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The viewer fills the form, and its refresh and close buttons are hidden, so reloading
        /// the data means reopening the form. The form opens maximized, and the Load and KeyDown
        /// handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PurSupplierWiseFormE));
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
            this.crystalReportViewer1.ShowRefreshButton = false;
            this.crystalReportViewer1.Size = new System.Drawing.Size(331, 282);
            this.crystalReportViewer1.TabIndex = 0;
            this.crystalReportViewer1.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            // 
            // PurSupplierWiseFormE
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
            this.Name = "PurSupplierWiseFormE";
            this.Text = "PURCHASE SUPPLIER WISE REPORT(E)";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.PurSupplierWiseFormE_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PurSupplierWiseFormE_KeyDown);
            this.ResumeLayout(false);

        }
    }
}
