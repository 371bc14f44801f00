/*
 * Shows a bill-of-materials report in a Crystal Reports viewer. A caller first hands over filter
 * values through BOMDATA, and the form's Load handler then reads those fields. Load reads a print
 * text and a report folder through the connection built in the constructor. It then fills a
 * DataTable from APOS_BOM through a second connection built from the firm and session, and binds
 * that table to one of two report files. Escape closes the form after the user confirms.
 */
using System;
using System.Windows.Forms;
using System.Data;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;

namespace POS.Report
{
    public partial class BOMForm : Form
    {
        /// <summary>
        /// Connection built from dmac in the constructor; Load uses it only for the PCS_INFO and
        /// APOS_ReportPath lookups.
        /// </summary>
        private SqlConnection mcon;
        private SqlDataAdapter da;
        private DataTable dt;
        private DataSet ds;
        private DataSet dsRPTPATH;
        /// <summary>
        /// Folder that holds the .rpt files; Load appends the file name straight onto it, so a
        /// stored value must end with a path separator.
        /// </summary>
        public string reportpath = "";
        /// <summary>
        /// Replaced in Load by a connection built from dlac for the chosen firm and session, which
        /// runs the APOS_BOM queries.
        /// </summary>
        SqlConnection con = new SqlConnection();
        public string formtype;
        public string fromcode;
        public string tocode;
        public string pcode;
        public string location;
        /// <summary>
        /// Print text from PCS_INFO, passed to the report as its SNO parameter.
        /// </summary>
        public string sno;
        public string firm;
        public string session;
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// mcon is created before InitializeComponent, so the lookup connection exists before any
        /// designer-wired event can fire.
        /// </summary>
        public BOMForm()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString.ToString());
            InitializeComponent();
        }
        /// <summary>
        /// Copies the control texts at call time rather than keeping the controls, so later edits
        /// on the calling form do not reach the report. It must run before the form is shown,
        /// because Load reads these fields.
        /// </summary>
        public void BOMDATA(string frmtype, TextBox fcode, TextBox tcode, ComboBox poscode, string loc, string ssn, string fm)
        {
            this.formtype = frmtype;
            this.fromcode = fcode.Text;
            this.tocode = tcode.Text;
            this.pcode = poscode.Text;
            this.location = loc;
            this.firm = fm;
            this.session = ssn;
        }
        private void BOMForm_Load(object sender, EventArgs e)
        {
            try
            {


                // Firm and session pick the database for the BOM queries, while the earlier
                // lookups go through mcon.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString.ToString());
                string infoQuery = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                // SqlDataAdapter.Fill opens a closed connection itself and closes it again
                // afterwards, so no explicit Open is needed here.
                da = new SqlDataAdapter(infoQuery, mcon);
                ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    // Only the first admin row is read. An empty CPrintText yields an empty
                    // string, so the report still gets a value for SNO.
                    sno = string.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    // Used only when PCS_INFO has no admin row at all.
                    sno = "Developed by Nimbus Soft-5550100000";
                }

                //CHECK DEFAULT REPORT PATH
                string pathQuery = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(pathQuery, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // Both an empty stored path and a missing row fall back to the same fixed
                    // default folder.
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath= @"C:\NORVENO\";
                }
                // The comparison is exact and case-sensitive. Any other form type, including a
                // differently cased one, takes the uses branch below.
                if (formtype.Equals("Items BOM"))
                {
                    // If either bound is blank, the range filter is dropped and every BOM row for
                    // the POS code, location and firm is shown.
                    if (string.IsNullOrEmpty(fromcode) || string.IsNullOrEmpty(tocode))
                    {
                        // All four query branches select the same columns, so both report files
                        // bind to one table shape.
                        string query1 = "SELECT APOS_BOM.ItemCode, APOS_BOM.Item, APOS_BOM.IPQty, APOS_BOM.IPUOM, APOS_BOM.MItemCode, APOS_BOM.MItem, APOS_BOM.MQty, APOS_BOM.MUOM, APOS_BOM.BOMType, APOS_BOM.POS_Code, APOS_BOM.Location, APOS_BOM.Firm FROM APOS_BOM where APOS_BOM.POS_Code=@POS_Code and APOS_BOM.Location=@Location and APOS_BOM.Firm=@Firm";
                        da = new SqlDataAdapter(query1, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        //With Reportviewer
                        ReportDocument rpt = new ReportDocument();
                        rpt.Load(reportpath+"ItemBOMReport.rpt");
                        rpt.SetDataSource(dt);
                        crystalReportViewer1.ReportSource = rpt;
                        // Parameters are set after ReportSource is assigned. Both FIRM and SNO
                        // must exist as parameters in the .rpt file.
                        rpt.SetParameterValue("FIRM", firm);
                        rpt.SetParameterValue("SNO", sno);
                    }
                    else
                    {
                        // BETWEEN is inclusive, so a range from A100 to A200 includes rows with
                        // those exact item codes. The codes compare as strings.
                        string query1 = "SELECT APOS_BOM.ItemCode, APOS_BOM.Item, APOS_BOM.IPQty, APOS_BOM.IPUOM, APOS_BOM.MItemCode, APOS_BOM.MItem, APOS_BOM.MQty, APOS_BOM.MUOM, APOS_BOM.BOMType, APOS_BOM.POS_Code, APOS_BOM.Location, APOS_BOM.Firm FROM APOS_BOM where APOS_BOM.ItemCode between @FITEMCODE and @TITEMCODE and APOS_BOM.POS_Code=@POS_Code and APOS_BOM.Location=@Location and APOS_BOM.Firm=@Firm";
                        da = new SqlDataAdapter(query1, con);
                        da.SelectCommand.Parameters.AddWithValue("@FITEMCODE", fromcode);
                        da.SelectCommand.Parameters.AddWithValue("@TITEMCODE", tocode);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        //With Reportviewer
                        ReportDocument rpt = new ReportDocument();
                        rpt.Load(reportpath+"ItemBOMReport.rpt");
                        rpt.SetDataSource(dt);
                        crystalReportViewer1.ReportSource = rpt;
                        rpt.SetParameterValue("FIRM", firm);
                        rpt.SetParameterValue("SNO", sno);
                    }
                   
                }
                else
                {
                    // The uses report applies the same blank-bound rule as the BOM report.
                    if (string.IsNullOrEmpty(fromcode) || string.IsNullOrEmpty(tocode))
                    {
                        string query1 = "SELECT APOS_BOM.ItemCode, APOS_BOM.Item, APOS_BOM.IPQty, APOS_BOM.IPUOM, APOS_BOM.MItemCode, APOS_BOM.MItem, APOS_BOM.MQty, APOS_BOM.MUOM, APOS_BOM.BOMType, APOS_BOM.POS_Code, APOS_BOM.Location, APOS_BOM.Firm FROM APOS_BOM where APOS_BOM.POS_Code=@POS_Code and APOS_BOM.Location=@Location and APOS_BOM.Firm=@Firm";
                        da = new SqlDataAdapter(query1, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        //With Reportviewer
                        ReportDocument rpt = new ReportDocument();
                        rpt.Load(reportpath+"ItemUsesBOMReport.rpt");
                        rpt.SetDataSource(dt);
                        crystalReportViewer1.ReportSource = rpt;
                        rpt.SetParameterValue("FIRM", firm);
                        rpt.SetParameterValue("SNO", sno);
                    }
                    else
                    {
                        // This branch filters on MItemCode instead of ItemCode, so the range
                        // selects rows by the second item code rather than the first.
                        string query1 = "SELECT APOS_BOM.ItemCode, APOS_BOM.Item, APOS_BOM.IPQty, APOS_BOM.IPUOM, APOS_BOM.MItemCode, APOS_BOM.MItem, APOS_BOM.MQty, APOS_BOM.MUOM, APOS_BOM.BOMType, APOS_BOM.POS_Code, APOS_BOM.Location, APOS_BOM.Firm FROM APOS_BOM where APOS_BOM.MItemCode between @FITEMCODE and @TITEMCODE and APOS_BOM.POS_Code=@POS_Code and APOS_BOM.Location=@Location and APOS_BOM.Firm=@Firm";
                        da = new SqlDataAdapter(query1, con);
                        da.SelectCommand.Parameters.AddWithValue("@FITEMCODE", fromcode);
                        da.SelectCommand.Parameters.AddWithValue("@TITEMCODE", tocode);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        //With Reportviewer
                        ReportDocument rpt = new ReportDocument();
                        rpt.Load(reportpath+"ItemUsesBOMReport.rpt");
                        rpt.SetDataSource(dt);
                        crystalReportViewer1.ReportSource = rpt;
                        rpt.SetParameterValue("FIRM", firm);
                        rpt.SetParameterValue("SNO", sno);
                    }
                }
            }
            catch (SqlException SQEX)
            {
                MessageBox.Show(SQEX.Message);
            }
            catch (Exception EX)
            {
                MessageBox.Show(EX.Message);
            }
            finally
            {
                con.Close();
            }
        }
        private void BOMForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set in the designer, so Escape reaches this handler even while the
            // viewer has focus.
            if (e.KeyCode == Keys.Escape)
            {
                // Only OK closes the form; Cancel or dismissing the box leaves the report open.
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    this.Close();
                }
            }
        }
    }
}
