/*
 * Shows a customer membership report in a Crystal Reports viewer, filled from an inner join of
 * APOS_Customer and APOS_CTActive. The caller first passes the filter choices through CMRDATA,
 * which copies them into fields. When the form loads, the Load handler reads the report folder
 * over one connection and opens a second connection for the chosen firm and session. It then picks
 * one of fourteen SQL variants from the stored filters, fills a DataTable and binds it to
 * CustomerMembershipReport.rpt. Errors end up in a message box, and Escape asks for confirmation
 * before closing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace POS.Report {
    /// <summary>
    /// Self-contained viewer form with a single docked CrystalReportViewer. Its data comes only
    /// from the Load handler, so CMRDATA has to be called before the form is shown or loaded.
    /// </summary>
    public class CUSTOMERMEMBERSHIPFORM : Form {
        /// <summary>
        /// Built in the constructor from dmac's connection string. It is used only to read the
        /// report folder from APOS_ReportPath, not for the membership data.
        /// </summary>
        private SqlConnection mcon;
        private SqlDataAdapter da;
        private DataTable dt;
        /// <summary>
        /// Holds the APOS_ReportPath result. Only the first row's ReportPath value is read.
        /// </summary>
        private DataSet dsRPTPATH;
        /// <summary>
        /// Lower and upper category bounds, taken from combo box text. Category filtering applies
        /// only when both are non-empty; if either is blank, the whole category filter is dropped.
        /// </summary>
        private string frmcat;
        private string tocat;
        private string frmdate;
        private string todate;
        /// <summary>
        /// Parsed with Convert.ToDateTime in the "MY" mode only. Just its month and year parts
        /// reach the query.
        /// </summary>
        private string monthyear;
        /// <summary>
        /// Selects the query family: "WD" filters on a date range, "MY" on a month and year, and
        /// any other value, including null, applies no date filter.
        /// </summary>
        private string datetype;
        /// <summary>
        /// Compared with "By Join" in the "WD" mode. That value filters on GMemJoinDate, and any
        /// other value filters on GMemValidity.
        /// </summary>
        private string custtype;
        /// <summary>
        /// "All" skips status filtering. Any other text is matched exactly against GMemStatus and
        /// also drops customers whose Cust_Status is "InActive".
        /// </summary>
        private string stype;

        /// <summary>
        /// firm and session select the data connection through dlac.CreateConnection, and firm is
        /// also passed to the report as its FIRM parameter.
        /// </summary>
        private string firm;
        private string session;
        private System.ComponentModel.IContainer components;
        private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1;

        /// <summary>
        /// Starts as an unconfigured connection and is replaced in Load. The finally block's Close
        /// therefore has a non-null object even when Load fails before the replacement.
        /// </summary>
        private SqlConnection con = new SqlConnection();

        /// <summary>
        /// dmac supplies the report-path connection, and dlac supplies the per-firm, per-session
        /// connection used by every membership query.
        /// </summary>
        private DataMAccess dmac = new DataMAccess();
        private DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Passed to the report as RPHEAD and HEADER. Nothing in this class assigns them after
        /// initialisation.
        /// </summary>
        private string rphead = "";
        private string header = "";

        /// <summary>
        /// Rerpot Path
        /// </summary>
        private string reportpath = "";

        /// <summary>
        /// dmac's connection is created before mcon copies its connection string.
        /// InitializeComponent then wires the Load and KeyDown handlers, so no data is read until
        /// the form actually loads.
        /// </summary>
        public CUSTOMERMEMBERSHIPFORM() {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        /// <summary>
        /// Only stores values; nothing is queried here. The combo box Text values are copied at
        /// call time, so later changes in those boxes have no effect on the report. The date
        /// strings are kept as text and parsed only in Load, so a bad date shows up as a load-time
        /// error message rather than here.
        /// </summary>
        public void CMRDATA(ComboBox fcat, ComboBox tcat, string fdate, string tdate, string my, string dtype, ComboBox custtp, ComboBox type, string fm, string ssn) {
            frmcat = fcat.Text;
            tocat = tcat.Text;
            frmdate = fdate;
            todate = tdate;
            monthyear = my;
            datetype = dtype;
            stype = type.Text;
            custtype = custtp.Text;
            firm = fm;
            session = ssn;
        }

        /// <summary>
        /// Runs once when the form loads. The report folder is resolved first, then a cascade of
        /// branches on datetype, the category bounds, stype and custtype picks exactly one query.
        /// Every branch ends the same way: fill dt, load the same .rpt file, bind dt, set the three
        /// report parameters and hand the document to the viewer.
        /// </summary>
        private void CUSTOMERMEMBERSHIPFORM_Load(object sender, EventArgs e) {
            try {
                // The per-firm connection must exist before any branch runs, because every
                // membership query uses con. Only the connection string is taken from dlac, so con
                // is a separate SqlConnection object.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                string getRptPath = "select ReportPath from APOS_ReportPath";

                // SqlDataAdapter.Fill opens a closed connection itself and closes it again
                // afterwards, so mcon is never opened explicitly.
                da = new SqlDataAdapter(getRptPath, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");

                // With no rows, or with an empty or NULL ReportPath in the first row
                // (DBNull.ToString() gives an empty string), the fixed default folder is used
                // instead.
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0) {
                    // The file name is appended directly with no separator, so a stored path must
                    // end with a backslash. For example, "D:\Reports\" yields
                    // "D:\Reports\CustomerMembershipReport.rpt", but "D:\Reports" would yield
                    // "D:\ReportsCustomerMembershipReport.rpt".
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                } else {
                    reportpath = @"C:\NORVENO\";
                }

                // Date-range mode has eight variants: category filter or not, times status filter
                // or not, times join date or validity date.
                if (datetype == "WD") {
                    // Either bound being blank removes the category condition entirely, rather
                    // than leaving the range open on one side.
                    if (string.IsNullOrEmpty(frmcat) || string.IsNullOrEmpty(tocat)) {
                        if (stype == "All") {
                            // custtype is dereferenced here without a null check, so CMRDATA must
                            // have set it. A null value throws and is reported through the general
                            // catch.
                            if (custtype.Equals("By Join")) {
                                // Each customer appears once per matching APOS_CTActive row, and
                                // customers without such a row are left out by the inner join.
                                // Rows are sorted by the letters before the first digit of
                                // Cust_Code, then by the rest of the code as an integer. For
                                // example, C2, C10, D1 rather than the text order C10, C2, D1.
                                // This requires every code to contain a digit, with everything
                                // from the first digit on being an integer; otherwise LEFT or
                                // CONVERT raises an error that arrives as a SqlException. Every
                                // query below uses the same ordering.
                                string sql = "select APOS_Customer.Cust_Code,APOS_Customer.Cust_Name,APOS_Customer.Cust_MobileNo,APOS_CTActive.GCategory,APOS_CTActive.GProgramme,APOS_CTActive.GMemJoinDate,APOS_CTActive.GMemValidity,APOS_CTActive.GCDate,APOS_CTActive.GMdate from APOS_Customer INNER JOIN APOS_CTActive on APOS_Customer.Cust_Code=APOS_CtActive.GCust_Code where APOS_CTActive.GMemJoinDate between @FDATE and @TDATE order by LEFT(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code)-1), CONVERT(INT,SUBSTRING(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code),LEN(APOS_Customer.Cust_Code)))";

                                da = new SqlDataAdapter(sql, con);
                                // Convert.ToDateTime parses with the current culture. An
                                // unparseable string throws before the query runs. BETWEEN is
                                // inclusive on both ends and compares full date-time values,
                                // including any time part the parsed strings carry.
                                da.SelectCommand.Parameters.AddWithValue("@FDATE", Convert.ToDateTime(frmdate));
                                da.SelectCommand.Parameters.AddWithValue("@TDATE", Convert.ToDateTime(todate));
                                dt = new DataTable();
                                da.Fill(dt);
                                // A new ReportDocument is built on each load. The .rpt is read
                                // from disk at this point, so a missing or unreadable file is
                                // reported by the general catch after dt has already been filled.
                                CrystalDecisions.CrystalReports.Engine.ReportDocument rpthead1 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                                // Every branch loads this same file. The variants differ only in
                                // which rows reach SetDataSource.
                                rpthead1.Load(reportpath + "CustomerMembershipReport.rpt");
                                rpthead1.SetDataSource(dt);

                                // These parameter names must exist in the report definition,
                                // because SetParameterValue fails for an unknown name. They must
                                // also be set after SetDataSource, since setting the data source
                                // can reset parameter values. The same three parameters are set in
                                // every branch.
                                rpthead1.SetParameterValue("FIRM", firm);
                                rpthead1.SetParameterValue("HEADER", header);
                                rpthead1.SetParameterValue("RPHEAD", rphead);
                                // Assigning ReportSource makes the viewer render the bound rows.
                                // Until then the viewer is empty, which is also what remains when
                                // any step above fails.
                                crystalReportViewer1.ReportSource = rpthead1;
                            } else {
                                // Same as the join-date variant, except that the inclusive range
                                // applies to GMemValidity.
                                string sql = "select APOS_Customer.Cust_Code,APOS_Customer.Cust_Name,APOS_Customer.Cust_MobileNo,APOS_CTActive.GCategory,APOS_CTActive.GProgramme,APOS_CTActive.GMemJoinDate,APOS_CTActive.GMemValidity,APOS_CTActive.GCDate,APOS_CTActive.GMdate from APOS_Customer INNER JOIN APOS_CTActive on APOS_Customer.Cust_Code=APOS_CtActive.GCust_Code where APOS_CTActive.GMemValidity between @FDATE and @TDATE order by LEFT(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code)-1), CONVERT(INT,SUBSTRING(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code),LEN(APOS_Customer.Cust_Code)))";

                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@FDATE", Convert.ToDateTime(frmdate));
                                da.SelectCommand.Parameters.AddWithValue("@TDATE", Convert.ToDateTime(todate));
                                dt = new DataTable();
                                da.Fill(dt);
                                CrystalDecisions.CrystalReports.Engine.ReportDocument rpthead = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                                rpthead.Load(reportpath + "CustomerMembershipReport.rpt");
                                rpthead.SetDataSource(dt);

                                rpthead.SetParameterValue("FIRM", firm);
                                rpthead.SetParameterValue("HEADER", header);
                                rpthead.SetParameterValue("RPHEAD", rphead);
                                crystalReportViewer1.ReportSource = rpthead;
                            }
                        } else {
                            // A specific status was chosen, so this variant and every other
                            // non-"All" variant add two conditions: GMemStatus must equal stype
                            // exactly, and customers marked "InActive" in APOS_Customer are
                            // excluded. The "All" variants keep those customers.
                            if (custtype.Equals("By Join")) {
                                string sql = "select APOS_Customer.Cust_Code,APOS_Customer.Cust_Name,APOS_Customer.Cust_MobileNo,APOS_CTActive.GCategory,APOS_CTActive.GProgramme,APOS_CTActive.GMemJoinDate,APOS_CTActive.GMemValidity,APOS_CTActive.GCDate,APOS_CTActive.GMdate from APOS_Customer INNER JOIN APOS_CTActive on APOS_Customer.Cust_Code=APOS_CtActive.GCust_Code where APOS_CTActive.GMemJoinDate between @FDATE and @TDATE and APOS_CTActive.GMemStatus=@MEMSTATUS and APOS_Customer.Cust_Status<>@Cust_Status order by LEFT(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code)-1), CONVERT(INT,SUBSTRING(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code),LEN(APOS_Customer.Cust_Code)))";

                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@FDATE", Convert.ToDateTime(frmdate));
                                da.SelectCommand.Parameters.AddWithValue("@TDATE", Convert.ToDateTime(todate));
                                // The combo text goes straight into the query, so it must match
                                // the stored GMemStatus spelling for rows to appear.
                                da.SelectCommand.Parameters.AddWithValue("@MEMSTATUS", stype);
                                // Compared with <> against APOS_Customer.Cust_Status, which is a
                                // different column from the GMemStatus value chosen by the user.
                                da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");

                                dt = new DataTable();
                                da.Fill(dt);
                                CrystalDecisions.CrystalReports.Engine.ReportDocument rpthead2 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                                rpthead2.Load(reportpath + "CustomerMembershipReport.rpt");
                                rpthead2.SetDataSource(dt);

                                rpthead2.SetParameterValue("FIRM", firm);
                                rpthead2.SetParameterValue("HEADER", header);
                                rpthead2.SetParameterValue("RPHEAD", rphead);
                                crystalReportViewer1.ReportSource = rpthead2;
                            } else {
                                string sql = "select APOS_Customer.Cust_Code,APOS_Customer.Cust_Name,APOS_Customer.Cust_MobileNo,APOS_CTActive.GCategory,APOS_CTActive.GProgramme,APOS_CTActive.GMemJoinDate,APOS_CTActive.GMemValidity,APOS_CTActive.GCDate,APOS_CTActive.GMdate from APOS_Customer INNER JOIN APOS_CTActive on APOS_Customer.Cust_Code=APOS_CtActive.GCust_Code where APOS_CTActive.GMemValidity between @FDATE and @TDATE and APOS_CTActive.GMemStatus=@MEMSTATUS and APOS_Customer.Cust_Status<>@Cust_Status order by LEFT(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code)-1), CONVERT(INT,SUBSTRING(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code),LEN(APOS_Customer.Cust_Code)))";

                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@FDATE", Convert.ToDateTime(frmdate));
                                da.SelectCommand.Parameters.AddWithValue("@TDATE", Convert.ToDateTime(todate));
                                da.SelectCommand.Parameters.AddWithValue("@MEMSTATUS", stype);
                                da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");

                                dt = new DataTable();
                                da.Fill(dt);
                                CrystalDecisions.CrystalReports.Engine.ReportDocument rpthead = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                                rpthead.Load(reportpath + "CustomerMembershipReport.rpt");
                                rpthead.SetDataSource(dt);

                                rpthead.SetParameterValue("FIRM", firm);
                                rpthead.SetParameterValue("HEADER", header);
                                rpthead.SetParameterValue("RPHEAD", rphead);
                                crystalReportViewer1.ReportSource = rpthead;
                            }
                        }
                    } else {
                        // Both bounds are present, so the category range is added alongside the
                        // date range.
                        if (stype == "All") {
                            if (custtype.Equals("By Join")) {
                                string sql = "select APOS_Customer.Cust_Code,APOS_Customer.Cust_Name,APOS_Customer.Cust_MobileNo,APOS_CTActive.GCategory,APOS_CTActive.GProgramme,APOS_CTActive.GMemJoinDate,APOS_CTActive.GMemValidity,APOS_CTActive.GCDate,APOS_CTActive.GMdate from APOS_Customer INNER JOIN APOS_CTActive on APOS_Customer.Cust_Code=APOS_CtActive.GCust_Code where APOS_CTActive.GCategory between @FCATEGORY and @TCATEGORY and APOS_CTActive.GMemJoinDate between @FDATE and @TDATE order by LEFT(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code)-1), CONVERT(INT,SUBSTRING(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code),LEN(APOS_Customer.Cust_Code)))";

                                da = new SqlDataAdapter(sql, con);
                                // BETWEEN on text uses string order and is inclusive. For example,
                                // bounds "A" and "C" include "Basic" and "C" but not "Classic",
                                // which sorts after "C". If the lower bound sorts after the upper
                                // one, no rows match.
                                da.SelectCommand.Parameters.AddWithValue("@FCATEGORY", frmcat);
                                da.SelectCommand.Parameters.AddWithValue("@TCATEGORY", tocat);
                                da.SelectCommand.Parameters.AddWithValue("@FDATE", Convert.ToDateTime(frmdate));
                                da.SelectCommand.Parameters.AddWithValue("@TDATE", Convert.ToDateTime(todate));
                                dt = new DataTable();
                                da.Fill(dt);
                                CrystalDecisions.CrystalReports.Engine.ReportDocument rpthead1 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                                rpthead1.Load(reportpath + "CustomerMembershipReport.rpt");
                                rpthead1.SetDataSource(dt);

                                rpthead1.SetParameterValue("FIRM", firm);
                                rpthead1.SetParameterValue("HEADER", header);
                                rpthead1.SetParameterValue("RPHEAD", rphead);
                                crystalReportViewer1.ReportSource = rpthead1;
                            } else {
                                string sql = "select APOS_Customer.Cust_Code,APOS_Customer.Cust_Name,APOS_Customer.Cust_MobileNo,APOS_CTActive.GCategory,APOS_CTActive.GProgramme,APOS_CTActive.GMemJoinDate,APOS_CTActive.GMemValidity,APOS_CTActive.GCDate,APOS_CTActive.GMdate from APOS_Customer INNER JOIN APOS_CTActive on APOS_Customer.Cust_Code=APOS_CtActive.GCust_Code where APOS_CTActive.GCategory between @FCATEGORY and @TCATEGORY and APOS_CTActive.GMemValidity between @FDATE and @TDATE order by LEFT(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code)-1), CONVERT(INT,SUBSTRING(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code),LEN(APOS_Customer.Cust_Code)))";

                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@FCATEGORY", frmcat);
                                da.SelectCommand.Parameters.AddWithValue("@TCATEGORY", tocat);
                                da.SelectCommand.Parameters.AddWithValue("@FDATE", Convert.ToDateTime(frmdate));
                                da.SelectCommand.Parameters.AddWithValue("@TDATE", Convert.ToDateTime(todate));
                                dt = new DataTable();
                                da.Fill(dt);
                                CrystalDecisions.CrystalReports.Engine.ReportDocument rpthead = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                                rpthead.Load(reportpath + "CustomerMembershipReport.rpt");
                                rpthead.SetDataSource(dt);

                                rpthead.SetParameterValue("FIRM", firm);
                                rpthead.SetParameterValue("HEADER", header);
                                rpthead.SetParameterValue("RPHEAD", rphead);
                                crystalReportViewer1.ReportSource = rpthead;
                            }
                        } else {
                            // Category, date and status all apply here, so this is the narrowest
                            // of the date-range queries.
                            if (custtype.Equals("By Join")) {
                                string sql = "select APOS_Customer.Cust_Code,APOS_Customer.Cust_Name,APOS_Customer.Cust_MobileNo,APOS_CTActive.GCategory,APOS_CTActive.GProgramme,APOS_CTActive.GMemJoinDate,APOS_CTActive.GMemValidity,APOS_CTActive.GCDate,APOS_CTActive.GMdate from APOS_Customer INNER JOIN APOS_CTActive on APOS_Customer.Cust_Code=APOS_CtActive.GCust_Code where APOS_CTActive.GCategory between @FCATEGORY and @TCATEGORY and APOS_CTActive.GMemJoinDate between @FDATE and @TDATE and APOS_CTActive.GMemStatus=@MEMSTATUS and APOS_Customer.Cust_Status<>@Cust_Status order by LEFT(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code)-1), CONVERT(INT,SUBSTRING(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code),LEN(APOS_Customer.Cust_Code)))";

                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@FCATEGORY", frmcat);
                                da.SelectCommand.Parameters.AddWithValue("@TCATEGORY", tocat);
                                da.SelectCommand.Parameters.AddWithValue("@FDATE", Convert.ToDateTime(frmdate));
                                da.SelectCommand.Parameters.AddWithValue("@TDATE", Convert.ToDateTime(todate));
                                da.SelectCommand.Parameters.AddWithValue("@MEMSTATUS", stype);
                                da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                                dt = new DataTable();
                                da.Fill(dt);
                                CrystalDecisions.CrystalReports.Engine.ReportDocument rpthead2 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                                rpthead2.Load(reportpath + "CustomerMembershipReport.rpt");
                                rpthead2.SetDataSource(dt);

                                rpthead2.SetParameterValue("FIRM", firm);
                                rpthead2.SetParameterValue("HEADER", header);
                                rpthead2.SetParameterValue("RPHEAD", rphead);
                                crystalReportViewer1.ReportSource = rpthead2;
                            } else {
                                string sql = "select APOS_Customer.Cust_Code,APOS_Customer.Cust_Name,APOS_Customer.Cust_MobileNo,APOS_CTActive.GCategory,APOS_CTActive.GProgramme,APOS_CTActive.GMemJoinDate,APOS_CTActive.GMemValidity,APOS_CTActive.GCDate,APOS_CTActive.GMdate from APOS_Customer INNER JOIN APOS_CTActive on APOS_Customer.Cust_Code=APOS_CtActive.GCust_Code where APOS_CTActive.GCategory between @FCATEGORY and @TCATEGORY and APOS_CTActive.GMemValidity between @FDATE and @TDATE and APOS_CTActive.GMemStatus=@MEMSTATUS and APOS_Customer.Cust_Status<>@Cust_Status order by LEFT(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code)-1), CONVERT(INT,SUBSTRING(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code),LEN(APOS_Customer.Cust_Code)))";

                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@FCATEGORY", frmcat);
                                da.SelectCommand.Parameters.AddWithValue("@TCATEGORY", tocat);
                                da.SelectCommand.Parameters.AddWithValue("@FDATE", Convert.ToDateTime(frmdate));
                                da.SelectCommand.Parameters.AddWithValue("@TDATE", Convert.ToDateTime(todate));
                                da.SelectCommand.Parameters.AddWithValue("@MEMSTATUS", stype);
                                da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                                dt = new DataTable();
                                da.Fill(dt);
                                CrystalDecisions.CrystalReports.Engine.ReportDocument rpthead = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                                rpthead.Load(reportpath + "CustomerMembershipReport.rpt");
                                rpthead.SetDataSource(dt);

                                rpthead.SetParameterValue("FIRM", firm);
                                rpthead.SetParameterValue("HEADER", header);
                                rpthead.SetParameterValue("RPHEAD", rphead);
                                crystalReportViewer1.ReportSource = rpthead;
                            }
                        }
                    }
                } else {
                    // Month-year mode always filters on GMemValidity. It ignores custtype and
                    // stype, so it has no status condition and only two variants, with or without
                    // the category range.
                    if (datetype == "MY") {
                        if (string.IsNullOrEmpty(frmcat) || string.IsNullOrEmpty(tocat)) {
                            // DATEPART is applied to the column for each row, so a row matches
                            // when its validity falls anywhere in the chosen calendar month of the
                            // chosen year.
                            string sql = "select APOS_Customer.Cust_Code,APOS_Customer.Cust_Name,APOS_Customer.Cust_MobileNo,APOS_CTActive.GCategory,APOS_CTActive.GProgramme,APOS_CTActive.GMemJoinDate,APOS_CTActive.GMemValidity,APOS_CTActive.GCDate,APOS_CTActive.GMdate from APOS_Customer INNER JOIN APOS_CTActive on APOS_Customer.Cust_Code=APOS_CtActive.GCust_Code where datepart(mm,APOS_CTActive.GMemValidity)=datepart(mm,@MONTH) and DATEPART(yyyy,APOS_CTActive.GMemValidity)=DATEPART(yyyy,@YEAR) order by LEFT(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code)-1), CONVERT(INT,SUBSTRING(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code),LEN(APOS_Customer.Cust_Code)))";

                            da = new SqlDataAdapter(sql, con);
                            // @MONTH and @YEAR receive the same parsed value, and the SQL keeps
                            // only its month and year respectively. Any day and time inside the
                            // target month therefore give the same result.
                            da.SelectCommand.Parameters.AddWithValue("@MONTH", Convert.ToDateTime(monthyear));

                            // Parsed again with the same culture rules, so it always equals
                            // @MONTH.
                            da.SelectCommand.Parameters.AddWithValue("@YEAR", Convert.ToDateTime(monthyear));
                            dt = new DataTable();
                            da.Fill(dt);
                            CrystalDecisions.CrystalReports.Engine.ReportDocument rpthead2 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                            rpthead2.Load(reportpath + "CustomerMembershipReport.rpt");
                            rpthead2.SetDataSource(dt);

                            rpthead2.SetParameterValue("FIRM", firm);
                            rpthead2.SetParameterValue("HEADER", header);
                            rpthead2.SetParameterValue("RPHEAD", rphead);
                            crystalReportViewer1.ReportSource = rpthead2;
                        } else {
                            // Adds the inclusive category range to the month-year filter. The
                            // category bounds behave as in the date-range mode.
                            string sql = "select APOS_Customer.Cust_Code,APOS_Customer.Cust_Name,APOS_Customer.Cust_MobileNo,APOS_CTActive.GCategory,APOS_CTActive.GProgramme,APOS_CTActive.GMemJoinDate,APOS_CTActive.GMemValidity,APOS_CTActive.GCDate,APOS_CTActive.GMdate from APOS_Customer INNER JOIN APOS_CTActive on APOS_Customer.Cust_Code=APOS_CtActive.GCust_Code where APOS_CTActive.GCategory between @FCATEGORY and @TCATEGORY and datepart(mm,APOS_CTActive.GMemValidity)=datepart(mm,@MONTH) and DATEPART(yyyy,APOS_CTActive.GMemValidity)=DATEPART(yyyy,@YEAR) order by LEFT(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code)-1), CONVERT(INT,SUBSTRING(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code),LEN(APOS_Customer.Cust_Code)))";

                            da = new SqlDataAdapter(sql, con);
                            da.SelectCommand.Parameters.AddWithValue("@FCATEGORY", frmcat);
                            da.SelectCommand.Parameters.AddWithValue("@TCATEGORY", tocat);

                            da.SelectCommand.Parameters.AddWithValue("@MONTH", Convert.ToDateTime(monthyear));

                            da.SelectCommand.Parameters.AddWithValue("@YEAR", Convert.ToDateTime(monthyear));
                            dt = new DataTable();
                            da.Fill(dt);
                            CrystalDecisions.CrystalReports.Engine.ReportDocument rpthead3 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                            rpthead3.Load(reportpath + "CustomerMembershipReport.rpt");
                            rpthead3.SetDataSource(dt);

                            rpthead3.SetParameterValue("FIRM", firm);
                            rpthead3.SetParameterValue("HEADER", header);
                            rpthead3.SetParameterValue("RPHEAD", rphead);
                            crystalReportViewer1.ReportSource = rpthead3;
                        }
                    } else {
                        // Any other datetype means no date filter, so frmdate, todate and
                        // monthyear are never parsed here. An unparseable date string cannot fail
                        // this mode.
                        if (string.IsNullOrEmpty(frmcat) || string.IsNullOrEmpty(tocat)) {
                            if (stype == "All") {
                                // No WHERE clause: every joined customer and membership row is
                                // returned, in code order.
                                string sql = "select APOS_Customer.Cust_Code,APOS_Customer.Cust_Name,APOS_Customer.Cust_MobileNo,APOS_CTActive.GCategory,APOS_CTActive.GProgramme,APOS_CTActive.GMemJoinDate,APOS_CTActive.GMemValidity,APOS_CTActive.GCDate,APOS_CTActive.GMdate from APOS_Customer INNER JOIN APOS_CTActive on APOS_Customer.Cust_Code=APOS_CtActive.GCust_Code  order by LEFT(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code)-1), CONVERT(INT,SUBSTRING(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code),LEN(APOS_Customer.Cust_Code)))";

                                da = new SqlDataAdapter(sql, con);
                                dt = new DataTable();
                                da.Fill(dt);
                                CrystalDecisions.CrystalReports.Engine.ReportDocument rpthead = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                                rpthead.Load(reportpath + "CustomerMembershipReport.rpt");
                                rpthead.SetDataSource(dt);

                                rpthead.SetParameterValue("FIRM", firm);
                                rpthead.SetParameterValue("HEADER", header);
                                rpthead.SetParameterValue("RPHEAD", rphead);
                                crystalReportViewer1.ReportSource = rpthead;
                            } else {
                                // Status filter only. It uses the same exact GMemStatus match and
                                // "InActive" exclusion as the dated variants.
                                string sql = "select APOS_Customer.Cust_Code,APOS_Customer.Cust_Name,APOS_Customer.Cust_MobileNo,APOS_CTActive.GCategory,APOS_CTActive.GProgramme,APOS_CTActive.GMemJoinDate,APOS_CTActive.GMemValidity,APOS_CTActive.GCDate,APOS_CTActive.GMdate from APOS_Customer INNER JOIN APOS_CTActive on APOS_Customer.Cust_Code=APOS_CtActive.GCust_Code where APOS_CTActive.GMemStatus=@MEMSTATUS and APOS_Customer.Cust_Status<>@Cust_Status order by LEFT(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code)-1), CONVERT(INT,SUBSTRING(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code),LEN(APOS_Customer.Cust_Code)))";

                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@MEMSTATUS", stype);
                                da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                                dt = new DataTable();
                                da.Fill(dt);
                                CrystalDecisions.CrystalReports.Engine.ReportDocument rpthead = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                                rpthead.Load(reportpath + "CustomerMembershipReport.rpt");
                                rpthead.SetDataSource(dt);

                                rpthead.SetParameterValue("FIRM", firm);
                                rpthead.SetParameterValue("HEADER", header);
                                rpthead.SetParameterValue("RPHEAD", rphead);
                                crystalReportViewer1.ReportSource = rpthead;
                            }
                        } else {
                            if (stype == "All") {
                                // Category range only, with no date or status condition.
                                string sql = "select APOS_Customer.Cust_Code,APOS_Customer.Cust_Name,APOS_Customer.Cust_MobileNo,APOS_CTActive.GCategory,APOS_CTActive.GProgramme,APOS_CTActive.GMemJoinDate,APOS_CTActive.GMemValidity,APOS_CTActive.GCDate,APOS_CTActive.GMdate from APOS_Customer INNER JOIN APOS_CTActive on APOS_Customer.Cust_Code=APOS_CtActive.GCust_Code where APOS_CTActive.GCategory between @FCATEGORY and @TCATEGORY order by LEFT(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code)-1), CONVERT(INT,SUBSTRING(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code),LEN(APOS_Customer.Cust_Code)))";
                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@FCATEGORY", frmcat);
                                da.SelectCommand.Parameters.AddWithValue("@TCATEGORY", tocat);
                                dt = new DataTable();
                                da.Fill(dt);
                                CrystalDecisions.CrystalReports.Engine.ReportDocument rpthead = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                                rpthead.Load(reportpath + "CustomerMembershipReport.rpt");
                                rpthead.SetDataSource(dt);

                                rpthead.SetParameterValue("FIRM", firm);
                                rpthead.SetParameterValue("HEADER", header);
                                rpthead.SetParameterValue("RPHEAD", rphead);
                                crystalReportViewer1.ReportSource = rpthead;
                            } else {
                                // Category range plus the status pair, again with no date
                                // condition.
                                string sql = "select APOS_Customer.Cust_Code,APOS_Customer.Cust_Name,APOS_Customer.Cust_MobileNo,APOS_CTActive.GCategory,APOS_CTActive.GProgramme,APOS_CTActive.GMemJoinDate,APOS_CTActive.GMemValidity,APOS_CTActive.GCDate,APOS_CTActive.GMdate from APOS_Customer INNER JOIN APOS_CTActive on APOS_Customer.Cust_Code=APOS_CtActive.GCust_Code where APOS_CTActive.GCategory between @FCATEGORY and @TCATEGORY and APOS_CTActive.GMemStatus=@MEMSTATUS and APOS_Customer.Cust_Status<>@Cust_Status order by LEFT(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code)-1), CONVERT(INT,SUBSTRING(APOS_Customer.Cust_Code,PATINDEX('%[0-9]%',APOS_Customer.Cust_Code),LEN(APOS_Customer.Cust_Code)))";
                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@FCATEGORY", frmcat);
                                da.SelectCommand.Parameters.AddWithValue("@TCATEGORY", tocat);
                                da.SelectCommand.Parameters.AddWithValue("@MEMSTATUS", stype);
                                da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
                                dt = new DataTable();
                                da.Fill(dt);
                                CrystalDecisions.CrystalReports.Engine.ReportDocument rpthead = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                                rpthead.Load(reportpath + "CustomerMembershipReport.rpt");
                                rpthead.SetDataSource(dt);

                                rpthead.SetParameterValue("FIRM", firm);
                                rpthead.SetParameterValue("HEADER", header);
                                rpthead.SetParameterValue("RPHEAD", rphead);
                                crystalReportViewer1.ReportSource = rpthead;
                            }
                        }
                    }
                }
            } catch (SqlException x) {
                // Covers database-side failures such as a failed connection, a bad sort input in
                // Cust_Code or a missing table. The form stays open with an empty viewer.
                MessageBox.Show(x.Message.ToString());
            } catch (Exception x) {
                // Catches the remaining failures: date strings that do not parse, a missing .rpt
                // file, unknown report parameters, or a null filter field being dereferenced.
                MessageBox.Show(x.Message.ToString());
            } finally {
                // Fill has already closed con after use, and closing a closed or never-opened
                // SqlConnection does not throw, so this also runs when Load fails early. mcon is
                // not touched here because its Fill closed it too.
                con.Close();
            }
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so the form sees Escape even while the viewer
        /// has focus.
        /// </summary>
        private void CUSTOMERMEMBERSHIPFORM_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Escape) {
                // Only OK closes the form. Cancel or dismissing the box keeps the report open.
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK) {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// The designer container is disposed first, then the viewer is handed to
        /// ShownReport.Close, and finally the base Form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // ShownReport.Close is called only on explicit disposal, not when disposing is false
            // during finalization.
            if (disposing) {
                ShownReport.Close(crystalReportViewer1);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the form: the viewer fills the client area with its close and refresh buttons and
        /// tool panel hidden, so the report is produced only by the Load handler. The form opens
        /// maximized with a fixed dialog border, and this method wires both event handlers.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUSTOMERMEMBERSHIPFORM));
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
            this.crystalReportViewer1.Size = new System.Drawing.Size(429, 372);
            this.crystalReportViewer1.TabIndex = 0;
            this.crystalReportViewer1.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            // 
            // CUSTOMERMEMBERSHIPFORM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(429, 372);
            this.Controls.Add(this.crystalReportViewer1);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "CUSTOMERMEMBERSHIPFORM";
            this.Text = "CUSTOMER MEMBERSHIP REPORT";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.CUSTOMERMEMBERSHIPFORM_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CUSTOMERMEMBERSHIPFORM_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
