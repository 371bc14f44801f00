/*
 * Shows one GST sales or credit-note summary in a Crystal Reports viewer, chosen by a type string
 * and filled from SQL Server. A caller first passes the date range, type, session, firm,
 * point-of-sale code, a Y flag and an HSN layout number through DATA; the Load handler later reads
 * those fields. Load looks up the firm's tax number and the report folder on the connection built
 * in the constructor. It then runs one type-specific query on a firm-and-session connection, binds
 * the rows to a .rpt file from that folder and sets the file's parameters. The Y flag decides
 * whether bills are matched on their POS_Code column or on their DPOS column, and Escape asks for
 * confirmation before the form closes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;


namespace POS.Report
{
    public partial class GSTB2B : Form
    {       
        /// <summary>
        /// Starts as an unconfigured connection so that the finally block in the Load handler can
        /// call Close even when building the firm connection fails first. Load replaces it with the
        /// firm-and-session connection.
        /// </summary>
        SqlConnection con = new SqlConnection();
        /// <summary>
        /// After CreateConnection in the constructor, its SqlCon supplies the connection string for
        /// mcon.
        /// </summary>
        DataMAccess dmac = new DataMAccess();
        /// <summary>
        /// Load passes it the firm and session; its SqlCon then supplies the connection string for
        /// con, on which every report query runs.
        /// </summary>
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Connection for the AUTO_Firm and APOS_ReportPath lookups. The adapters open and close it
        /// themselves during Fill.
        /// </summary>
        SqlConnection mcon;
        /// <summary>
        /// Shared by every query in Load. Each step assigns a new adapter, so the field holds only
        /// the most recent select.
        /// </summary>
        SqlDataAdapter da;
        /// <summary>
        /// ds receives the firm lookup and dsRPTPATH the report-folder lookup. Both are rebuilt
        /// each time Load runs.
        /// </summary>
        DataSet ds,dsRPTPATH;
        /// <summary>
        /// Rows of the chosen report query, which become the report document's data source.
        /// </summary>
        DataTable dt;
        /// <summary>
        /// Start and end of the range as passed to DATA. They go unchanged into the header text and
        /// are parsed with Convert.ToDateTime, under the current culture, for the query parameters.
        /// </summary>
        string frmdt, todt;
        /// <summary>
        /// Values from DATA. type picks the report, def picks the POS_Code or DPOS filter, and
        /// pcode is the value bound to whichever filter is used. header is rebuilt from the type
        /// and the range before each report.
        /// </summary>
        string type, firm, session, pcode,header,def;
        /// <summary>
        /// Firm tax number from AUTO_Firm. It stays empty when no firm row matches, and it is
        /// passed as the GSTIN parameter only to the B2CS layout and the HSN layouts.
        /// </summary>
        string TIN = "";
       
        /// <summary>
        /// Suffix on the HSN layout file names; with the default "1" the HSN report loads
        /// GSTHSNREPORT1.rpt. DATA always overwrites it, and a null argument gives GSTHSNREPORT.rpt
        /// because C# string concatenation treats null as empty.
        /// </summary>
        private string hsnfrmt = "1";
        /// <summary>
        /// Folder prefix for every .rpt file. Load sets it from APOS_ReportPath or from a fixed
        /// fallback folder.
        /// </summary>
        private string reportpath = "";
        /// <summary>
        /// Builds the lookup connection before the controls, so mcon is ready when Load runs. The
        /// firm connection has to wait for Load because it needs the firm and session that DATA
        /// supplies.
        /// </summary>
        public GSTB2B()
        {
            // Must run before the next line, which reads dmac.SqlCon.
            dmac.CreateConnection();
            // Only the connection string is taken, so mcon is a connection object separate from
            // the one dmac holds.
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            // Creates the viewer and wires up the Load and KeyDown handlers.
            InitializeComponent();
        }

        /// <summary>
        /// Stores the report settings. It takes effect only if called before the form is first
        /// shown, because Load reads these fields once. frm and to must be strings that
        /// Convert.ToDateTime can parse, or Load fails and shows the parse error. pdef must be
        /// exactly "Y" to select the POS_Code filter.
        /// </summary>
        public void DATA(string frm, string to, string tp, string ssn, string fm, string pos, string pdef, string hsnformat)
        {
            frmdt = frm;
            todt = to;
            type = tp;
            firm = fm;
            session = ssn;
            pcode = pos;
            def = pdef;
           // Replaces the "1" default even when the caller passes an empty or null string.
           hsnfrmt = hsnformat;
        }

        /// <summary>
        /// Builds and shows the report once, when the form loads. The order matters: the
        /// firm-and-session connection is built and the tax number and report folder are read
        /// first, because the .rpt path and the GSTIN parameter depend on them. Only then does one
        /// query run. Any exception shows its message in a box and leaves the viewer without a
        /// report, because ReportSource is assigned only as the last step of each branch.
        /// </summary>
        private void GSTB2B_Load(object sender, EventArgs e)
        {
            try
            {
                // Selects the firm-and-session database. con is built from the resulting
                // connection string, so all report queries below run against that database.
                dlac.CreateConnection(firm, session);
                // Replaces the placeholder connection; the finally block closes this one.
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                // The firm name is bound as a parameter. When several firm rows share the name,
                // only the first row's TIN_No is used.
                string sqlfirmtin = "select TIN_No from AUTO_Firm where Company_Name=@Firm";
                da = new SqlDataAdapter(sqlfirmtin, mcon);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                // Fill opens mcon if it is closed and closes it again afterwards, so no explicit
                // Open is needed.
                da.Fill(ds, "AUTO_Firm");
                if (ds.Tables["AUTO_Firm"].Rows.Count > 0)
                {
                    // A DBNull TIN_No becomes an empty string through ToString.
                    TIN = ds.Tables["AUTO_Firm"].Rows[0]["TIN_No"].ToString();
                }

                // Reads every row and uses only the first. The table is not filtered by firm or
                // session.
                string sqlreportpath = "select ReportPath from APOS_ReportPath";
                // Also runs on mcon, so the report folder comes from the same database as the firm
                // record, not from the firm-and-session database.
                da = new SqlDataAdapter(sqlreportpath, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // An empty or DBNull ReportPath falls back to the fixed folder. The stored
                    // value is used as a raw prefix, so it must end with a backslash: a stored
                    // D:\Reports would make the B2B file D:\ReportsGSTB2BREPORT.rpt.
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    // The same fixed folder is used when the table has no rows at all.
                    reportpath = @"C:\NORVENO\";
                }
                // Only exactly "Y" filters bills on their POS_Code column. Any other value,
                // including null, filters on the DPOS column instead, bound to the same pcode
                // value. Within each branch the type checks are separate ifs on one string, so at
                // most one block runs, and an unknown type leaves the viewer without a report.
                if (def == "Y")
                {
                    if (type == "B2B")
                    {
                        // The range strings go into the title exactly as passed, not reformatted
                        // from the parsed dates.
                        header = "SUMMARY FOR B2B FROM " + frmdt + " TO " + todt;
                        // One row per billing line, carrying bill totals and customer details.
                        // Lines pair with bill headers on bill number, POS, session and firm, so a
                        // line with no header or no customer row is dropped. The query keeps only
                        // headers whose Sett_Type is 'Bill' and whose status is not Cancelled,
                        // Refund or Finished, and only customers with a non-empty tax number. A
                        // NULL status, ITYPE or tax number also drops the row, because a
                        // comparison with NULL is never true.
                        string q = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_GRT,APOS_BillPrint.RCM,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_Billing.ITYPE<>'N' and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Date between @FromDate and @ToDate and APOS_BillPrint.Bill_Status<>'Cancelled' and APOS_BillPrint.Bill_Status<>'Refund' and APOS_BillPrint.Bill_Status<>'Finished' and APOS_BillPrint.Sett_Type='Bill' and APOS_Customer.Cust_TINNO<>''";
                        // Runs on con rather than mcon, so the sales data comes from the
                        // firm-and-session database.
                        da = new SqlDataAdapter(q, con);
                        // The parameter names match the query text. SqlClient binds by name, so
                        // the order of the AddWithValue calls does not matter.
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        // A string that cannot be parsed throws FormatException, which the catch
                        // below shows. BETWEEN includes both end values.
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fill opens con, runs the query and closes it again. An empty result
                        // still loads the report, with no rows.
                        da.Fill(dt);
                        // A new document is created on every Load, and the viewer keeps it as its
                        // source.
                        ReportDocument cryrpt = new ReportDocument();
                        // The file must exist under reportpath. If it is missing, Load throws and
                        // shows the message instead of a report.
                        cryrpt.Load(reportpath + "GSTB2BREPORT.rpt");
                        // Columns reach the layout under the query's own names and aliases, so
                        // aliases such as Expr1, Expr2, Expr4 and Expr6 are part of what the .rpt
                        // file expects.
                        cryrpt.SetDataSource(dt);
                        // The B2B layout receives FIRM and HEADER, but no GSTIN.
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("HEADER", header);
                        // Assigned last, so the viewer gets only a report that is fully loaded and
                        // has its parameters set.
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                    if (type == "B2CL")
                    {
                        header = "SUMMARY FOR B2CL FROM " + frmdt + " TO " + todt;
                        // Selects the same columns as B2B except Cust_GRT and RCM. The bill Amount
                        // is cast to float when IsNumeric reports it as numeric and is otherwise
                        // taken as 0, and it must exceed 250000, so a non-numeric amount never
                        // appears here. NOT(Cust_TINNO)<>'' evaluates as NOT (Cust_TINNO <> ''),
                        // which keeps only customers whose tax number is empty; a NULL tax number
                        // still drops the row.
                        string q = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_Billing.ITYPE<>'N' and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Date between @FromDate and @ToDate and (CASE WHEN IsNumeric(APOS_BillPrint.Amount)=1 THEN CAST(APOS_BillPrint.Amount AS float) ELSE 0 END)>250000 and APOS_BillPrint.Bill_Status<>'Cancelled' and APOS_BillPrint.Bill_Status<>'Refund' and APOS_BillPrint.Bill_Status<>'Finished' and APOS_BillPrint.Sett_Type='Bill' and NOT(APOS_Customer.Cust_TINNO)<>''";
                        da = new SqlDataAdapter(q, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();
                        // Loaded from the same folder as the other layouts. Like B2B, this layout
                        // gets no GSTIN.
                        cryrpt.Load(reportpath + "GSTB2CLREPORT.rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("HEADER", header);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                    if (type == "B2CS")
                    {
                        header = "SUMMARY FOR B2CS FROM " + frmdt + " TO " + todt;
                        // Returns rate-level columns only, with no bill or customer columns. The
                        // amount must be below 250000, so a bill of exactly 250000 appears in
                        // neither B2CL nor B2CS, while a non-numeric amount counts as 0 and
                        // appears here. Unlike B2B and B2CL, this query filters status, date, POS
                        // and firm on the APOS_Billing columns and requires Type 'Billed' instead
                        // of Sett_Type 'Bill'. Like B2CL, it keeps only customers with an empty
                        // tax number.
                        string q = "SELECT APOS_Billing.VAT_Percentage,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.CessPer,APOS_Billing.CessAmt FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_Billing.ITYPE<>'N' and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session and APOS_Billing.POS_Code=@POS_Code and APOS_Billing.Date between @FromDate and @ToDate and (CASE WHEN IsNumeric(APOS_BillPrint.Amount)=1 THEN CAST(APOS_BillPrint.Amount AS float) ELSE 0 END)<250000 and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and NOT(APOS_Customer.Cust_TINNO)<>''";                
                        da = new SqlDataAdapter(q, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();
                        // The same layout file serves both values of def, even though the two B2CS
                        // queries return different column sets.
                        cryrpt.Load(reportpath + "GSTB2CSREPORT.rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("HEADER", header);
                        // The tax number goes only to the B2CS layout and the HSN layouts, and it
                        // is empty when the firm lookup found no row.
                        cryrpt.SetParameterValue("GSTIN", TIN);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                    if (type == "HSN")
                    {
                        header = "SUMMARY FOR HSN FROM " + frmdt + " TO " + todt;
                        // Each billing line is paired with its purchase-master row by item code,
                        // location and firm, which supplies HSN and UOM. No bill-header or
                        // customer join is made, so lines for any customer are included. A line
                        // whose item has no purchase-master row at that location is dropped, and
                        // one with several such rows appears once for each of them.
                        string q = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and APOS_Billing.POS_Code=@POS_Code and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(q, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();
                        // The HSN layout number selects the file: format "2" loads
                        // GSTHSNREPORT2.rpt.
                        cryrpt.Load(reportpath + "GSTHSNREPORT" + hsnfrmt + ".rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("HEADER", header);
                        cryrpt.SetParameterValue("GSTIN", TIN);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                    if (type == "HSN-B2B")
                    {
                        header = "SUMMARY FOR HSN-B2B FROM " + frmdt + " TO " + todt;
                        // Selects the HSN columns plus BInvoiceType. An added bill-header join
                        // limits the rows to headers whose BInvoiceType is 'B2B', and lines
                        // without a header row are dropped.
                        string q = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.BInvoiceType FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and APOS_BillPrint.BInvoiceType='B2B' and APOS_Billing.POS_Code=@POS_Code and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(q, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();
                        // The layout name here is GSTHSNB2BREPORT followed by the HSN format
                        // number.
                        cryrpt.Load(reportpath + "GSTHSNB2BREPORT" + hsnfrmt + ".rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("HEADER", header);
                        cryrpt.SetParameterValue("GSTIN", TIN);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                    if (type == "HSN-B2C")
                    {
                        header = "SUMMARY FOR HSN-B2C FROM " + frmdt + " TO " + todt;
                        // Works like HSN-B2B but keeps headers whose BInvoiceType is 'B2CL' or
                        // 'B2CS'. A NULL or any other invoice type is left out of both this report
                        // and the B2B variant.
                        string q = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.BInvoiceType FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm  INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and (APOS_BillPrint.BInvoiceType='B2CL' or APOS_BillPrint.BInvoiceType='B2CS') and APOS_Billing.POS_Code=@POS_Code and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(q, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();
                        // The layout name is GSTHSNB2CREPORT followed by the format number; the
                        // query's two invoice types share this one file.
                        cryrpt.Load(reportpath + "GSTHSNB2CREPORT" + hsnfrmt + ".rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("HEADER", header);
                        cryrpt.SetParameterValue("GSTIN", TIN);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                    if (type == "HSN-(B2B & B2C)")
                    {
                        header = "SUMMARY FOR HSN-(B2B & B2C) FROM " + frmdt + " TO " + todt;
                        // Joins the bill header like the two variants above but does not filter on
                        // BInvoiceType, so every invoice type is covered. Compared with plain HSN,
                        // it also drops lines that have no header row.
                        string q = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.BInvoiceType FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and APOS_Billing.POS_Code=@POS_Code and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(q, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();
                        // The layout name is GSTHSNALLREPORT followed by the format number.
                        cryrpt.Load(reportpath + "GSTHSNALLREPORT" + hsnfrmt + ".rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("HEADER", header);
                        cryrpt.SetParameterValue("GSTIN", TIN);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                    if (type == "CDNR")
                    {
                        header = "SUMMARY FOR CDNR FROM " + frmdt + " TO " + todt;
                        // Reads credit-note lines instead of sales. APOS_Credit lines are joined
                        // to their header, the purchase master for HSN and UOM, the item master,
                        // sale info and the customer, and the header supplies the original invoice
                        // number, date and amount. Every join is inner, so a line missing any
                        // partner row is dropped. Sale info matches only on POS and firm, and the
                        // item master only on item and POS, so several matching rows there repeat
                        // the line.
                        string q = "SELECT  APOS_PurchaseMaster.UOM, APOS_PurchaseMaster.HSN, APOS_CreditPrint.Bill_No, APOS_CreditPrint.Amount, APOS_CreditPrint.SubTotal, APOS_CreditPrint.OInvoice, APOS_Credit.Item_Code, APOS_Credit.Item_Description, APOS_Credit.Quantity, APOS_Credit.SubTotal AS Expr1, APOS_Credit.Discount_Percentage, APOS_Credit.Rate, APOS_Credit.VAT_Percentage, APOS_Credit.Discount, APOS_Credit.Item_Rate, APOS_Credit.VAT, APOS_Credit.Taxable_Amt, APOS_Credit.NonTax_Amt, APOS_Credit.NetAmount, APOS_Credit.Tax_Code, APOS_Credit.VT, APOS_Credit.CessAmt,APOS_Credit.VT_Value, APOS_Credit.ST, APOS_Credit.ST_Value, APOS_Credit.MRP, APOS_CreditPrint.Bill_Status, APOS_CreditPrint.Date, APOS_CreditPrint.OInvDate,APOS_CreditPrint.OInvAmt,APOS_CreditPrint.RID,APOS_CreditPrint.Sett_Mode, APOS_CreditPrint.Round_Value, APOS_CreditPrint.Cust_Code, APOS_Customer.Title, APOS_Customer.Cust_Name, APOS_Customer.Cust_Address, APOS_Customer.Cust_City, APOS_Customer.Cust_Locality, APOS_Customer.Cust_State, APOS_Customer.Cust_StateCode, APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_Customer.Cust_StateType,APOS_Customer.Cust_Country, APOS_Customer.Cust_MobileNo, APOS_Customer.Cust_EmailId, APOS_Customer.Cust_Identifier, APOS_Customer.Cust_TINNO FROM APOS_Credit INNER JOIN APOS_PurchaseMaster ON APOS_Credit.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Credit.Location=APOS_PurchaseMaster.Location and APOS_Credit.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_CreditPrint ON APOS_Credit.Bill_No = APOS_CreditPrint.Bill_No and APOS_Credit.POS_Code=APOS_CreditPrint.POS_Code and APOS_Credit.Session=APOS_CreditPrint.Session and APOS_Credit.Firm=APOS_CreditPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Credit.POS_Code=APOS_SaleInfo.POS_Code and APOS_Credit.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Credit.Item_Code=APOS_Item_Master.Item_Code and APOS_Credit.POS_Code=APOS_Item_Master.POS_Code Inner Join APOS_Customer on APOS_Credit.Cust_Code=APOS_Customer.Cust_Code where APOS_Credit.ITYPE<>'N' and APOS_CreditPrint.Firm=@Firm and APOS_CreditPrint.Session=@Session and APOS_CreditPrint.POS_Code=@POS_Code and APOS_CreditPrint.Date between @FromDate and @ToDate and APOS_CreditPrint.Bill_Status<>'Cancelled' and APOS_CreditPrint.Bill_Status<>'Refund' and APOS_CreditPrint.Bill_Status<>'Finished'";
                        da = new SqlDataAdapter(q, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();
                        // GSTR1CDNR.rpt receives FIRM and HEADER only; no GSTIN is set.
                        cryrpt.Load(reportpath + "GSTR1CDNR.rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("HEADER", header);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                }
                else
                {
                    // This branch runs the same report types as the Y branch, but each query
                    // compares a DPOS column, instead of POS_Code, with pcode.
                    if (type == "B2B")
                    {
                        header = "SUMMARY FOR B2B FROM " + frmdt + " TO " + todt;
                        // Identical to the Y-branch B2B query except that APOS_BillPrint.DPOS must
                        // equal the bound value.
                        string q = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_GRT,APOS_BillPrint.RCM,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_Billing.ITYPE<>'N' and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session and APOS_BillPrint.DPOS=@DPOS and APOS_BillPrint.Date between @FromDate and @ToDate and APOS_BillPrint.Bill_Status<>'Cancelled' and APOS_BillPrint.Bill_Status<>'Refund' and APOS_BillPrint.Bill_Status<>'Finished' and APOS_BillPrint.Sett_Type='Bill' and APOS_Customer.Cust_TINNO<>''";
                        da = new SqlDataAdapter(q, con);
                        // Bound as @DPOS because this query names that column; pcode carries the
                        // same value in both branches.
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();
                        cryrpt.Load(reportpath + "GSTB2BREPORT.rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("HEADER", header);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                    if (type == "B2CL")
                    {
                        header = "SUMMARY FOR B2CL FROM " + frmdt + " TO " + todt;
                        // Applies the same amount rule and empty-tax-number rule as the Y-branch
                        // B2CL, with the filter on APOS_BillPrint.DPOS.
                        string q = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_Billing.ITYPE<>'N' and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session and APOS_BillPrint.DPOS=@DPOS and APOS_BillPrint.Date between @FromDate and @ToDate and (CASE WHEN IsNumeric(APOS_BillPrint.Amount)=1 THEN CAST(APOS_BillPrint.Amount AS float) ELSE 0 END)>250000 and APOS_BillPrint.Bill_Status<>'Cancelled' and APOS_BillPrint.Bill_Status<>'Refund' and APOS_BillPrint.Bill_Status<>'Finished' and APOS_BillPrint.Sett_Type='Bill' and NOT(APOS_Customer.Cust_TINNO)<>''";
                        da = new SqlDataAdapter(q, con);
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();
                        cryrpt.Load(reportpath + "GSTB2CLREPORT.rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("HEADER", header);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                    if (type == "B2CS")
                    {
                        header = "SUMMARY FOR B2CS FROM " + frmdt + " TO " + todt;
                        // Differs from the Y-branch B2CS in two ways. It returns only the rate,
                        // taxable, non-tax and cess columns, without the VAT, Tax_Code, ST_Value
                        // or VT_Value columns. It also filters on the bill header's status, date,
                        // DPOS and Sett_Type 'Bill' instead of the billing line's columns and Type
                        // 'Billed'. The amount and tax-number rules are the same.
                        string q = "SELECT APOS_Billing.VAT_Percentage,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_Billing.ITYPE<>'N' and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session and APOS_BillPrint.DPOS=@DPOS and APOS_BillPrint.Date between @FromDate and @ToDate and (CASE WHEN IsNumeric(APOS_BillPrint.Amount)=1 THEN CAST(APOS_BillPrint.Amount AS float) ELSE 0 END)<250000 and APOS_BillPrint.Bill_Status<>'Cancelled' and APOS_BillPrint.Bill_Status<>'Refund' and APOS_BillPrint.Bill_Status<>'Finished' and APOS_BillPrint.Sett_Type='Bill' and NOT(APOS_Customer.Cust_TINNO)<>''";
                        da = new SqlDataAdapter(q, con);
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();
                        cryrpt.Load(reportpath + "GSTB2CSREPORT.rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("HEADER",header);
                        cryrpt.SetParameterValue("GSTIN", TIN);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                    if (type == "HSN")
                    {
                        header = "SUMMARY FOR HSN FROM " + frmdt + " TO " + todt;
                        // This query has no bill-header join, so the DPOS filter is applied to
                        // APOS_Billing itself.
                        string q = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and APOS_Billing.DPOS=@DPOS and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(q, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();
                        cryrpt.Load(reportpath + "GSTHSNREPORT" + hsnfrmt + ".rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("HEADER", header);
                        cryrpt.SetParameterValue("GSTIN", TIN);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                    if (type == "HSN-B2B")
                    {
                        header = "SUMMARY FOR HSN-B2B FROM " + frmdt + " TO " + todt;
                        // The DPOS filter is on the billing line, while BInvoiceType still comes
                        // from the joined header.
                        string q = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.BInvoiceType FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm  INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and APOS_BillPrint.BInvoiceType='B2B' and APOS_Billing.DPOS=@DPOS and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(q, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();
                        cryrpt.Load(reportpath + "GSTHSNB2BREPORT" + hsnfrmt + ".rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("HEADER", header);
                        cryrpt.SetParameterValue("GSTIN", TIN);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                    if (type == "HSN-B2C")
                    {
                        header = "SUMMARY FOR HSN-B2C FROM " + frmdt + " TO " + todt;
                        // Keeps 'B2CL' and 'B2CS' headers and filters on the billing line's DPOS
                        // column.
                        string q = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.BInvoiceType FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and (APOS_BillPrint.BInvoiceType='B2CL' or APOS_BillPrint.BInvoiceType='B2CS') and APOS_Billing.DPOS=@DPOS and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(q, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();
                        cryrpt.Load(reportpath + "GSTHSNB2CREPORT" + hsnfrmt + ".rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("HEADER", header);
                        cryrpt.SetParameterValue("GSTIN", TIN);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                    if (type == "HSN-(B2B & B2C)")
                    {
                        header = "SUMMARY FOR HSN-(B2B & B2C) FROM " + frmdt + " TO " + todt;
                        // Uses no invoice-type filter, as in the Y branch, with DPOS taken from
                        // the billing line.
                        string q = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.BInvoiceType FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and APOS_Billing.DPOS=@DPOS and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(q, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();
                        cryrpt.Load(reportpath + "GSTHSNALLREPORT" + hsnfrmt + ".rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("HEADER", header);
                        cryrpt.SetParameterValue("GSTIN", TIN);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                    if (type == "CDNR")
                    {
                        header = "SUMMARY FOR CDNR FROM " + frmdt + " TO " + todt;
                        // Filters on the credit header's DPOS column. The joins and the status
                        // rules match the Y-branch CDNR query.
                        string q = "SELECT  APOS_PurchaseMaster.UOM, APOS_PurchaseMaster.HSN, APOS_CreditPrint.Bill_No, APOS_CreditPrint.Amount, APOS_CreditPrint.SubTotal, APOS_CreditPrint.OInvoice, APOS_Credit.Item_Code, APOS_Credit.Item_Description, APOS_Credit.Quantity, APOS_Credit.SubTotal AS Expr1, APOS_Credit.Discount_Percentage, APOS_Credit.Rate, APOS_Credit.VAT_Percentage, APOS_Credit.Discount, APOS_Credit.Item_Rate, APOS_Credit.VAT, APOS_Credit.Taxable_Amt, APOS_Credit.NonTax_Amt, APOS_Credit.NetAmount, APOS_Credit.Tax_Code, APOS_Credit.VT, APOS_Credit.CessAmt,APOS_Credit.VT_Value, APOS_Credit.ST, APOS_Credit.ST_Value, APOS_Credit.MRP, APOS_CreditPrint.Bill_Status, APOS_CreditPrint.Date, APOS_CreditPrint.OInvDate,APOS_CreditPrint.OInvAmt,APOS_CreditPrint.RID,APOS_CreditPrint.Sett_Mode, APOS_CreditPrint.Round_Value, APOS_CreditPrint.Cust_Code, APOS_Customer.Title, APOS_Customer.Cust_Name, APOS_Customer.Cust_Address, APOS_Customer.Cust_City, APOS_Customer.Cust_Locality, APOS_Customer.Cust_State, APOS_Customer.Cust_StateCode, APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_Customer.Cust_StateType,APOS_Customer.Cust_Country, APOS_Customer.Cust_MobileNo, APOS_Customer.Cust_EmailId, APOS_Customer.Cust_Identifier, APOS_Customer.Cust_TINNO FROM APOS_Credit INNER JOIN APOS_PurchaseMaster ON APOS_Credit.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Credit.Location=APOS_PurchaseMaster.Location and APOS_Credit.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_CreditPrint ON APOS_Credit.Bill_No = APOS_CreditPrint.Bill_No and APOS_Credit.POS_Code=APOS_CreditPrint.POS_Code and APOS_Credit.Session=APOS_CreditPrint.Session and APOS_Credit.Firm=APOS_CreditPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Credit.POS_Code=APOS_SaleInfo.POS_Code and APOS_Credit.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Credit.Item_Code=APOS_Item_Master.Item_Code and APOS_Credit.POS_Code=APOS_Item_Master.POS_Code Inner Join APOS_Customer on APOS_Credit.Cust_Code=APOS_Customer.Cust_Code where APOS_Credit.ITYPE<>'N' and APOS_CreditPrint.Firm=@Firm and APOS_CreditPrint.Session=@Session and APOS_CreditPrint.DPOS=@DPOS and APOS_CreditPrint.Date between @FromDate and @ToDate and APOS_CreditPrint.Bill_Status<>'Cancelled' and APOS_CreditPrint.Bill_Status<>'Refund' and APOS_CreditPrint.Bill_Status<>'Finished'";
                        da = new SqlDataAdapter(q, con);
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryrpt = new ReportDocument();
                        cryrpt.Load(reportpath + "GSTR1CDNR.rpt");
                        cryrpt.SetDataSource(dt);
                        cryrpt.SetParameterValue("FIRM", firm);
                        cryrpt.SetParameterValue("HEADER", header);
                        crystalReportViewer1.ReportSource = cryrpt;
                    }
                }
            }
            catch (SqlException ex)
            {
                // Database errors, such as a table or column missing from the firm database, show
                // their message and leave the viewer without a report.
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                // Every other failure, including unparsable dates, a missing .rpt file or a
                // parameter the layout does not declare, is reported in the same way.
                MessageBox.Show(ex.Message);
            }
            finally
            { con.Close(); }
        }

        /// <summary>
        /// KeyPreview is on, so Escape reaches the form even while the viewer has focus. Any other
        /// key passes through to the viewer unchanged.
        /// </summary>
        private void GSTB2B_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Only OK closes the form; Cancel or dismissing the box keeps the report open.
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    this.Close();
                }
            }
        }       
    }
}
