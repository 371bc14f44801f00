/*
 * Shows the supplier-wise goods return report in a report viewer that fills the window. The caller
 * sets the filters through GRSW_DATA before the form is shown, and the Load handler reads them: it
 * gets the company print text and the report folder from the main database, checks whether the
 * firm's report header is turned on, and then runs one return query into the detailed or summary
 * report file. A missing pair of supplier codes means all suppliers at the location are included.
 * Pressing Escape asks for confirmation and then closes the form.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace POS.Report
{
    public partial class GoodsReturnSupplierWiseForm : Form
    {
        /// <summary>
        /// Replaced in Load by a connection to the firm and session database; the empty starting
        /// instance is what the finally block closes if setup fails before that.
        /// </summary>
        SqlConnection con = new SqlConnection();
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Connection to the main database built in the constructor, used only for the company
        /// print text and report folder lookups, which do not depend on firm or session.
        /// </summary>
        SqlConnection mcon;
        SqlDataAdapter da;
        DataTable dt;
        DataSet ds = new DataSet();
        DataSet dsRPTPATH = new DataSet();
        public String location;
        public String SFCode;
        public String STCode;
        public String FDate;
        public String TDate;
        /// <summary>
        /// Anything other than exactly "Detail" (the comparison is case-sensitive) selects the
        /// summary report file.
        /// </summary>
        public String reporttype = "Detail";
        public String session;
        public String firm;
        public String active;
        public String rphead;
        public String header;
        /// <summary>
        /// Company print text shown on the report through the SNO parameter.
        /// </summary>
        public String sno;
        /// <summary>
        /// Folder prefix joined directly to the .rpt file name, so a stored path needs a trailing
        /// separator or the file name runs into the last folder name.
        /// </summary>
        public String reportpath = "";

        public GoodsReturnSupplierWiseForm()
        {
            // The main database connection must exist before mcon copies its connection string.
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        /// <summary>
        /// Must run before the form is shown, because Load reads these fields and GRSW_DATA does
        /// not refresh an open report. The location and supplier codes are trimmed, so codes of
        /// only spaces count as empty and turn off the supplier filter. The dates stay as strings
        /// until Load parses them.
        /// </summary>
        public void GRSW_DATA(ComboBox loc, TextBox sFromCode, TextBox sToCode, String FDt, String TDt, String rpttype, String ssn, String fm)
        {
            location = loc.Text.Trim();
            SFCode = sFromCode.Text.Trim();
            STCode = sToCode.Text.Trim();
            FDate = FDt;
            TDate = TDt;
            reporttype = rpttype;
            session = ssn;
            firm = fm;
        }

        private void GoodsReturnSupplierWiseForm_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Built here rather than in the constructor because the database depends on firm
                // and session, which are only known after GRSW_DATA.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                //Company Details
                String co = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(co, mcon);
                ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                // Only the first admin row is used; an admin row with an empty CPrintText gives an
                // empty print text, while no admin row gives the fixed fallback text.
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    sno = String.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    sno = "Developed by Contoso Software-0000000000";
                }

                //Report Path
                String rpath = "select ReportPath from APOS_ReportPath";
                // A fresh DataSet per lookup keeps the table names from clashing with earlier
                // fills.
                da = new SqlDataAdapter(rpath, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // The fixed folder is used both when no row exists and when the first row's
                    // path is empty.
                    reportpath = String.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }

                //Report Header Format
                String str = "select Active from APOS_ARAttributes where  Attributes='Return Supplier Wise' and Firm=@Firm";
                // Whether the custom header is shown is set per firm under the attribute name used
                // in this query.
                da = new SqlDataAdapter(str, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_ARAttributes");
                if (ds.Tables["APOS_ARAttributes"].Rows.Count > 0)
                {
                    // A bit column converts to "True" or "False" through ToString, so the exact
                    // match below works; other stored spellings such as "true" would count as off.
                    active = ds.Tables["APOS_ARAttributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    active = "False";
                }

                if (active == "True")
                {
                    // The firm's first header row is passed as RPHEAD; without one, or with the
                    // attribute off, an empty header is passed.
                    String str1 = "select Report_Header from APOS_AllHeader where Firm=@Firm";
                    da = new SqlDataAdapter(str1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_AllHeader");
                    if (ds.Tables["APOS_AllHeader"].Rows.Count > 0)
                    {
                        rphead = ds.Tables["APOS_AllHeader"].Rows[0]["Report_Header"].ToString();
                    }
                    else { rphead = ""; }
                }
                else
                {
                    rphead = "";
                }

                //Report Prepare
                header = "SUPPLIER WISE GOODS RETURN/DEBIT NOTE (" + reporttype + ") FROM " + FDate + " TO " + TDate;
                // The header text is built from reporttype and the raw date strings, so it shows
                // the dates exactly as the caller passed them.
                if (reporttype.Equals("Detail"))
                {
                    // The supplier range applies only when both codes are filled in; if only one
                    // is given it is ignored and every supplier at the location is reported.
                    if (String.IsNullOrEmpty(SFCode) || String.IsNullOrEmpty(STCode))
                    {
                        // The join matches each return line to its total row on reference,
                        // location, session and firm, so Expr1 repeats the document total on every
                        // line, and a line with no total row is dropped by the inner join.
                        String str2 = "SELECT APOS_Return.Reference_No, APOS_Return.Date,APOS_RTotal.REDATE, APOS_Return.Item_Code, APOS_Return.Item_Description, APOS_Return.Unit, APOS_Return.Rate,APOS_Return.MRP, APOS_Return.Quantity,APOS_Return.Tax,APOS_Return.Cal_Vat,APOS_Return.Cal_Amt,APOS_Return.CessAmt, APOS_Return.Amount, APOS_Return.Supplier_Code,APOS_Return.Supplier_Name,APOS_RTotal.Amount AS Expr1,APOS_Return.Remark FROM APOS_Return INNER JOIN APOS_RTotal on APOS_Return.Reference_No=APOS_RTotal.Reference_No and APOS_Return.POS_Code=APOS_RTotal.Location and APOS_Return.Session=APOS_RTotal.Session and APOS_Return.Firm=APOS_RTotal.Firm where APOS_Return.POS_Code= @Location and APOS_Return.Date between @FromDate and @ToDate and APOS_Return.RISTATUS<>@RISTATUS and APOS_Return.Session=@Session and APOS_Return.Firm=@Firm";
                        da = new SqlDataAdapter(str2, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        // Convert.ToDateTime parses with the current culture; a date string it
                        // cannot read throws, and the general catch shows the message and leaves
                        // the viewer empty.
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(FDate));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(TDate));
                        // Cancelled returns are left out; under default SQL null handling, rows
                        // whose RISTATUS is NULL also fail this not-equal test and are left out.
                        da.SelectCommand.Parameters.AddWithValue("@RISTATUS", "Canceled");
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        // The report file's fields must match the query's column names, including
                        // the alias Expr1, for SetDataSource to bind them.
                        ReportDocument crystalReport = new ReportDocument();
                        crystalReport.Load(reportpath + "GoodsReturnSupplierWiseDetailedReport.rpt");
                        crystalReport.SetDataSource(dt);
                        // These four parameter names must exist in the .rpt file, or
                        // SetParameterValue throws and the error is shown in a message box.
                        crystalReport.SetParameterValue("FIRM", firm);
                        crystalReport.SetParameterValue("RPHEAD", rphead);
                        crystalReport.SetParameterValue("HEADER", header);
                        crystalReport.SetParameterValue("SNO", sno);
                        // Setting ReportSource makes the viewer render the report; ActiveViewIndex
                        // is -1 in the designer, so nothing shows until this line runs.
                        crystalReportViewer1.ReportSource = crystalReport;
                    }
                    else
                    {
                        // BETWEEN includes both end codes, so a range from one supplier code to
                        // the same code reports only that supplier.
                        String str2 = "SELECT APOS_Return.Reference_No, APOS_Return.Date,APOS_RTotal.REDATE, APOS_Return.Item_Code, APOS_Return.Item_Description, APOS_Return.Unit, APOS_Return.Rate,APOS_Return.MRP, APOS_Return.Quantity,APOS_Return.Tax,APOS_Return.Cal_Vat,APOS_Return.Cal_Amt,APOS_Return.CessAmt, APOS_Return.Amount, APOS_Return.Supplier_Code,APOS_Return.Supplier_Name,APOS_RTotal.Amount AS Expr1,APOS_Return.Remark FROM APOS_Return INNER JOIN APOS_RTotal on APOS_Return.Reference_No=APOS_RTotal.Reference_No and APOS_Return.POS_Code=APOS_RTotal.Location and APOS_Return.Session=APOS_RTotal.Session and APOS_Return.Firm=APOS_RTotal.Firm where APOS_Return.Supplier_Code between @FromSuppCode and @ToSuppCode and APOS_Return.Date between @FromDate and @ToDate and APOS_Return.POS_Code=@Location and APOS_Return.RISTATUS<>@RISTATUS and APOS_Return.Session=@Session and APOS_Return.Firm=@Firm";
                        da = new SqlDataAdapter(str2, con);
                        // The supplier codes are passed as strings, so the range follows the
                        // database's comparison for the Supplier_Code column.
                        da.SelectCommand.Parameters.AddWithValue("@FromSuppCode", SFCode);
                        da.SelectCommand.Parameters.AddWithValue("@ToSuppCode", STCode);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(FDate));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(TDate));
                        da.SelectCommand.Parameters.AddWithValue("@RISTATUS", "Canceled");
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument crystalReport = new ReportDocument();
                        crystalReport.Load(reportpath + "GoodsReturnSupplierWiseDetailedReport.rpt");
                        crystalReport.SetDataSource(dt);
                        crystalReport.SetParameterValue("FIRM", firm);
                        crystalReport.SetParameterValue("RPHEAD", rphead);
                        crystalReport.SetParameterValue("HEADER", header);
                        crystalReport.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = crystalReport;
                    }
                }
                else
                {
                    // Summary mode uses the same filters and columns as the detailed mode; only
                    // the report file differs, so any grouping or totals come from that file.
                    if ((String.IsNullOrEmpty(SFCode)) || (String.IsNullOrEmpty(STCode)))
                    {
                        String str2 = "SELECT APOS_Return.Reference_No, APOS_Return.Date,APOS_RTotal.REDATE, APOS_Return.Item_Code, APOS_Return.Item_Description, APOS_Return.Unit, APOS_Return.Rate,APOS_Return.MRP, APOS_Return.Quantity,APOS_Return.Tax,APOS_Return.Cal_Vat,APOS_Return.Cal_Amt,APOS_Return.CessAmt, APOS_Return.Amount, APOS_Return.Supplier_Code,APOS_Return.Supplier_Name,APOS_RTotal.Amount AS Expr1,APOS_Return.Remark FROM APOS_Return INNER JOIN APOS_RTotal on APOS_Return.Reference_No=APOS_RTotal.Reference_No and APOS_Return.POS_Code=APOS_RTotal.Location and APOS_Return.Session=APOS_RTotal.Session and APOS_Return.Firm=APOS_RTotal.Firm where APOS_Return.POS_Code = @Location and APOS_Return.Date between @FromDate and @ToDate and APOS_Return.RISTATUS<>@RISTATUS and APOS_Return.Session=@Session and APOS_Return.Firm=@Firm";
                        da = new SqlDataAdapter(str2, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(FDate));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(TDate));
                        da.SelectCommand.Parameters.AddWithValue("@RISTATUS", "Canceled");
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument crystalReport = new ReportDocument();
                        // The summary report file is looked up in the same folder as the detailed
                        // one.
                        crystalReport.Load(reportpath + "GoodsReturnSupplierWiseSummaryReport.rpt");
                        crystalReport.SetDataSource(dt);
                        crystalReport.SetParameterValue("FIRM", firm);
                        crystalReport.SetParameterValue("RPHEAD", rphead);
                        crystalReport.SetParameterValue("HEADER", header);
                        crystalReport.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = crystalReport;
                    }
                    else
                    {
                        // Summary mode with both supplier codes filled in.
                        String str2 = "SELECT APOS_Return.Reference_No, APOS_Return.Date,APOS_RTotal.REDATE, APOS_Return.Item_Code, APOS_Return.Item_Description, APOS_Return.Unit, APOS_Return.Rate,APOS_Return.MRP, APOS_Return.Quantity,APOS_Return.Tax,APOS_Return.Cal_Vat,APOS_Return.Cal_Amt,APOS_Return.CessAmt, APOS_Return.Amount, APOS_Return.Supplier_Code,APOS_Return.Supplier_Name,APOS_RTotal.Amount AS Expr1,APOS_Return.Remark FROM APOS_Return INNER JOIN APOS_RTotal on APOS_Return.Reference_No=APOS_RTotal.Reference_No and APOS_Return.POS_Code=APOS_RTotal.Location and APOS_Return.Session=APOS_RTotal.Session and APOS_Return.Firm=APOS_RTotal.Firm where APOS_Return.Supplier_Code between @FromSuppCode and @ToSuppCode and APOS_Return.Date between @FromDate and @ToDate and APOS_Return.POS_Code=@Location and APOS_Return.RISTATUS<>@RISTATUS and APOS_Return.Session=@Session and APOS_Return.Firm=@Firm";
                        da = new SqlDataAdapter(str2, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromSuppCode", SFCode);
                        da.SelectCommand.Parameters.AddWithValue("@ToSuppCode", STCode);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(FDate));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(TDate));
                        da.SelectCommand.Parameters.AddWithValue("@RISTATUS", "Canceled");
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument crystalReport = new ReportDocument();
                        // A missing report file makes Load throw, and the error is shown in a
                        // message box.
                        crystalReport.Load(reportpath + "GoodsReturnSupplierWiseSummaryReport.rpt");
                        crystalReport.SetDataSource(dt);
                        crystalReport.SetParameterValue("FIRM", firm);
                        crystalReport.SetParameterValue("RPHEAD", rphead);
                        crystalReport.SetParameterValue("HEADER", header);
                        crystalReport.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = crystalReport;
                    }
                }
            }
            catch (SqlException ex)
            { MessageBox.Show(ex.Message); }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
            finally { con.Close(); }
        }

        /// <summary>
        /// KeyPreview is on in the designer, so the form gets Escape even when the report viewer
        /// has focus.
        /// </summary>
        private void GoodsReturnSupplierWiseForm_KeyDown(object sender, KeyEventArgs e)
        {
            // The form closes only when OK is chosen; Cancel or closing the dialog keeps the
            // report open.
            if (e.KeyCode == Keys.Escape)
            { if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK) { this.Close(); } }
        }

    }
}
