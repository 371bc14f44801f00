/*
 * Builds and shows a sale-person-wise order/estimate report in a Crystal Reports viewer on a
 * maximized dialog form. The caller passes filter values through DATA, which only stores them; the
 * Load handler then reads the report folder through one connection and, through a firm/session
 * connection, an optional report header and the order rows. It then binds those rows and four
 * parameters to a single .rpt file. The order type (All or one type) and whether both sale-person
 * bounds are filled pick one of four query variants. All four differ only in their WHERE filters.
 */
using CrystalDecisions.CrystalReports.Engine;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace POS.Report
{
    public class SALEPERSONORDERESTIMATEFORM : Form
    {
        /// <summary>
        /// Starts as an empty connection so the finally block in Load always has an object to
        /// close. Load replaces it with one built from dlac's connection string.
        /// </summary>
        private SqlConnection con = new SqlConnection();
        /// <summary>
        /// Built in the constructor from dmac's connection string and used only to read the report
        /// folder, not the firm/session data.
        /// </summary>
        private SqlConnection mcon;
        /// <summary>
        /// Reused for every query in Load; each step assigns a fresh adapter, so nothing carries
        /// over between queries.
        /// </summary>
        private SqlDataAdapter da;
        private DataTable dt;
        private DataSet ds;
        private DataSet dsRPTPATH;
        /// <summary>
        /// Folder prefix joined directly to the .rpt file name, so a stored value must end with a
        /// path separator.
        /// </summary>
        private string reportpath = "";
        private DataMAccess dmac = new DataMAccess();
        private DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// The fields from poscode through firm are filled by DATA and read by the Load handler, so
        /// DATA must be called before the form is shown.
        /// </summary>
        private string poscode;
        private string fsaleperson;
        private string tsaleperson;
        private string rpheader;
        private string header;
        private string sno;
        private string fromdate;
        private string todate;
        private string oetype;
        /// <summary>
        /// Holds the Active column's text, compared against "True", or "False" when no attribute
        /// row exists.
        /// </summary>
        private string Active;
        private string session;
        private string firm;
        private IContainer components;
        private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1;

        /// <summary>
        /// dmac must create its connection before mcon copies its connection string.
        /// InitializeComponent then builds the viewer and wires the Load and KeyDown handlers.
        /// </summary>
        public SALEPERSONORDERESTIMATEFORM()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        /// <summary>
        /// Copies the Text of each combo box at call time as plain strings, so later edits to the
        /// combos do not reach the report. The date strings go unchanged into both the header text
        /// and the query parameters.
        /// </summary>
        public void DATA(ComboBox pos, ComboBox cmbfsp, ComboBox cmbtsp, string fdt, string tdt, ComboBox type, string fsno, string ssn, string fm)
        {
            poscode = pos.Text;
            fsaleperson = cmbfsp.Text;
            tsaleperson = cmbtsp.Text;
            fromdate = fdt;
            todate = tdt;
            oetype = type.Text;
            sno = fsno;
            session = ssn;
            firm = fm;
        }

        private void SALEPERSONORDERESTIMATEFORM_Load(object sender, EventArgs e)
        {
            try
            {
                // Creates the connection for the chosen firm and session; con copies its
                // connection string, so later queries use that database.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                // Only the first row's ReportPath is used. An empty value or no row at all falls
                // back to the hard-coded folder.
                string cmdText = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(cmdText, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? "C:\\NORVENO\\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = "C:\\NORVENO\\";
                }
                // Looks up whether the 'Order/Estimate Report' attribute is switched on for this
                // POS and firm. A bit column's ToString gives "True" or "False", which the check
                // below relies on.
                string cmdText2 = "select Active from APOS_ARAttributes where Attributes='Order/Estimate Report' and POS_Code=@POSCode and Firm=@Firm";
                da = new SqlDataAdapter(cmdText2, con);
                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    Active = ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                {
                    Active = "False";
                }
                // The stored report header is fetched only when the attribute is active.
                // Otherwise, or when no header row exists, RPHeader is passed as an empty string.
                if (Active == "True")
                {
                    string cmdText3 = "select Report_Header from APOS_ALLHeader where POS_Code=@POSCode and Firm=@Firm";
                    da = new SqlDataAdapter(cmdText3, con);
                    da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        rpheader = ds.Tables[0].Rows[0]["Report_Header"].ToString();
                    }
                    else
                    {
                        rpheader = "";
                    }
                }
                else
                {
                    rpheader = "";
                }
                // Uses fromdate and todate exactly as passed, so whatever format the caller used
                // appears in the report title.
                header = "SALE PERSON WISE ORDER/ESTIMATE FROM " + fromdate + " TO " + todate;
                // "All" drops the Order_Type filter. Any other text is matched exactly against
                // APOS_OrderPrint.Order_Type in the later branches.
                if (oetype.Equals("All"))
                {
                    // If either sale-person bound is empty, the range filter is dropped entirely
                    // and every sale person is included. It is not treated as an open-ended range.
                    if (string.IsNullOrEmpty(fsaleperson) || string.IsNullOrEmpty(tsaleperson))
                    {
                        // Inner joins keep only orders whose booking lines, employee and customer
                        // all exist. The ORDER BY blanks the prefix, finds the first digit and
                        // sorts by the text before it, then by the rest as an integer. Example:
                        // prefix "A1", order "A17" becomes "  7", the digit is at position 3, so
                        // the sort keys are "A1" and 7, and A17 comes before A110.
                        string cmdText4 = "select APOS_OrderBooking.Item_Code,APOS_OrderBooking.Item_Description,APOS_OrderBooking.Quantity,APOS_OrderBooking.Item_Rate,APOS_OrderBooking.MRP,APOS_OrderBooking.Pur_Cost,APOS_OrderBooking.NetAmount,APOS_OrderPrint.Date,APOS_OrderPrint.Amount,APOS_OrderPrint.Order_No,APOS_OrderPrint.Cust_Code,APOS_OrderPrint.OSale_Person,AUTO_Employee.Employee_Id,AUTO_Employee.Employee_Name,AUTO_Employee.Mobile_No as EmpMobileNo,APOS_Customer.Cust_Name as CName from APOS_OrderPrint INNER JOIN APOS_OrderBooking On APOS_OrderPrint.Order_No=APOS_OrderBooking.Order_No and APOS_OrderPrint.POS_Code=APOS_OrderBooking.POS_Code and APOS_OrderPrint.Session=APOS_OrderBooking.Session and APOS_OrderPrint.Firm=APOS_OrderBooking.Firm INNER JOIN AUTO_Employee ON APOS_OrderPrint.OSale_Person=AUTO_Employee.Employee_Id INNER JOIN APOS_Customer on APOS_OrderPrint.Cust_Code=APOS_Customer.Cust_Code where APOS_OrderPrint.POS_Code=@POSCode and APOS_OrderPrint.Date between @FROMDATE and @TODATE and APOS_OrderPrint.Order_Status<>@OStatus and APOS_OrderPrint.Session=@Session and APOS_OrderPrint.Firm=@Firm order by " +
                        "  LEFT(APOS_OrderPrint.Order_No,PATINDEX('%[0-9]%',REPLACE(APOS_OrderPrint.Order_No,APOS_OrderPrint.Prefix,SPACE(Len(APOS_OrderPrint.Prefix))))-1), CONVERT(INT,SUBSTRING(APOS_OrderPrint.Order_No,PATINDEX('%[0-9]%',REPLACE(APOS_OrderPrint.Order_No,APOS_OrderPrint.Prefix,SPACE(Len(APOS_OrderPrint.Prefix)))),LEN(APOS_OrderPrint.Order_No)))";
                        da = new SqlDataAdapter(cmdText4, con);
                        da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FROMDATE", fromdate);
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", todate);
                        // Orders whose Order_Status equals "C" are excluded in every variant.
                        da.SelectCommand.Parameters.AddWithValue("@OStatus", "C");
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        // Each variant loads the same .rpt file. The names Header, RPHeader, FIRM
                        // and SNO must match parameters defined in that report.
                        ReportDocument reportDocument = new ReportDocument();
                        reportDocument.Load(reportpath + "SALEPERSONWISEORDERESTIMATEREPORT.rpt");
                        reportDocument.SetDataSource(dt);
                        reportDocument.SetParameterValue("Header", header);
                        reportDocument.SetParameterValue("RPHeader", rpheader);
                        reportDocument.SetParameterValue("FIRM", firm);
                        reportDocument.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = reportDocument;
                        // Returning here still runs the finally block, which closes con.
                        return;
                    }
                    // BETWEEN is inclusive at both ends and compares OSale_Person as the column's
                    // type, so the "from" person must not sort after the "to" person or no rows
                    // match.
                    string cmdText5 = "select APOS_OrderBooking.Item_Code,APOS_OrderBooking.Item_Description,APOS_OrderBooking.Quantity,APOS_OrderBooking.Item_Rate,APOS_OrderBooking.MRP,APOS_OrderBooking.Pur_Cost,APOS_OrderBooking.NetAmount,APOS_OrderPrint.Date,APOS_OrderPrint.Amount,APOS_OrderPrint.Order_No,APOS_OrderPrint.Cust_Code,APOS_OrderPrint.OSale_Person,AUTO_Employee.Employee_Id,AUTO_Employee.Employee_Name,AUTO_Employee.Mobile_No as EmpMobileNo,APOS_Customer.Cust_Name as CName from APOS_OrderPrint INNER JOIN APOS_OrderBooking On APOS_OrderPrint.Order_No=APOS_OrderBooking.Order_No and APOS_OrderPrint.POS_Code=APOS_OrderBooking.POS_Code and APOS_OrderPrint.Session=APOS_OrderBooking.Session and APOS_OrderPrint.Firm=APOS_OrderBooking.Firm INNER JOIN AUTO_Employee ON APOS_OrderPrint.OSale_Person=AUTO_Employee.Employee_Id INNER JOIN APOS_Customer on APOS_OrderPrint.Cust_Code=APOS_Customer.Cust_Code where APOS_OrderPrint.POS_Code=@POSCode and APOS_OrderPrint.OSale_Person between @FROMSP and @TOSP and APOS_OrderPrint.Date between @FROMDATE and @TODATE and APOS_OrderPrint.Order_Status<>@OStatus and APOS_OrderPrint.Session=@Session and APOS_OrderPrint.Firm=@Firm order by  LEFT(APOS_OrderPrint.Order_No,PATINDEX('%[0-9]%',REPLACE(APOS_OrderPrint.Order_No,APOS_OrderPrint.Prefix,SPACE(Len(APOS_OrderPrint.Prefix))))-1), CONVERT(INT,SUBSTRING(APOS_OrderPrint.Order_No,PATINDEX('%[0-9]%',REPLACE(APOS_OrderPrint.Order_No,APOS_OrderPrint.Prefix,SPACE(Len(APOS_OrderPrint.Prefix)))),LEN(APOS_OrderPrint.Order_No)))";
                    da = new SqlDataAdapter(cmdText5, con);
                    da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                    da.SelectCommand.Parameters.AddWithValue("@FROMSP", fsaleperson);
                    da.SelectCommand.Parameters.AddWithValue("@TOSP", tsaleperson);
                    da.SelectCommand.Parameters.AddWithValue("@FROMDATE", fromdate);
                    da.SelectCommand.Parameters.AddWithValue("@TODATE", todate);
                    da.SelectCommand.Parameters.AddWithValue("@OStatus", "C");
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    ReportDocument reportDocument2 = new ReportDocument();
                    reportDocument2.Load(reportpath + "SALEPERSONWISEORDERESTIMATEREPORT.rpt");
                    reportDocument2.SetDataSource(dt);
                    reportDocument2.SetParameterValue("Header", header);
                    reportDocument2.SetParameterValue("RPHeader", rpheader);
                    reportDocument2.SetParameterValue("FIRM", firm);
                    reportDocument2.SetParameterValue("SNO", sno);
                    crystalReportViewer1.ReportSource = reportDocument2;
                    return;
                }
                // From here oetype is a specific type, and the query adds the Order_Type filter.
                // As above, one empty bound drops the sale-person range.
                if (string.IsNullOrEmpty(fsaleperson) || string.IsNullOrEmpty(tsaleperson))
                {
                    string cmdText6 = "select APOS_OrderBooking.Item_Code,APOS_OrderBooking.Item_Description,APOS_OrderBooking.Quantity,APOS_OrderBooking.Item_Rate,APOS_OrderBooking.MRP,APOS_OrderBooking.Pur_Cost,APOS_OrderBooking.NetAmount,APOS_OrderPrint.Date,APOS_OrderPrint.Amount,APOS_OrderPrint.Order_No,APOS_OrderPrint.Cust_Code,APOS_OrderPrint.OSale_Person,AUTO_Employee.Employee_Id,AUTO_Employee.Employee_Name,AUTO_Employee.Mobile_No as EmpMobileNo,APOS_Customer.Cust_Name as CName from APOS_OrderPrint INNER JOIN APOS_OrderBooking On APOS_OrderPrint.Order_No=APOS_OrderBooking.Order_No and APOS_OrderPrint.POS_Code=APOS_OrderBooking.POS_Code and APOS_OrderPrint.Session=APOS_OrderBooking.Session and APOS_OrderPrint.Firm=APOS_OrderBooking.Firm INNER JOIN AUTO_Employee ON APOS_OrderPrint.OSale_Person=AUTO_Employee.Employee_Id INNER JOIN APOS_Customer on APOS_OrderPrint.Cust_Code=APOS_Customer.Cust_Code where APOS_OrderPrint.POS_Code=@POSCode and APOS_OrderPrint.Date between @FROMDATE and @TODATE and APOS_OrderPrint.Order_Type=@OEType and APOS_OrderPrint.Order_Status<>@OStatus and APOS_OrderPrint.Session=@Session and APOS_OrderPrint.Firm=@Firm order by  LEFT(APOS_OrderPrint.Order_No,PATINDEX('%[0-9]%',REPLACE(APOS_OrderPrint.Order_No,APOS_OrderPrint.Prefix,SPACE(Len(APOS_OrderPrint.Prefix))))-1), CONVERT(INT,SUBSTRING(APOS_OrderPrint.Order_No,PATINDEX('%[0-9]%',REPLACE(APOS_OrderPrint.Order_No,APOS_OrderPrint.Prefix,SPACE(Len(APOS_OrderPrint.Prefix)))),LEN(APOS_OrderPrint.Order_No)))";
                    da = new SqlDataAdapter(cmdText6, con);
                    da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                    da.SelectCommand.Parameters.AddWithValue("@FROMDATE", fromdate);
                    da.SelectCommand.Parameters.AddWithValue("@TODATE", todate);
                    da.SelectCommand.Parameters.AddWithValue("@OEType", oetype);
                    da.SelectCommand.Parameters.AddWithValue("@OStatus", "C");
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    ReportDocument reportDocument3 = new ReportDocument();
                    reportDocument3.Load(reportpath + "SALEPERSONWISEORDERESTIMATEREPORT.rpt");
                    reportDocument3.SetDataSource(dt);
                    reportDocument3.SetParameterValue("Header", header);
                    reportDocument3.SetParameterValue("RPHeader", rpheader);
                    reportDocument3.SetParameterValue("FIRM", firm);
                    reportDocument3.SetParameterValue("SNO", sno);
                    crystalReportViewer1.ReportSource = reportDocument3;
                    return;
                }
                // Both filters apply: a specific order type and an inclusive sale-person range.
                string cmdText7 = "select APOS_OrderBooking.Item_Code,APOS_OrderBooking.Item_Description,APOS_OrderBooking.Quantity,APOS_OrderBooking.Item_Rate,APOS_OrderBooking.MRP,APOS_OrderBooking.Pur_Cost,APOS_OrderBooking.NetAmount,APOS_OrderPrint.Date,APOS_OrderPrint.Amount,APOS_OrderPrint.Order_No,APOS_OrderPrint.Cust_Code,APOS_OrderPrint.OSale_Person,AUTO_Employee.Employee_Id,AUTO_Employee.Employee_Name,AUTO_Employee.Mobile_No as EmpMobileNo,APOS_Customer.Cust_Name as CName from APOS_OrderPrint INNER JOIN APOS_OrderBooking On APOS_OrderPrint.Order_No=APOS_OrderBooking.Order_No and APOS_OrderPrint.POS_Code=APOS_OrderBooking.POS_Code and APOS_OrderPrint.Session=APOS_OrderBooking.Session and APOS_OrderPrint.Firm=APOS_OrderBooking.Firm INNER JOIN AUTO_Employee ON APOS_OrderPrint.OSale_Person=AUTO_Employee.Employee_Id INNER JOIN APOS_Customer on APOS_OrderPrint.Cust_Code=APOS_Customer.Cust_Code where APOS_OrderPrint.POS_Code=@POSCode and APOS_OrderPrint.OSale_Person between @FROMSP and @TOSP and APOS_OrderPrint.Date between @FROMDATE and @TODATE and APOS_OrderPrint.Order_Type=@OEType and APOS_OrderPrint.Order_Status<>@OStatus and APOS_OrderPrint.Session=@Session and APOS_OrderPrint.Firm=@Firm order by  LEFT(APOS_OrderPrint.Order_No,PATINDEX('%[0-9]%',REPLACE(APOS_OrderPrint.Order_No,APOS_OrderPrint.Prefix,SPACE(Len(APOS_OrderPrint.Prefix))))-1), CONVERT(INT,SUBSTRING(APOS_OrderPrint.Order_No,PATINDEX('%[0-9]%',REPLACE(APOS_OrderPrint.Order_No,APOS_OrderPrint.Prefix,SPACE(Len(APOS_OrderPrint.Prefix)))),LEN(APOS_OrderPrint.Order_No)))";
                da = new SqlDataAdapter(cmdText7, con);
                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                da.SelectCommand.Parameters.AddWithValue("@FROMSP", fsaleperson);
                da.SelectCommand.Parameters.AddWithValue("@TOSP", tsaleperson);
                da.SelectCommand.Parameters.AddWithValue("@FROMDATE", fromdate);
                da.SelectCommand.Parameters.AddWithValue("@TODATE", todate);
                da.SelectCommand.Parameters.AddWithValue("@OEType", oetype);
                da.SelectCommand.Parameters.AddWithValue("@OStatus", "C");
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dt = new DataTable();
                // Fill opens and closes con itself when it starts closed. Result rows are
                // item-level booking lines, so an order with several items yields several rows.
                da.Fill(dt);
                ReportDocument reportDocument4 = new ReportDocument();
                reportDocument4.Load(reportpath + "SALEPERSONWISEORDERESTIMATEREPORT.rpt");
                reportDocument4.SetDataSource(dt);
                reportDocument4.SetParameterValue("Header", header);
                reportDocument4.SetParameterValue("RPHeader", rpheader);
                reportDocument4.SetParameterValue("FIRM", firm);
                reportDocument4.SetParameterValue("SNO", sno);
                // The fourth variant is the last statement in the try, so no return is needed
                // before the finally runs.
                crystalReportViewer1.ReportSource = reportDocument4;
            }
            catch (SqlException ex)
            {
                // Database errors are shown as a message. The form stays open with whatever the
                // viewer already holds, which is nothing if the failure came before binding.
                MessageBox.Show(ex.Message.ToString());
            }
            catch (Exception ex2)
            {
                // Any other failure, such as a missing .rpt file at reportpath, is reported the
                // same way instead of closing the form.
                MessageBox.Show(ex2.Message.ToString());
            }
            finally
            {
                // Runs on every path out of Load, including the early returns and caught
                // exceptions.
                con.Close();
            }
        }

        private void SALEPERSONORDERESTIMATEFORM_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape reaches this handler even when the viewer has focus, because KeyPreview is
            // set in InitializeComponent. The form closes only if the user confirms with OK.
            if (e.KeyCode == Keys.Escape && MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                Close();
            }
        }

        /// <summary>
        /// Disposes the designer container only when it exists, and passes the viewer to
        /// ShownReport.Close only on an explicit dispose, before the base form is torn down.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                ShownReport.Close(crystalReportViewer1);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a viewer that fills the form, with close, refresh and tool panel hidden. Refresh
        /// is hidden because the data is bound once in Load. KeyPreview is enabled so Escape works
        /// anywhere, the form opens maximized, and the Load and KeyDown handlers are wired here, so
        /// no other code has to subscribe them.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SALEPERSONORDERESTIMATEFORM));
            crystalReportViewer1 = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            SuspendLayout();
            crystalReportViewer1.ActiveViewIndex = -1;
            crystalReportViewer1.BorderStyle = BorderStyle.FixedSingle;
            crystalReportViewer1.Cursor = Cursors.Default;
            crystalReportViewer1.Dock = DockStyle.Fill;
            crystalReportViewer1.Location = new Point(0, 0);
            crystalReportViewer1.Name = "crystalReportViewer1";
            crystalReportViewer1.ShowCloseButton = false;
            crystalReportViewer1.ShowLogo = false;
            crystalReportViewer1.ShowRefreshButton = false;
            crystalReportViewer1.Size = new Size(448, 321);
            crystalReportViewer1.TabIndex = 0;
            crystalReportViewer1.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            AutoScaleDimensions = new SizeF(7f, 14f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(448, 321);
            Controls.Add(crystalReportViewer1);
            Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            Name = "SALEPERSONORDERESTIMATEFORM";
            Text = "SALE PERSON WISE ORDER/ESTIMATE REPORT";
            WindowState = FormWindowState.Maximized;
            Load += SALEPERSONORDERESTIMATEFORM_Load;
            KeyDown += SALEPERSONORDERESTIMATEFORM_KeyDown;
            ResumeLayout(false);
        }
    }
}
