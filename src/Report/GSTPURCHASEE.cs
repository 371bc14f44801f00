/*
 * Shows one of four GST purchase summaries in a Crystal Reports viewer. The caller passes the
 * filter values through DATA before the form loads. On Load, the form reads the firm's TIN and the
 * report folder over the master connection. It then opens a connection for the chosen firm and
 * session, picks a SQL query by the type string, fills a DataTable and binds it to the matching
 * .rpt file along with FIRM and HEADER parameters. The types recognised are B2B, B2BUR, CDNR and
 * HSN; any other value leaves the viewer empty, and errors are shown in message boxes.
 */
namespace POS.Report
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;
    using CrystalDecisions.Windows.Forms;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The form holds all its state in fields: DATA fills the filter values, and GSTPURCHASEE_Load
    /// reads them once to build the report.
    /// </summary>
    public class GSTPURCHASEE : Form
    {
        /// <summary>
        /// Gives the connection for the firm and session. It is initialised only inside
        /// GSTPURCHASEE_Load, because it needs the firm and session that DATA sets.
        /// </summary>
        private DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Title passed to the report as its HEADER parameter, rebuilt by whichever type branch
        /// runs.
        /// </summary>
        private string header;
        /// <summary>
        /// Gives the master connection, initialised in the constructor, where AUTO_Firm and
        /// APOS_ReportPath are read.
        /// </summary>
        private DataMAccess dmac = new DataMAccess();
        private DataSet dsRPTPATH;
        private IContainer components;
        private CrystalReportViewer crystalReportViewer1;
        /// <summary>
        /// Built from dmac's connection string and used only for the firm TIN and report-path
        /// lookups, never for the report queries.
        /// </summary>
        private SqlConnection mcon;
        private string TIN = "";
        private string def;
        /// <summary>
        /// One adapter field, replaced before each query, so it holds only the most recent command.
        /// </summary>
        private SqlDataAdapter da;
        private DataTable dt;
        private string frmdt;
        /// <summary>
        /// Replaced in GSTPURCHASEE_Load by a connection on dlac's string; every report query runs
        /// on it.
        /// </summary>
        private SqlConnection con = new SqlConnection();
        private DataSet ds;
        private string firm;
        private string pcode;
        /// <summary>
        /// Folder prefix for the .rpt files. It is joined to the file name without a separator, so
        /// a stored value must end with a backslash.
        /// </summary>
        private string reportpath = "";
        private string session;
        private string todt;
        private string type;

        public GSTPURCHASEE()
        {
            // CreateConnection has to run first, because the next line reads dmac.SqlCon to copy
            // its connection string.
            this.dmac.CreateConnection();
            mcon = new SqlConnection(this.dmac.SqlCon.ConnectionString);
            this.InitializeComponent();
            // Hands the viewer to ShownReport.Close whenever the form closes, whether by Esc, the
            // title bar or code.
            this.FormClosed += (s, ev) => ShownReport.Close(crystalReportViewer1);
        }
        /// <summary>
        /// Call this before the form is shown, because Load reads these fields only once. Note that
        /// the argument order (from, to, type, session, firm, location, def) differs from the field
        /// order, so ssn goes to session, fm to firm and pos to pcode.
        /// </summary>
        public void DATA(string frm, string to, string tp, string ssn, string fm, string pos, string pdef)
        {
            this.frmdt = frm;
            this.todt = to;
            this.type = tp;
            this.firm = fm;
            this.session = ssn;
            this.pcode = pos;
            this.def = pdef;
        }

        private void GSTPURCHASEE_KeyDown(object sender, KeyEventArgs e)
        {
            // Esc reaches this handler even while the viewer has focus, because
            // InitializeComponent sets KeyPreview. Only OK in the prompt closes the form; Cancel
            // keeps it open.
            if (e.KeyCode == Keys.Escape) {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK) {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Runs once as the form loads. First the lookups run, then exactly one type branch, since
        /// the type values are distinct exact strings and the comparison is case-sensitive, so
        /// "b2b" matches nothing.
        /// </summary>
        private void GSTPURCHASEE_Load(object sender, EventArgs e)
        {
            try {
                // Points dlac at the firm's and session's data, and the next line copies its
                // connection string into con for the report queries.
                this.dlac.CreateConnection(this.firm, this.session);
                this.con = new SqlConnection(this.dlac.SqlCon.ConnectionString);
                // A parameterised lookup by company name. If no row matches, TIN keeps its initial
                // empty string.
                string X = "select TIN_No from AUTO_Firm where Company_Name=@Firm";
                this.da = new SqlDataAdapter(X, this.mcon);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "AUTO_Firm");
                // Only the first matching row is used if several firms share the name.
                if (this.ds.Tables["AUTO_Firm"].Rows.Count > 0) {
                    TIN = this.ds.Tables["AUTO_Firm"].Rows[0]["TIN_No"].ToString();
                }

                // Only the first row of APOS_ReportPath counts. A DBNull value becomes "" through
                // ToString, so a null column also falls back to the default folder.
                string path = "select ReportPath from APOS_ReportPath";
                this.da = new SqlDataAdapter(path, this.mcon);
                this.dsRPTPATH = new DataSet();
                this.da.Fill(this.dsRPTPATH, "APOS_ReportPath");
                if (this.dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0) {
                    // For example, a stored "D:\Reports" gives "D:\ReportsGSTR2B2B.rpt" when
                    // joined below, which is why the trailing backslash matters.
                    this.reportpath = string.IsNullOrEmpty(this.dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : this.dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else {
                    // With no row at all, the same default folder as the empty-value case applies.
                    this.reportpath = @"C:\NORVENO\";
                }

                //IF TYPE==B2B
                if (this.type == "B2B") {

                    // The from and to strings are put into the title exactly as DATA received
                    // them.
                    this.header = "SUMMARY FOR B2B FROM " + frmdt + " TO " + todt;
                    // Purchase lines are joined to their invoice totals on reference, location,
                    // session and firm, and then to the supplier. A row appears only when the
                    // supplier's RegType is exactly 'REGULAR' and LST_No is non-empty (NULL fails
                    // <> '' too). SQL Server reads the date strings with style 103,
                    // day/month/year, and BETWEEN includes both ends.
                    string cmdtext = @"SELECT APOS_PurchaseNonEntry.S_No, APOS_PurchaseNonEntry.Location, APOS_PurchaseNonEntry.Pur_EntryNo, APOS_PurchaseNonEntry.Reference_No, 
                         APOS_PurchaseNonEntry.Date, APOS_PurchaseNonEntry.Expiry_Date, APOS_PurchaseNonEntry.Free_Qty, APOS_PurchaseNonEntry.Batch_No, 
                         APOS_PurchaseNonEntry.Item_Code, APOS_PurchaseNonEntry.Item_Description, APOS_PurchaseNonEntry.UOM, APOS_PurchaseNonEntry.Rate, APOS_PurchaseNonEntry.Quantity, 
                         APOS_PurchaseNonEntry.Amount, APOS_PurchaseNonEntry.Tax, APOS_PurchaseNonEntry.Supplier_Code, APOS_PurchaseNonEntry.Supplier_Name, 
                         APOS_PurchaseNonEntry.Employee_Code, APOS_PurchaseNonEntry.Employee_Name,APOS_PurchaseNonEntry.VT_Value,APOS_PurchaseNonEntry.ST_Value,
                         APOS_PENonTotal.VAT,APOS_PENonTotal.VT1,APOS_PENonTotal.VT4,APOS_PENonTotal.ST1,APOS_PENonTotal.VT12,APOS_PENonTotal.ST2,APOS_PENonTotal.VT5,
                         APOS_PENonTotal.VT14,APOS_PENonTotal.ST14,APOS_PENonTotal.IGST5,APOS_PENonTotal.IGST12,APOS_PENonTotal.IGST18,APOS_PENonTotal.IGST28, 
                         APOS_PENonTotal.Amount AS Expr1,APOS_PENonTotal.TaxPayable,APOS_PENonTotal.Eligible, APOS_PurchaseNonEntry.DiscAmt, APOS_PurchaseNonEntry.DiscPer, 
                         APOS_PurchaseNonEntry.CessAmt, APOS_PurchaseNonEntry.Tax_Amt, APOS_PurchaseNonEntry.Pur_Cost, APOS_PurchaseNonEntry.Cal_Amt, APOS_PurchaseNonEntry.Cal_Vat,
                         APOS_Supplier_Master.StateCode,APOS_PENonTotal.Amount as Expr1,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType,
                         APOS_Supplier_Master.SuppType,APOS_Supplier_Master.LST_No FROM APOS_PurchaseNonEntry INNER JOIN 
                         APOS_PENonTotal on APOS_PurchaseNonEntry.Reference_No=APOS_PENonTotal.Reference_No and APOS_PurchaseNonEntry.Location=APOS_PENonTotal.Location and 
                         APOS_PurchaseNonEntry.Session=APOS_PENonTotal.Session and APOS_PurchaseNonEntry.Firm=APOS_PENonTotal.Firm 
                         INNER JOIN 
                         APOS_Supplier_Master on APOS_PurchaseNonEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code 
                         where APOS_PurchaseNonEntry.Location=@Location and APOS_PurchaseNonEntry.Date between Convert(DateTime,@FRMDT,103) and Convert(DateTime,@TODT,103) and APOS_PurchaseNonEntry.Session=@Session and "+
                         "APOS_PurchaseNonEntry.Firm=@Firm and APOS_Supplier_Master.RegType='REGULAR' and APOS_Supplier_Master.LST_No<>''";
                    // The report query runs on con, the firm and session connection, not on the
                    // master connection mcon.
                    this.da = new SqlDataAdapter(cmdtext, this.con);
                    this.da.SelectCommand.Parameters.AddWithValue("@Location", this.pcode ?? "");
                    // Null filter strings become "" so each parameter has a value. An empty date
                    // string, under Convert with style 103, becomes SQL Server's base date rather
                    // than failing.
                    this.da.SelectCommand.Parameters.AddWithValue("@FRMDT", this.frmdt ?? "");
                    this.da.SelectCommand.Parameters.AddWithValue("@TODT", this.todt ?? "");
                    this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session ?? "");
                    // Firm gets no null substitution, unlike the other four parameters.
                    this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                    this.dt = new DataTable();
                    // Fill opens and closes con itself if it is closed, so no explicit Open is
                    // needed.
                    this.da.Fill(this.dt);

                    ReportDocument cryRpt = new ReportDocument();
                    // The file name is appended to reportpath directly. If the file is missing,
                    // Load throws, and the general catch below shows the message.
                    cryRpt.Load(this.reportpath + @"GSTR2B2B.rpt");
                    cryRpt.SetDataSource(this.dt);
                    // "FIRM" and "HEADER" must match the parameter names defined inside each .rpt
                    // file.
                    cryRpt.SetParameterValue("FIRM", this.firm);
                    cryRpt.SetParameterValue("HEADER", this.header);
                    // Assigning ReportSource is what makes the viewer render. Without it the form
                    // stays blank.
                    this.crystalReportViewer1.ReportSource = cryRpt;
                }

                //IF TYPE==B2BUR
                if (this.type == "B2BUR") {
                    this.header = "SUMMARY FOR B2BUR FROM " + this.frmdt + " TO " + this.todt;
                    // Same columns and joins as B2B, but the supplier filter keeps only rows whose
                    // LST_No is NULL or empty, ignoring RegType. So a supplier with an LST_No
                    // whose RegType is not 'REGULAR' shows in neither B2B nor B2BUR.
                    string cmdtext = @"SELECT APOS_PurchaseNonEntry.S_No, APOS_PurchaseNonEntry.Location, APOS_PurchaseNonEntry.Pur_EntryNo, APOS_PurchaseNonEntry.Reference_No, APOS_PurchaseNonEntry.Date, 
                        APOS_PurchaseNonEntry.Expiry_Date, APOS_PurchaseNonEntry.Free_Qty, APOS_PurchaseNonEntry.Batch_No, APOS_PurchaseNonEntry.Item_Code, APOS_PurchaseNonEntry.Item_Description, 
                        APOS_PurchaseNonEntry.UOM, APOS_PurchaseNonEntry.Rate, APOS_PurchaseNonEntry.Quantity, APOS_PurchaseNonEntry.Amount, APOS_PurchaseNonEntry.Tax, APOS_PurchaseNonEntry.Supplier_Code, 
                        APOS_PurchaseNonEntry.Supplier_Name, APOS_PurchaseNonEntry.Employee_Code, APOS_PurchaseNonEntry.Employee_Name,APOS_PurchaseNonEntry.VT_Value,APOS_PurchaseNonEntry.ST_Value, 
                        APOS_PENonTotal.VAT,APOS_PENonTotal.VT1,APOS_PENonTotal.VT4,APOS_PENonTotal.ST1,APOS_PENonTotal.VT12,APOS_PENonTotal.ST2,APOS_PENonTotal.VT5,APOS_PENonTotal.VT14,APOS_PENonTotal.ST14,
                        APOS_PENonTotal.IGST5,APOS_PENonTotal.IGST12,APOS_PENonTotal.IGST18,APOS_PENonTotal.IGST28, 
                        APOS_PENonTotal.Amount AS Expr1,APOS_PENonTotal.TaxPayable,
                        APOS_PENonTotal.Eligible, APOS_PurchaseNonEntry.DiscAmt, APOS_PurchaseNonEntry.DiscPer, APOS_PurchaseNonEntry.CessAmt, APOS_PurchaseNonEntry.Tax_Amt, APOS_PurchaseNonEntry.Pur_Cost, 
                        APOS_PurchaseNonEntry.Cal_Amt, APOS_PurchaseNonEntry.Cal_Vat,APOS_Supplier_Master.StateCode,APOS_PENonTotal.Amount as Expr1,APOS_Supplier_Master.StateType,
                        APOS_Supplier_Master.RegType,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.LST_No FROM APOS_PurchaseNonEntry 
                        INNER JOIN APOS_PENonTotal on APOS_PurchaseNonEntry.Reference_No=APOS_PENonTotal.Reference_No and 
                        APOS_PurchaseNonEntry.Location=APOS_PENonTotal.Location and APOS_PurchaseNonEntry.Session=APOS_PENonTotal.Session and APOS_PurchaseNonEntry.Firm=APOS_PENonTotal.Firm 
                        INNER JOIN 
                        APOS_Supplier_Master on APOS_PurchaseNonEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code where 
                        APOS_PurchaseNonEntry.Location=@Location and APOS_PurchaseNonEntry.Date between Convert(DateTime,@FRMDT,103) and Convert(DateTime,@TODT,103) and APOS_PurchaseNonEntry.Session=@Session " +
                        "and APOS_PurchaseNonEntry.Firm=@Firm and isNULL(APOS_Supplier_Master.LST_No,'')=''";
                    this.da = new SqlDataAdapter(cmdtext, this.con);
                    this.da.SelectCommand.Parameters.AddWithValue("@Location", this.pcode ?? "");
                    this.da.SelectCommand.Parameters.AddWithValue("@FRMDT", this.frmdt ?? "");
                    this.da.SelectCommand.Parameters.AddWithValue("@TODT", this.todt ?? "");
                    this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session ?? "");
                    this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                    this.dt = new DataTable();
                    this.da.Fill(this.dt);
                    ReportDocument document2 = new ReportDocument();
                    // Same binding steps as B2B, but against the unregistered-supplier layout
                    // file.
                    document2.Load(this.reportpath + @"GSTR2B2BUR.rpt");
                    document2.SetDataSource(this.dt);
                    document2.SetParameterValue("FIRM", this.firm);
                    document2.SetParameterValue("HEADER", this.header);
                    this.crystalReportViewer1.ReportSource = document2;
                }

                //IF TYPE==CDNR
                if (this.type == "CDNR") {
                    this.header = "SUMMARY FOR CDNR FROM " + this.frmdt + " TO " + this.todt;
                    // Return lines are joined to the supplier and to the return totals on
                    // reference, location (POS_Code against Location), session and firm. Only
                    // suppliers with a non-empty LST_No are kept. Here @FRMDT and @TODT are
                    // compared as DateTime values, with no Convert style 103.
                    string cmdtext = @"select APOS_Return.S_No,APOS_Return.POS_Code,APOS_Return.Reference_No,APOS_Return.Date,
                        APOS_Return.Supplier_Code,APOS_Return.Supplier_Name,APOS_Return.Remark,APOS_Return.Item_Code,APOS_Return.Item_Description,
                        APOS_Return.Unit,APOS_Return.Rate,APOS_Return.Quantity,APOS_Return.Amount,APOS_Return.Tax,APOS_Return.Cal_Vat,
                        APOS_Return.Cal_Amt,APOS_Return.Pur_Cost,APOS_Return.Tax_Amt,APOS_Return.DiscPer,APOS_Return.DiscAmt,
                        APOS_Return.NonTax_Amt,APOS_Return.Firm,APOS_Return.Session,APOS_Return.VT,APOS_Return.VT_Value,APOS_Return.ST,APOS_Return.ST_Value,
                        APOS_Return.MRP,APOS_Return.CessPer,APOS_Return.CessAmt,APOS_Supplier_Master.Supplier_Name as Expr1,APOS_Supplier_Master.Designation,
                        APOS_Supplier_Master.Address,APOS_Supplier_Master.CityName,APOS_Supplier_Master.StateName,APOS_Supplier_Master.CountryName,
                        APOS_Supplier_Master.PinCode,APOS_Supplier_Master.PhoneNo,APOS_Supplier_Master.MobileNo,APOS_Supplier_Master.Fax,APOS_Supplier_Master.EmailId,
                        APOS_Supplier_Master.LST_No,APOS_Supplier_Master.LST_Date,APOS_Supplier_Master.StateCode,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.RegType,
                        APOS_Supplier_Master.StateType,APOS_RTotal.PurInvoice,APOS_RTotal.PurInvDate,APOS_RTotal.PurInvAmt,APOS_RTotal.DNNo,APOS_RTotal.Eligible,
                        APOS_RTotal.Amount as Expr2,
                        APOS_RTotal.RID,APOS_RTotal.TaxableAmt,APOS_RTotal.VAT 
                        from APOS_Return INNER JOIN APOS_Supplier_Master on APOS_Return.Supplier_Code=APOS_Supplier_Master.Supplier_Code 
                        INNER JOIN APOS_RTotal on APOS_Return.Reference_No=APOS_RTotal.Reference_No and APOS_Return.POS_Code=APOS_RTotal.Location
                        and APOS_Return.Session=APOS_Rtotal.Session and APOS_Return.Firm=APOS_RTotal.Firm
                         where APOS_Return.POS_Code=@Location and APOS_Return.Date between @FRMDT and @TODT 
                        and APOS_Return.Session=@Session and APOS_Return.Firm=@Firm and APOS_Supplier_Master.LST_No<>''";
                    this.da = new SqlDataAdapter(cmdtext, this.con);
                    // Unlike the other branches, these values go in as they stand, without
                    // null-to-"" substitution.
                    this.da.SelectCommand.Parameters.AddWithValue("@Location", this.pcode);
                    // The dates are parsed on the client with the current culture rather than
                    // style 103. A string the culture cannot parse throws FormatException, which
                    // the general catch reports.
                    this.da.SelectCommand.Parameters.AddWithValue("@FRMDT", Convert.ToDateTime(this.frmdt));
                    this.da.SelectCommand.Parameters.AddWithValue("@TODT", Convert.ToDateTime(this.todt));
                    this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
                    this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                    this.dt = new DataTable();
                    // The result has both supplier name columns, with the master's copy renamed
                    // Expr1 and the totals amount renamed Expr2.
                    this.da.Fill(this.dt);
                    ReportDocument document3 = new ReportDocument();
                    document3.Load(this.reportpath + @"GSTR2CDNR.rpt");
                    document3.SetDataSource(this.dt);
                    document3.SetParameterValue("FIRM", this.firm);
                    document3.SetParameterValue("HEADER", this.header);
                    this.crystalReportViewer1.ReportSource = document3;
                }

                //IF TYPE==HSN

                if (this.type == "HSN") {
                    this.header = "SUMMARY FOR HSN FROM " + this.frmdt + " TO " + this.todt;
                    // Same purchase columns as B2B plus NonTax_Amt and HSN. There is no supplier
                    // registration filter. The extra inner join to APOS_PurchaseMaster on item,
                    // location and firm drops lines with no master row, and it repeats a line once
                    // for each matching master row.
                    string cmdtext = @"SELECT APOS_PurchaseNonEntry.S_No, APOS_PurchaseNonEntry.Location, APOS_PurchaseNonEntry.Pur_EntryNo, APOS_PurchaseNonEntry.Reference_No, 
                        APOS_PurchaseNonEntry.Date, APOS_PurchaseNonEntry.Expiry_Date, APOS_PurchaseNonEntry.Free_Qty, APOS_PurchaseNonEntry.Batch_No, APOS_PurchaseNonEntry.Item_Code, 
                        APOS_PurchaseNonEntry.Item_Description, APOS_PurchaseNonEntry.UOM, APOS_PurchaseNonEntry.Rate, APOS_PurchaseNonEntry.Quantity, APOS_PurchaseNonEntry.Amount, 
                        APOS_PurchaseNonEntry.Tax, APOS_PurchaseNonEntry.Supplier_Code, APOS_PurchaseNonEntry.Supplier_Name, APOS_PurchaseNonEntry.Employee_Code, APOS_PurchaseNonEntry.Employee_Name,
                        APOS_PurchaseNonEntry.VT_Value,APOS_PurchaseNonEntry.ST_Value,APOS_PurchaseNonEntry.NonTax_Amt, APOS_PENonTotal.VAT,APOS_PENonTotal.VT1,APOS_PENonTotal.VT4,
                        APOS_PENonTotal.ST1,APOS_PENonTotal.VT12,APOS_PENonTotal.ST2,APOS_PENonTotal.VT5,APOS_PENonTotal.VT14,APOS_PENonTotal.ST14,APOS_PENonTotal.IGST5,
                        APOS_PENonTotal.IGST12,APOS_PENonTotal.IGST18,APOS_PENonTotal.IGST28, 
                        APOS_PENonTotal.Amount AS Expr1,
                        APOS_PENonTotal.TaxPayable, APOS_PurchaseNonEntry.DiscAmt, APOS_PurchaseNonEntry.DiscPer, APOS_PurchaseNonEntry.CessAmt, APOS_PurchaseNonEntry.Tax_Amt, APOS_PurchaseNonEntry.Pur_Cost, APOS_PurchaseNonEntry.Cal_Amt, APOS_PurchaseNonEntry.Cal_Vat,
                        APOS_Supplier_Master.StateCode,APOS_PENonTotal.Amount as Expr1,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.SuppType,
                        APOS_Supplier_Master.LST_No,APOS_PurchaseMaster.HSN FROM APOS_PurchaseNonEntry INNER JOIN 
                        APOS_PENonTotal on APOS_PurchaseNonEntry.Reference_No=APOS_PENonTotal.Reference_No and APOS_PurchaseNonEntry.Location=APOS_PENonTotal.Location and 
                        APOS_PurchaseNonEntry.Session=APOS_PENonTotal.Session and APOS_PurchaseNonEntry.Firm=APOS_PENonTotal.Firm 
                        INNER JOIN 
                        APOS_Supplier_Master on APOS_PurchaseNonEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code INNER JOIN 
                        APOS_PurchaseMaster on APOS_PurchaseNonEntry.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_PurchaseNonEntry.Location=APOS_PurchaseMaster.Location and 
                        APOS_PurchaseNonEntry.Firm=APOS_PurchaseMaster.Firm where APOS_PurchaseNonEntry.Location=@Location and APOS_PurchaseNonEntry.Date between Convert(DateTime,@FRMDT,103) and Convert(DateTime,@TODT,103) and " +
                        "APOS_PurchaseNonEntry.Session=@Session and APOS_PurchaseNonEntry.Firm=@Firm";
                    this.da = new SqlDataAdapter(cmdtext, this.con);
                    this.da.SelectCommand.Parameters.AddWithValue("@Location", this.pcode ?? "");
                    this.da.SelectCommand.Parameters.AddWithValue("@FRMDT", this.frmdt ?? "");
                    this.da.SelectCommand.Parameters.AddWithValue("@TODT", this.todt ?? "");
                    this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session ?? "");
                    this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                    this.dt = new DataTable();
                    this.da.Fill(this.dt);
                    ReportDocument document = new ReportDocument();
                    // The HSN rows are shown through their own layout file with the same two
                    // parameters.
                    document.Load(this.reportpath + @"GSTR2HSN.rpt");
                    document.SetDataSource(this.dt);
                    document.SetParameterValue("FIRM", this.firm);
                    document.SetParameterValue("HEADER", this.header);
                    this.crystalReportViewer1.ReportSource = document;
                }
            }
            catch (SqlException exception) {
                // Database errors are only shown in a message box, and the form stays open with
                // whatever the viewer already had.
                MessageBox.Show(exception.Message);
            }
            catch (Exception exception2) {
                MessageBox.Show(exception2.Message);
            }
            finally {
                // Runs on success and on error. Closing con, even if it is already closed, leaves
                // no report connection open after Load.
                this.con.Close();
            }
        }

        /// <summary>
        /// Releases designer components when disposing; everything else is left to the base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the full-window viewer without close or refresh buttons or a tool panel. It also
        /// sets KeyPreview so Esc is seen, and wires the Load and KeyDown handlers that drive the
        /// form.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GSTPURCHASEE));
            this.crystalReportViewer1 = new CrystalReportViewer();
            this.SuspendLayout();
            this.crystalReportViewer1.ActiveViewIndex = -1;
            this.crystalReportViewer1.BorderStyle = BorderStyle.FixedSingle;
            this.crystalReportViewer1.Cursor = Cursors.Default;
            this.crystalReportViewer1.Dock = DockStyle.Fill;
            this.crystalReportViewer1.Location = new Point(0, 0);
            this.crystalReportViewer1.Name = "crystalReportViewer1";
            this.crystalReportViewer1.ShowCloseButton = false;
            this.crystalReportViewer1.ShowLogo = false;
            this.crystalReportViewer1.ShowRefreshButton = false;
            this.crystalReportViewer1.Size = new Size(0x14b, 0x11a);
            this.crystalReportViewer1.TabIndex = 0;
            this.crystalReportViewer1.ToolPanelView = ToolPanelViewType.None;
            this.AutoScaleDimensions = new SizeF(7f, 14f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(0x14b, 0x11a);
            this.Controls.Add(this.crystalReportViewer1);
            this.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.KeyPreview = true;
            this.Name = "GSTPURCHASEE";
            this.Text = "GST PURCHASE REPORT(E)";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.GSTPURCHASEE_Load);
            this.KeyDown += new KeyEventHandler(this.GSTPURCHASEE_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
