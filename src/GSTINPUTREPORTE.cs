/*
 * Collects a location, a GST return section and a date range, then either hands them to a viewer
 * form or exports the matching purchase and return data as CSV files. Load parses session, firm
 * and a starting date out of the owner form's title, connects to that firm's database, fills the
 * location list, and reads the report folder and the export folder. The OK button passes the
 * selections through a delegate to a new GSTPURCHASEE form. The excel button runs one or all of
 * four query, Crystal Reports CSV export and header-row steps. For ALL it then merges every CSV in
 * the export folder into one workbook through OLE DB. The button handlers read firm, session, path
 * and reportpath from fields that only a successful Load sets, so Load has to finish without error
 * first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using POS.Class;
using CrystalDecisions.Windows.Forms;
using POS.Report;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports;
namespace POS
{
    public partial class GSTINPUTREPORTE : Form
    {
        /// <summary>
        /// Connection to the firm-and-session database. It has no connection string until Load
        /// swaps in the one dlac builds, so any query sent through it before a successful Load
        /// fails and ends in the handler's catch.
        /// </summary>
        SqlConnection con = new SqlConnection();
        /// <summary>
        /// Connection to the shared master database. The constructor builds it from dmac's
        /// connection string, and it serves the report-folder lookup and the firm's TIN lookup.
        /// </summary>
        SqlConnection mcon;
        /// <summary>
        /// CreateConnection has to run on dmac before its SqlCon is read; the constructor keeps
        /// that order.
        /// </summary>
        DataMAccess dmac = new DataMAccess();
        /// <summary>
        /// dlac is handed the firm and session parsed in Load before its SqlCon is read.
        /// </summary>
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Reused for every query in this form. Each step creates a new adapter and assigns it
        /// here, so no parameters carry over from one query to the next.
        /// </summary>
        SqlDataAdapter da;
        DataSet ds;
        /// <summary>
        /// Holds the rows read from APOS_ReportPath; only the first row is used.
        /// </summary>
        DataSet dsRPTPATH;
        DataTable dt;
        /// <summary>
        /// Passed unchanged as the last argument to the viewer form; nothing in this form changes
        /// it.
        /// </summary>
        string def = "N";
        /// <summary>
        /// frmdt, todt, type and poscode are refilled from the controls on every button click, so
        /// they always match what is on screen at that moment and not at Load.
        /// </summary>
        string frmdt;
        string todt;
        string type;
        /// <summary>
        /// session and firm are set only in Load, from the owner's title, and every firm-database
        /// query filters on them.
        /// </summary>
        string session;
        string firm;
        string poscode;
        string mname;
        /// <summary>
        /// Firm TIN read from the master database by the excel button; it keeps its previous value
        /// when no firm row matches.
        /// </summary>
        string TIN;
        /// <summary>
        /// path is the export folder read from SETTING.ini. File names are appended to it with no
        /// separator, so it has to end with a backslash for the files to land inside the folder.
        /// getpath is a copy taken just before each export.
        /// </summary>
        string header, path = "", getpath = "";
        /// <summary>
        /// line is a field so that MCSVICSV's catch can show the last CSV line it read. reportpath
        /// is the folder that holds the .rpt layouts and SETTING.ini.
        /// </summary>
        string line, reportpath = "";
        /// <summary>
        /// GSTPURCHASEE.DATA must have exactly this signature because btnOK_Click assigns it to
        /// this type. The argument order is from date, to date, report type, session, firm,
        /// location, then the def flag.
        /// </summary>
        public delegate void delPASSDATA(string frm, string to, string tp, string ssn, string fm, string pcode, string pdef);
        public GSTINPUTREPORTE()
        {
            // The master connection is built before the controls exist, so mcon already has a
            // connection string when Load queries APOS_ReportPath.
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        /// <summary>
        /// Runs once when the form opens, and Owner must already be set. Any exception aborts the
        /// rest of the steps, and the message box shows it.
        /// </summary>
        private void GSTINPUTREPORTE_Load(object sender, EventArgs e)
        {

            try
            {
                // Session is the first "digits-digits" run found after the first "--" in the
                // owner's title; for example, text containing "7-8" there gives session "7-8". If
                // "--" is absent, IndexOf returns -1, so the search starts at index 0 and covers
                // the whole title. Firm is the text between "->" and the first "-@-" that follows,
                // with spaces trimmed. A title without these markers yields empty strings, not an
                // error.
                string frm = Owner.Text; string sfm = frm.Substring(frm.IndexOf("--") + 1); Regex r1 = new Regex(@"(\d+)[-](\d+)"); Match mch = r1.Match(sfm); session = mch.Value; string pattern = @"->(.*?)-@-"; Match match = Regex.Match(frm, pattern); firm = match.Groups[1].Value.Trim();
                // This replaces the empty field connection with one for the parsed firm and
                // session. All later firm-data queries go through con.
                dlac.CreateConnection(firm, session); con = new SqlConnection(dlac.SqlCon.ConnectionString);
                // The first "digits/digits/digits" run in the title is parsed by
                // Convert.ToDateTime under the current culture and placed in both pickers, so the
                // range starts as a single day. If nothing matches, the empty string throws
                // FormatException. The catch shows it, and the location list, reportpath and path
                // are then never set.
                Regex r = new Regex(@"(\d+)[/](\d+)[/](\d+)"); Match M = r.Match(frm); dateFROM.Value = Convert.ToDateTime(M.Value); dateTO.Value = Convert.ToDateTime(M.Value); mname = System.Environment.MachineName;

                // Fill opens and closes con by itself when con is closed, so no explicit Open is
                // needed for this query.
                string adm = @"select Location from APOS_DefaultLocation where Default_Set='True' and Firm=@Firm"; da = new SqlDataAdapter(adm, con); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); ds = new DataSet(); da.Fill(ds, "APOS_DefaultLocation");
                // The list is bound only when a default location exists. Otherwise cmbPOS stays
                // empty, its Text is empty, and later queries filter on an empty location.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Non-default locations are merged after the default row, so row 0 is the
                    // default and SelectedIndex 0 preselects it. The added "All Location" column
                    // copies Location and is what the list displays. The second loop only touches
                    // rows that are still blank after the first.
                    string adm1 = @"select Location from APOS_DefaultLocation where Default_Set='False' and Firm=@Firm"; da = new SqlDataAdapter(adm1, con); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); DataSet ds1 = new DataSet(); con.Open(); da.Fill(ds1, "APOS_DefaultLocation"); con.Close(); ds.Tables[0].Merge(ds1.Tables[0]); ds.Tables[0].Columns.Add("All Location", typeof(String)); foreach (DataRow dr in ds.Tables[0].Rows) { dr["All Location"] = dr["Location"].ToString(); } foreach (DataRow dr in ds.Tables[0].Rows) { if (dr["All Location"].ToString() == "") { dr["All Location"] = dr["Location"].ToString(); } } cmbPOS.DataSource = ds.Tables[0]; cmbPOS.DisplayMember = "All Location"; cmbPOS.SelectedIndex = 0;
                }

                // The report folder comes from the master database, not the firm database.
                string sql = @"select ReportPath from APOS_ReportPath"; da = new SqlDataAdapter(sql, mcon); dsRPTPATH = new DataSet(); da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // Only the first row counts. A blank value falls back to the fixed folder,
                    // which ends in a backslash because file names are appended to reportpath
                    // directly.
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    // With no row at all, the same fixed folder is used.
                    reportpath = @"C:\NORVENO\";
                }

                // Key PATHGSTR2 in section SP of SETTING.ini, found in the report folder, gives
                // the export folder that both the CSV exports and the workbook merge use.
                var getpatt = new IniFile(reportpath + "SETTING.ini"); path = getpatt.IniReadValue("SP", "PATHGSTR2");

            }
            catch (SqlException se)
            {
                // SqlException is caught before Exception because C# requires the more specific
                // catch first; both only show the message.
                MessageBox.Show(se.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                // Closing an already closed SqlConnection does nothing, so this is harmless after
                // the Fill calls that manage the connection themselves.
                con.Close();
            }
        }

        /// <summary>
        /// Opens a new GSTPURCHASEE window for the current selections. Each click creates another
        /// window, and earlier windows stay open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The report-type list is editable, so only empty text and the "--SELECT--"
            // placeholder are refused. Any other typed text is passed on as the type.
            if (string.IsNullOrEmpty(cmbRPTTYPE.Text.Trim()) || cmbRPTTYPE.Text.Trim().Equals("--SELECT--"))
            {
                MessageBox.Show("PLEASE CHOOSE GST REPORT TYPE"); return;
            }
            poscode = cmbPOS.Text.Trim();
            type = cmbRPTTYPE.Text.Trim();
            // Picker Text follows the custom format "dd MMMM yyyy" from the designer, so the dates
            // travel as strings with month names, not as DateTime values.
            frmdt = dateFROM.Text;
            todt = dateTO.Text;
            GSTPURCHASEE oGSTR1 = new GSTPURCHASEE();
            // The delegate is bound to DATA on this specific instance, so the call below delivers
            // the values to the window about to be shown.
            delPASSDATA GSTPASSDATA = oGSTR1.DATA;
            // The data is handed over before Show, so the new form already holds the selections
            // when it first loads.
            GSTPASSDATA(frmdt, todt, type, session, firm, poscode, def);
            oGSTR1.Show();
        }

        private void btnCLOSE_Click(object sender, EventArgs e)
        {
            // Closing needs confirmation; Cancel leaves the form open. The toolbar close and the
            // Escape key use the same prompt.
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK) { this.Close(); }
        }

        private void toolStripClose_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK) { this.Close(); }
        }

        /// <summary>
        /// KeyPreview is set in the designer, so this handler sees keys before the focused control
        /// does.
        /// </summary>
        private void GSTINPUTREPORTE_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // SuppressKeyPress keeps Enter from reaching the control. SelectNextControl moves
                // forward through tab stops, includes nested controls and wraps from the last
                // control to the first, so Enter steps through the fields in TabIndex order.
                e.SuppressKeyPress = true; this.SelectNextControl(this.ActiveControl, true, true, true, true);
            }
            if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK) { this.Close(); }
            }
        }

        /// <summary>
        /// Merges every .csv file in the export folder into one Excel workbook named GSTR2_
        /// followed by a timestamp, with one sheet per file. Each file's first line supplies the
        /// sheet's column names, and every later line becomes one row with all values stored as
        /// text. Only the ALL export calls it, after it has written the four CSV files and created
        /// the Log folder.
        /// </summary>
        private void MCSVICSV()
        {
            // The timestamp is taken once per call, so every CSV in this run goes into the same
            // workbook, and the error log shares its suffix. path1 is the Log folder under the
            // export folder.
            string fixd = DateTime.Now.ToString("yyyyMMddHHmmss"), path1 = path + @"\Log\";
            try
            {
                // A null path becomes an empty string. Directory.GetFiles then throws on the empty
                // path, and the catch below reports it.
                string csv_folder = path ?? "";
                string excel_file = path ?? "";
                String ext = ".csv"; String s = ",";
                String xlsname = "GSTR2"; // File name
                string cr = ""; string colname = "";

                // All .csv files in the folder are taken, not only the four just written, so any
                // other CSV left there also becomes a sheet.
                foreach (String fileName in Directory.GetFiles(csv_folder, "*" + ext))
                {
                    // This reader is opened only for the header line, which becomes the column
                    // list of a CREATE TABLE with every column typed Text. The table name is the
                    // file name with the folder, the extension and backslashes removed. For
                    // example, with path "X\" the file "X\HSNE.csv" gives table HSNE, and a header
                    // "A,B" gives Create Table [HSNE] ([A] Text,[B] Text).
                    StreamReader d = new StreamReader(fileName);
                    // tblname
                    String tblname = fileName.Replace(csv_folder, "").Replace(ext, "").Replace(@"\", "");

                    // table create columns
                    cr = " Create Table [" + tblname + "] ([" + d.ReadLine().Replace(s, "] Text,[") + "] Text)";
                    // The header reader is closed before the connection opens; the file is read
                    // again from the start further down.
                    d.Close();
                    // cs 
                    String cs = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + excel_file + @"\" + xlsname + @"_" + fixd + @";Extended Properties=""Excel 12.0 Xml;HDR=YES;""";

                    // new OleDbConnection
                    // Mono has no OLE DB: its OleDbConnection constructor throws, and the half-made object's finalizer then ends the program.
                    if (Type.GetType("Mono.Runtime") != null) throw new NotSupportedException("OleDb is not implemented.");
                    // Each CSV gets its own connection to the same workbook path, and its CREATE
                    // TABLE adds that file's sheet to it.
                    OleDbConnection con = new OleDbConnection();
                    OleDbCommand cmd = new OleDbCommand();
                    // OleDbConnection
                    con.ConnectionString = cs;
                    // HDR=YES in the connection string tells the provider that the first sheet row
                    // holds column names. The CREATE TABLE writes those names, and the inserts
                    // below refer to them.
                    con.Open();
                    // need cmd
                    cmd.Connection = con;
                    cmd.CommandText = cr;
                    // The sheet must exist before any insert, so this runs before the data lines
                    // are read.
                    cmd.ExecuteNonQuery();


                    // column name
                    int n = 0;
                    // line
                    line = "";

                    StreamReader sr = new StreamReader(fileName);
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (n == 0)
                        {
                            // The header "A,B" becomes "[A],[B]". The brackets let names with
                            // spaces or slashes, such as "GSTIN/UIN of Recipient", be used as
                            // column names.
                            colname = "[" + line.Replace(s, "],[") + "]";
                        }
                        else
                        {
                            // replace Commer , String 
                            Regex regex = new Regex("\\\"(.*?)\\\"");
                            // Commas inside double-quoted parts become spaces, so a quoted amount
                            // is not split into two cells.
                            var evaluator = new MatchEvaluator(m => m.Value.Replace(',', ' '));
                            string outputValue = regex.Replace(line, evaluator);
                            // Example: a,"1,200",b becomes a,"1 200",b after the evaluator, then
                            // a,1 200,b once quotes are dropped, then three values: "a", "1 200"
                            // and "b".
                            string[] values = outputValue.Replace("\"", "").Split(new[] { s }, StringSplitOptions.None);
                            // Insert Into tblName 
                            String sql = "Insert into [" + tblname + "] (" + colname + ") VALUES(" + string.Join(",", values.Select(v => "?")) + ")";
                            // One "?" is generated per value. OLE DB binds these by position and
                            // ignores the "?" names, so values have to follow header order and
                            // their count has to equal the header's column count.
                            cmd.CommandText = sql;
                            // The command object is reused for every row, so the previous row's
                            // parameters are removed before the new ones are added.
                            cmd.Parameters.Clear();
                            foreach (string value in values) { cmd.Parameters.AddWithValue("?", value); }
                            cmd.ExecuteNonQuery();
                        }
                        n = n + 1;
                    }
                    //  close 
                    con.Close();
                    // The data reader is closed only after the connection; both are closed before
                    // the next file starts.
                    sr.Close();
                }
            }
            catch (Exception ex)
            {
                // Shows the last line read before the failure. This is the line being inserted, or
                // the header if the failure came earlier.
                MessageBox.Show(line);
                MessageBox.Show(ex.Message.ToString());
                // The log goes into the Log folder that btnGNEXCEL_Click creates before calling
                // this method; the file name ends with this run's timestamp.
                using (StreamWriter w = File.CreateText(path1 + "\\ErrorLog_" + fixd + ".log")) { w.WriteLine(ex.Message.ToString()); }
            }
        }

        /// <summary>
        /// Exports the chosen section as a CSV file in the export folder, or all four sections
        /// followed by the workbook merge. The fixed file names are B2BE, B2BURE, CDNRE and HSNE,
        /// so each export replaces its file from the previous run.
        /// </summary>
        private void btnGNEXCEL_Click(object sender, EventArgs e)
        {
            try
            {
                // The TIN lookup runs on the master connection and matches the firm name parsed in
                // Load against Company_Name.
                string atn = "select TIN_No from AUTO_Firm where Company_Name=@Firm"; da = new SqlDataAdapter(atn, mcon); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); ds = new DataSet(); da.Fill(ds, "AUTO_Firm");
                if (ds.Tables["AUTO_Firm"].Rows.Count > 0) { TIN = ds.Tables["AUTO_Firm"].Rows[0]["TIN_No"].ToString(); }
                // Selections are read fresh on each click. Unlike OK, there is no check on the
                // report type here.
                poscode = cmbPOS.Text.Trim();
                type = cmbRPTTYPE.Text.Trim();
                frmdt = dateFROM.Text;
                todt = dateTO.Text;
                // The five branches are separate ifs, and type holds a single value, so at most
                // one runs. Text that matches none of them, including "--SELECT--", does nothing
                // and shows no message.
                if (type == "ALL")
                {
                    // HEADER is a report parameter that carries the section name and the picked
                    // range, so the exported file can show which period it covers.
                    header = "SUMMARY FOR B2B FROM " + frmdt + " TO " + todt;
                    // B2B takes purchase lines joined to their bill total and supplier, and keeps
                    // only suppliers whose RegType is 'REGULAR' and whose LST_No is not blank.
                    // Inner joins drop any line whose total or supplier row is missing.
                    string sql = "SELECT APOS_PurchaseNonEntry.S_No, APOS_PurchaseNonEntry.Location, APOS_PurchaseNonEntry.Pur_EntryNo, APOS_PurchaseNonEntry.Reference_No, APOS_PurchaseNonEntry.Date, APOS_PurchaseNonEntry.Expiry_Date, APOS_PurchaseNonEntry.Free_Qty, APOS_PurchaseNonEntry.Batch_No, APOS_PurchaseNonEntry.Item_Code, APOS_PurchaseNonEntry.Item_Description, APOS_PurchaseNonEntry.UOM, APOS_PurchaseNonEntry.Rate, APOS_PurchaseNonEntry.Quantity, APOS_PurchaseNonEntry.Amount, APOS_PurchaseNonEntry.Tax, APOS_PurchaseNonEntry.Supplier_Code, APOS_PurchaseNonEntry.Supplier_Name, APOS_PurchaseNonEntry.Employee_Code, APOS_PurchaseNonEntry.Employee_Name,APOS_PurchaseNonEntry.VT_Value,APOS_PurchaseNonEntry.ST_Value, APOS_PENonTotal.VAT,APOS_PENonTotal.VT1,APOS_PENonTotal.VT4,APOS_PENonTotal.ST1,APOS_PENonTotal.VT12,APOS_PENonTotal.ST2,APOS_PENonTotal.VT5,APOS_PENonTotal.VT14,APOS_PENonTotal.ST14,APOS_PENonTotal.IGST5,APOS_PENonTotal.IGST12,APOS_PENonTotal.IGST18,APOS_PENonTotal.IGST28, APOS_PENonTotal.Amount AS Expr1,APOS_PENonTotal.TaxPayable,APOS_PENonTotal.Eligible, APOS_PurchaseNonEntry.DiscAmt, APOS_PurchaseNonEntry.DiscPer, APOS_PurchaseNonEntry.CessAmt, APOS_PurchaseNonEntry.Tax_Amt, APOS_PurchaseNonEntry.Pur_Cost, APOS_PurchaseNonEntry.Cal_Amt, APOS_PurchaseNonEntry.Cal_Vat,APOS_Supplier_Master.StateCode,APOS_PENonTotal.Amount as Expr1,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.LST_No FROM APOS_PurchaseNonEntry INNER JOIN APOS_PENonTotal on APOS_PurchaseNonEntry.Reference_No=APOS_PENonTotal.Reference_No and APOS_PurchaseNonEntry.Location=APOS_PENonTotal.Location and APOS_PurchaseNonEntry.Session=APOS_PENonTotal.Session and APOS_PurchaseNonEntry.Firm=APOS_PENonTotal.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseNonEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code where APOS_PurchaseNonEntry.Location=@Location and APOS_PurchaseNonEntry.Date between Convert(DateTime,@FRMDT,103) and Convert(DateTime,@TODT,103) and APOS_PurchaseNonEntry.Session=@Session and APOS_PurchaseNonEntry.Firm=@Firm and APOS_Supplier_Master.RegType='REGULAR' and APOS_Supplier_Master.LST_No<>''";
                    // The dates are sent as text, and SQL Server converts them with Convert style
                    // 103, so the conversion happens on the server, not in .NET.
                    da = new SqlDataAdapter(sql, con); da.SelectCommand.Parameters.AddWithValue("@Location", poscode); da.SelectCommand.Parameters.AddWithValue("@FRMDT", frmdt); da.SelectCommand.Parameters.AddWithValue("@TODT", todt); da.SelectCommand.Parameters.AddWithValue("@Session", session); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dt = new DataTable(); da.Fill(dt);
                    ReportDocument report = new ReportDocument();
                    // The layout file comes from the report folder, and the query columns must
                    // match the fields the .rpt expects.
                    report.Load(reportpath + "GSTR2B2BCSV.rpt");
                    report.SetDataSource(dt);
                    report.SetParameterValue("FIRM", firm);
                    report.SetParameterValue("HEADER", header);
                    // CreateDirectory does nothing if the folder exists. It throws on an empty
                    // path, which is the case when Load could not read the ini setting.
                    Directory.CreateDirectory(path);
                    getpath = path;
                    DiskFileDestinationOptions Diskoptions = ExportOptions.CreateDiskFileDestinationOptions();
                    CrystalDecisions.Shared.ExportOptions exportOptions = new CrystalDecisions.Shared.ExportOptions();
                    CharacterSeparatedValuesFormatOptions csvFormatOption = new CharacterSeparatedValuesFormatOptions();
                    // All export settings are made on the report's own ExportOptions object, which
                    // is then passed to Export.
                    exportOptions = report.ExportOptions;
                    exportOptions.ExportFormatType = CrystalDecisions.Shared.ExportFormatType.CharacterSeparatedValues;
                    exportOptions.ExportFormatOptions = csvFormatOption;
                    exportOptions.ExportDestinationType = CrystalDecisions.Shared.ExportDestinationType.DiskFile;
                    // The file name is appended to the folder string directly, so the folder has
                    // to end with a separator.
                    Diskoptions.DiskFileName = getpath + "B2BE.csv";
                    exportOptions.ExportDestinationOptions = Diskoptions;
                    report.Export(exportOptions);
                    FileInfo fil = new FileInfo(getpath + "B2BE.csv");
                    // Each exported line is split on every comma, including commas inside quotes,
                    // into a list of cells.
                    var input = File.ReadAllLines(fil.FullName).Select(x => x.Split(',').ToList()).ToList();
                    // A fixed row of 19 column titles is inserted first. Nothing checks it against
                    // the number of columns the report actually wrote.
                    input.Insert(0, new List<string> { "GSTIN/UIN of Recipient", "Invoice No", "Invoice Date", "Invoice Value", "Invoice Type", "Serial No", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess", "Place of Supply", "Eligibility", "IGST ITC AMOUNT", "CGST ITC AMOUNT", "SGST ITC AMOUNT", "CESS ITC AMOUNT", "Reverse Charge" });
                    // Joining with the same comma restores each original line unchanged; for
                    // example, "a,b" splits into ["a","b"] and joins back to "a,b". The only net
                    // change is the new first line.
                    File.WriteAllLines(fil.FullName, input.Select(x => string.Join(",", x)));
                    // B2BUR is the second of the four ALL exports; it reuses da and dt and writes
                    // its own file.
                    header = "SUMMARY FOR B2BUR FROM " + frmdt + " TO " + todt;
                    // Same columns and joins as B2B, but it keeps only suppliers whose LST_No is
                    // NULL or blank, with no RegType condition. A supplier with a blank LST_No
                    // therefore lands here and never in B2B.
                    string sql1 = "SELECT APOS_PurchaseNonEntry.S_No, APOS_PurchaseNonEntry.Location, APOS_PurchaseNonEntry.Pur_EntryNo, APOS_PurchaseNonEntry.Reference_No, APOS_PurchaseNonEntry.Date, APOS_PurchaseNonEntry.Expiry_Date, APOS_PurchaseNonEntry.Free_Qty, APOS_PurchaseNonEntry.Batch_No, APOS_PurchaseNonEntry.Item_Code, APOS_PurchaseNonEntry.Item_Description, APOS_PurchaseNonEntry.UOM, APOS_PurchaseNonEntry.Rate, APOS_PurchaseNonEntry.Quantity, APOS_PurchaseNonEntry.Amount, APOS_PurchaseNonEntry.Tax, APOS_PurchaseNonEntry.Supplier_Code, APOS_PurchaseNonEntry.Supplier_Name, APOS_PurchaseNonEntry.Employee_Code, APOS_PurchaseNonEntry.Employee_Name,APOS_PurchaseNonEntry.VT_Value,APOS_PurchaseNonEntry.ST_Value, APOS_PENonTotal.VAT,APOS_PENonTotal.VT1,APOS_PENonTotal.VT4,APOS_PENonTotal.ST1,APOS_PENonTotal.VT12,APOS_PENonTotal.ST2,APOS_PENonTotal.VT5,APOS_PENonTotal.VT14,APOS_PENonTotal.ST14,APOS_PENonTotal.IGST5,APOS_PENonTotal.IGST12,APOS_PENonTotal.IGST18,APOS_PENonTotal.IGST28, APOS_PENonTotal.Amount AS Expr1,APOS_PENonTotal.TaxPayable,APOS_PENonTotal.Eligible, APOS_PurchaseNonEntry.DiscAmt, APOS_PurchaseNonEntry.DiscPer, APOS_PurchaseNonEntry.CessAmt, APOS_PurchaseNonEntry.Tax_Amt, APOS_PurchaseNonEntry.Pur_Cost, APOS_PurchaseNonEntry.Cal_Amt, APOS_PurchaseNonEntry.Cal_Vat,APOS_Supplier_Master.StateCode,APOS_PENonTotal.Amount as Expr1,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.LST_No FROM APOS_PurchaseNonEntry INNER JOIN APOS_PENonTotal on APOS_PurchaseNonEntry.Reference_No=APOS_PENonTotal.Reference_No and APOS_PurchaseNonEntry.Location=APOS_PENonTotal.Location and APOS_PurchaseNonEntry.Session=APOS_PENonTotal.Session and APOS_PurchaseNonEntry.Firm=APOS_PENonTotal.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseNonEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code where APOS_PurchaseNonEntry.Location=@Location and APOS_PurchaseNonEntry.Date between Convert(DateTime,@FRMDT,103) and Convert(DateTime,@TODT,103) and APOS_PurchaseNonEntry.Session=@Session and APOS_PurchaseNonEntry.Firm=@Firm and isNULL(APOS_Supplier_Master.LST_No,'')=''";
                    da = new SqlDataAdapter(sql1, con); da.SelectCommand.Parameters.AddWithValue("@Location", poscode); da.SelectCommand.Parameters.AddWithValue("@FRMDT", frmdt); da.SelectCommand.Parameters.AddWithValue("@TODT", todt); da.SelectCommand.Parameters.AddWithValue("@Session", session); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dt = new DataTable(); da.Fill(dt);
                    ReportDocument report1 = new ReportDocument();
                    report1.Load(reportpath + "GSTR2B2BURCSV.rpt");
                    report1.SetDataSource(dt);
                    report1.SetParameterValue("FIRM", firm);
                    report1.SetParameterValue("HEADER", header);
                    Directory.CreateDirectory(path);
                    getpath = path;
                    DiskFileDestinationOptions Diskoptions1 = ExportOptions.CreateDiskFileDestinationOptions();
                    CrystalDecisions.Shared.ExportOptions exportOptions1 = new CrystalDecisions.Shared.ExportOptions();
                    CharacterSeparatedValuesFormatOptions csvFormatOption1 = new CharacterSeparatedValuesFormatOptions();
                    exportOptions1 = report1.ExportOptions;
                    exportOptions1.ExportFormatType = CrystalDecisions.Shared.ExportFormatType.CharacterSeparatedValues;
                    exportOptions1.ExportFormatOptions = csvFormatOption1;
                    exportOptions1.ExportDestinationType = CrystalDecisions.Shared.ExportDestinationType.DiskFile;
                    // Written next to B2BE.csv in the same folder, so the merge finds both files.
                    Diskoptions1.DiskFileName = getpath + "B2BURE.csv";
                    exportOptions1.ExportDestinationOptions = Diskoptions1;
                    report1.Export(exportOptions1);
                    FileInfo fil1 = new FileInfo(getpath + "B2BURE.csv");
                    var input1 = File.ReadAllLines(fil1.FullName).Select(x => x.Split(',').ToList()).ToList();
                    // Same 19 titles as B2B, except the first column is titled Supply Type.
                    input1.Insert(0, new List<string> { "Supply Type", "Invoice No", "Invoice Date", "Invoice Value", "Invoice Type", "Serial No", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess", "Place of Supply", "Eligibility", "IGST ITC AMOUNT", "CGST ITC AMOUNT", "SGST ITC AMOUNT", "CESS ITC AMOUNT", "Reverse Charge" });
                    File.WriteAllLines(fil1.FullName, input1.Select(x => string.Join(",", x)));
                    // CDNR reads purchase returns instead of purchase entries.
                    header = "SUMMARY FOR CDNR FROM " + frmdt + " TO " + todt;
                    // Return lines are joined to their supplier and to the return total on
                    // reference number, location, session and firm. Only suppliers with a
                    // non-blank LST_No are kept.
                    string sql3 = "select APOS_Return.S_No,APOS_Return.POS_Code,APOS_Return.Reference_No,APOS_Return.Date,APOS_Return.Supplier_Code,APOS_Return.Supplier_Name,APOS_Return.Remark,APOS_Return.Item_Code,APOS_Return.Item_Description,APOS_Return.Unit,APOS_Return.Rate,APOS_Return.Quantity,APOS_Return.Amount,APOS_Return.Tax,APOS_Return.Cal_Vat,APOS_Return.Cal_Amt,APOS_Return.Pur_Cost,APOS_Return.Tax_Amt,APOS_Return.DiscPer,APOS_Return.DiscAmt,APOS_Return.NonTax_Amt,APOS_Return.Firm,APOS_Return.Session,APOS_Return.VT,APOS_Return.VT_Value,APOS_Return.ST,APOS_Return.ST_Value,APOS_Return.MRP,APOS_Return.CessPer,APOS_Return.CessAmt,APOS_Supplier_Master.Supplier_Name as Expr1,APOS_Supplier_Master.Designation,APOS_Supplier_Master.Address,APOS_Supplier_Master.CityName,APOS_Supplier_Master.StateName,APOS_Supplier_Master.CountryName,APOS_Supplier_Master.PinCode,APOS_Supplier_Master.PhoneNo,APOS_Supplier_Master.MobileNo,APOS_Supplier_Master.Fax,APOS_Supplier_Master.EmailId,APOS_Supplier_Master.LST_No,APOS_Supplier_Master.LST_Date,APOS_Supplier_Master.StateCode,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.StateType,APOS_RTotal.PurInvoice,APOS_RTotal.PurInvDate,APOS_RTotal.PurInvAmt,APOS_RTotal.DNNo,APOS_RTotal.Eligible,APOS_RTotal.Amount as Expr2,APOS_RTotal.RID,APOS_RTotal.TaxableAmt,APOS_RTotal.VAT from APOS_Return INNER JOIN APOS_Supplier_Master on APOS_Return.Supplier_Code=APOS_Supplier_Master.Supplier_Code INNER JOIN APOS_RTotal on APOS_Return.Reference_No=APOS_RTotal.Reference_No and APOS_Return.POS_Code=APOS_RTotal.Location and APOS_Return.Session=APOS_Rtotal.Session and APOS_Return.Firm=APOS_RTotal.Firm where APOS_Return.POS_Code=@Location and APOS_Return.Date between @FRMDT and @TODT and APOS_Return.Session=@Session and APOS_Return.Firm=@Firm and APOS_Supplier_Master.LST_No<>''";
                    da = new SqlDataAdapter(sql3, con);
                    da.SelectCommand.Parameters.AddWithValue("@Location", poscode);
                    // Unlike the other sections, the dates here are parsed on the client with
                    // Convert.ToDateTime under the current culture and sent as DateTime
                    // parameters, so no style 103 conversion applies.
                    da.SelectCommand.Parameters.AddWithValue("@FRMDT", Convert.ToDateTime(frmdt));
                    da.SelectCommand.Parameters.AddWithValue("@TODT", Convert.ToDateTime(todt));
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable(); da.Fill(dt);
                    ReportDocument report2 = new ReportDocument();
                    report2.Load(reportpath + "GSTR2CDNRCSV.rpt");
                    report2.SetDataSource(dt);
                    report2.SetParameterValue("FIRM", firm);
                    report2.SetParameterValue("HEADER", header);
                    Directory.CreateDirectory(path);
                    getpath = path;
                    DiskFileDestinationOptions Diskoptions2 = ExportOptions.CreateDiskFileDestinationOptions();
                    CrystalDecisions.Shared.ExportOptions exportOptions2 = new CrystalDecisions.Shared.ExportOptions();
                    CharacterSeparatedValuesFormatOptions csvFormatOption2 = new CharacterSeparatedValuesFormatOptions();
                    exportOptions2 = report2.ExportOptions;
                    exportOptions2.ExportFormatType = CrystalDecisions.Shared.ExportFormatType.CharacterSeparatedValues;
                    exportOptions2.ExportFormatOptions = csvFormatOption2;
                    exportOptions2.ExportDestinationType = CrystalDecisions.Shared.ExportDestinationType.DiskFile;
                    Diskoptions2.DiskFileName = getpath + "CDNRE.csv";
                    exportOptions2.ExportDestinationOptions = Diskoptions2;
                    report2.Export(exportOptions2);
                    FileInfo fil2 = new FileInfo(getpath + "CDNRE.csv");
                    var input2 = File.ReadAllLines(fil2.FullName).Select(x => x.Split(',').ToList()).ToList();
                    // The CDNR title row has 21 columns and a different order from B2B.
                    input2.Insert(0, new List<string> { "GSTIN/UIN Recipient", "Invoice No", "Note Type", "Note Number", "Note Date", "Note Value", "Reason", "PRE GST", "Serial No", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess", "Place of Supply", "Eligibility", "IGST ITC AMOUNT", "CGST ITC AMOUNT", "SGST ITC AMOUNT", "CESS ITC AMOUNT" });
                    File.WriteAllLines(fil2.FullName, input2.Select(x => string.Join(",", x)));
                    // HSN is the last of the four ALL exports before the merge.
                    header = "SUMMARY FOR HSN FROM " + frmdt + " TO " + todt;
                    // HSN adds the item's HSN column from APOS_PurchaseMaster, joined on item
                    // code, location and firm, and has no supplier filter. Purchase lines without
                    // a matching item row in APOS_PurchaseMaster are dropped.
                    string sql4 = "SELECT APOS_PurchaseNonEntry.S_No, APOS_PurchaseNonEntry.Location, APOS_PurchaseNonEntry.Pur_EntryNo, APOS_PurchaseNonEntry.Reference_No, APOS_PurchaseNonEntry.Date, APOS_PurchaseNonEntry.Expiry_Date, APOS_PurchaseNonEntry.Free_Qty, APOS_PurchaseNonEntry.Batch_No, APOS_PurchaseNonEntry.Item_Code, APOS_PurchaseNonEntry.Item_Description, APOS_PurchaseNonEntry.UOM, APOS_PurchaseNonEntry.Rate, APOS_PurchaseNonEntry.Quantity, APOS_PurchaseNonEntry.Amount, APOS_PurchaseNonEntry.Tax, APOS_PurchaseNonEntry.Supplier_Code, APOS_PurchaseNonEntry.Supplier_Name, APOS_PurchaseNonEntry.Employee_Code, APOS_PurchaseNonEntry.Employee_Name,APOS_PurchaseNonEntry.VT_Value,APOS_PurchaseNonEntry.ST_Value,APOS_PurchaseNonEntry.NonTax_Amt, APOS_PENonTotal.VAT,APOS_PENonTotal.VT1,APOS_PENonTotal.VT4,APOS_PENonTotal.ST1,APOS_PENonTotal.VT12,APOS_PENonTotal.ST2,APOS_PENonTotal.VT5,APOS_PENonTotal.VT14,APOS_PENonTotal.ST14,APOS_PENonTotal.IGST5,APOS_PENonTotal.IGST12,APOS_PENonTotal.IGST18,APOS_PENonTotal.IGST28, APOS_PENonTotal.Amount AS Expr1,APOS_PENonTotal.TaxPayable, APOS_PurchaseNonEntry.DiscAmt, APOS_PurchaseNonEntry.DiscPer, APOS_PurchaseNonEntry.CessAmt, APOS_PurchaseNonEntry.Tax_Amt, APOS_PurchaseNonEntry.Pur_Cost, APOS_PurchaseNonEntry.Cal_Amt, APOS_PurchaseNonEntry.Cal_Vat,APOS_Supplier_Master.StateCode,APOS_PENonTotal.Amount as Expr1,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.LST_No,APOS_PurchaseMaster.HSN FROM APOS_PurchaseNonEntry INNER JOIN APOS_PENonTotal on APOS_PurchaseNonEntry.Reference_No=APOS_PENonTotal.Reference_No and APOS_PurchaseNonEntry.Location=APOS_PENonTotal.Location and APOS_PurchaseNonEntry.Session=APOS_PENonTotal.Session and APOS_PurchaseNonEntry.Firm=APOS_PENonTotal.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseNonEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code INNER JOIN APOS_PurchaseMaster on APOS_PurchaseNonEntry.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_PurchaseNonEntry.Location=APOS_PurchaseMaster.Location and APOS_PurchaseNonEntry.Firm=APOS_PurchaseMaster.Firm where APOS_PurchaseNonEntry.Location=@Location and APOS_PurchaseNonEntry.Date between Convert(DateTime,@FRMDT,103) and Convert(DateTime,@TODT,103) and APOS_PurchaseNonEntry.Session=@Session and APOS_PurchaseNonEntry.Firm=@Firm";
                    da = new SqlDataAdapter(sql4, con); da.SelectCommand.Parameters.AddWithValue("@Location", poscode); da.SelectCommand.Parameters.AddWithValue("@FRMDT", frmdt); da.SelectCommand.Parameters.AddWithValue("@TODT", todt); da.SelectCommand.Parameters.AddWithValue("@Session", session); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dt = new DataTable(); da.Fill(dt);
                    ReportDocument report3 = new ReportDocument();
                    report3.Load(reportpath + "GSTR2HSNCSV.rpt");
                    report3.SetDataSource(dt);
                    report3.SetParameterValue("FIRM", firm);
                    report3.SetParameterValue("HEADER", header);
                    Directory.CreateDirectory(path);
                    getpath = path;
                    DiskFileDestinationOptions Diskoptions3 = ExportOptions.CreateDiskFileDestinationOptions();
                    CrystalDecisions.Shared.ExportOptions exportOptions3 = new CrystalDecisions.Shared.ExportOptions();
                    CharacterSeparatedValuesFormatOptions csvFormatOption3 = new CharacterSeparatedValuesFormatOptions();
                    exportOptions3 = report3.ExportOptions;
                    exportOptions3.ExportFormatType = CrystalDecisions.Shared.ExportFormatType.CharacterSeparatedValues;
                    exportOptions3.ExportFormatOptions = csvFormatOption3;
                    exportOptions3.ExportDestinationType = CrystalDecisions.Shared.ExportDestinationType.DiskFile;
                    Diskoptions3.DiskFileName = getpath + "HSNE.csv";
                    exportOptions3.ExportDestinationOptions = Diskoptions3;
                    report3.Export(exportOptions3);
                    FileInfo fil3 = new FileInfo(getpath + "HSNE.csv");
                    var input3 = File.ReadAllLines(fil3.FullName).Select(x => x.Split(',').ToList()).ToList();
                    // The HSN title row has 11 columns.
                    input3.Insert(0, new List<string> { "Serial No", "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Taxable Value", "IGST", "CGST", "SGST/UT", "CESS" });
                    File.WriteAllLines(fil3.FullName, input3.Select(x => string.Join(",", x)));
                    // The Log folder must exist before MCSVICSV runs so that its error log can be
                    // written. MCSVICSV catches its own errors, so the success message appears
                    // after it returns whether or not the merge worked.
                    Directory.CreateDirectory(Path.Combine(path, "Log")); MCSVICSV(); MessageBox.Show("GSTR2 EXPORTED SUCCESSFULLY");
                }
                // Exports only B2BE.csv, using the same query, layout and title row as the first
                // ALL step, and does not merge into a workbook.
                if (type == "B2B")
                {
                    header = "SUMMARY FOR B2B FROM " + frmdt + " TO " + todt;
                    string sql = "SELECT APOS_PurchaseNonEntry.S_No, APOS_PurchaseNonEntry.Location, APOS_PurchaseNonEntry.Pur_EntryNo, APOS_PurchaseNonEntry.Reference_No, APOS_PurchaseNonEntry.Date, APOS_PurchaseNonEntry.Expiry_Date, APOS_PurchaseNonEntry.Free_Qty, APOS_PurchaseNonEntry.Batch_No, APOS_PurchaseNonEntry.Item_Code, APOS_PurchaseNonEntry.Item_Description, APOS_PurchaseNonEntry.UOM, APOS_PurchaseNonEntry.Rate, APOS_PurchaseNonEntry.Quantity, APOS_PurchaseNonEntry.Amount, APOS_PurchaseNonEntry.Tax, APOS_PurchaseNonEntry.Supplier_Code, APOS_PurchaseNonEntry.Supplier_Name, APOS_PurchaseNonEntry.Employee_Code, APOS_PurchaseNonEntry.Employee_Name,APOS_PurchaseNonEntry.VT_Value,APOS_PurchaseNonEntry.ST_Value, APOS_PENonTotal.VAT,APOS_PENonTotal.VT1,APOS_PENonTotal.VT4,APOS_PENonTotal.ST1,APOS_PENonTotal.VT12,APOS_PENonTotal.ST2,APOS_PENonTotal.VT5,APOS_PENonTotal.VT14,APOS_PENonTotal.ST14,APOS_PENonTotal.IGST5,APOS_PENonTotal.IGST12,APOS_PENonTotal.IGST18,APOS_PENonTotal.IGST28, APOS_PENonTotal.Amount AS Expr1,APOS_PENonTotal.TaxPayable,APOS_PENonTotal.Eligible, APOS_PurchaseNonEntry.DiscAmt, APOS_PurchaseNonEntry.DiscPer, APOS_PurchaseNonEntry.CessAmt, APOS_PurchaseNonEntry.Tax_Amt, APOS_PurchaseNonEntry.Pur_Cost, APOS_PurchaseNonEntry.Cal_Amt, APOS_PurchaseNonEntry.Cal_Vat,APOS_Supplier_Master.StateCode,APOS_PENonTotal.Amount as Expr1,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.LST_No FROM APOS_PurchaseNonEntry INNER JOIN APOS_PENonTotal on APOS_PurchaseNonEntry.Reference_No=APOS_PENonTotal.Reference_No and APOS_PurchaseNonEntry.Location=APOS_PENonTotal.Location and APOS_PurchaseNonEntry.Session=APOS_PENonTotal.Session and APOS_PurchaseNonEntry.Firm=APOS_PENonTotal.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseNonEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code where APOS_PurchaseNonEntry.Location=@Location and APOS_PurchaseNonEntry.Date between Convert(DateTime,@FRMDT,103) and Convert(DateTime,@TODT,103) and APOS_PurchaseNonEntry.Session=@Session and APOS_PurchaseNonEntry.Firm=@Firm and APOS_Supplier_Master.RegType='REGULAR' and APOS_Supplier_Master.LST_No<>''";
                    da = new SqlDataAdapter(sql, con); da.SelectCommand.Parameters.AddWithValue("@Location", poscode); da.SelectCommand.Parameters.AddWithValue("@FRMDT", frmdt); da.SelectCommand.Parameters.AddWithValue("@TODT", todt); da.SelectCommand.Parameters.AddWithValue("@Session", session); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dt = new DataTable(); da.Fill(dt);
                    ReportDocument report = new ReportDocument();
                    report.Load(reportpath + "GSTR2B2BCSV.rpt");
                    report.SetDataSource(dt);
                    report.SetParameterValue("FIRM", firm);
                    report.SetParameterValue("HEADER", header);
                    Directory.CreateDirectory(path);
                    getpath = path;
                    DiskFileDestinationOptions Diskoptions = ExportOptions.CreateDiskFileDestinationOptions();
                    CrystalDecisions.Shared.ExportOptions exportOptions = new CrystalDecisions.Shared.ExportOptions();
                    CharacterSeparatedValuesFormatOptions csvFormatOption = new CharacterSeparatedValuesFormatOptions();
                    exportOptions = report.ExportOptions;
                    exportOptions.ExportFormatType = CrystalDecisions.Shared.ExportFormatType.CharacterSeparatedValues;
                    exportOptions.ExportFormatOptions = csvFormatOption;
                    exportOptions.ExportDestinationType = CrystalDecisions.Shared.ExportDestinationType.DiskFile;
                    Diskoptions.DiskFileName = getpath + "B2BE.csv";
                    exportOptions.ExportDestinationOptions = Diskoptions;
                    report.Export(exportOptions);
                    FileInfo fil = new FileInfo(getpath + "B2BE.csv");
                    var input = File.ReadAllLines(fil.FullName).Select(x => x.Split(',').ToList()).ToList();
                    input.Insert(0, new List<string> { "GSTIN/UIN of Recipient", "Invoice No", "Invoice Date", "Invoice Value", "Invoice Type", "Serial No", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess", "Place of Supply", "Eligibility", "IGST ITC AMOUNT", "CGST ITC AMOUNT", "SGST ITC AMOUNT", "CESS ITC AMOUNT", "Reverse Charge" });
                    File.WriteAllLines(fil.FullName, input.Select(x => string.Join(",", x)));
                    MessageBox.Show("B2B REPORT FOR GSTR2 EXPORT SUCCESSFULLY");
                }
                // Exports only B2BURE.csv with the same query and layout as the ALL step; no
                // workbook is created.
                if (type == "B2BUR")
                {
                    header = "SUMMARY FOR B2BUR FROM " + frmdt + " TO " + todt;
                    string sql1 = "SELECT APOS_PurchaseNonEntry.S_No, APOS_PurchaseNonEntry.Location, APOS_PurchaseNonEntry.Pur_EntryNo, APOS_PurchaseNonEntry.Reference_No, APOS_PurchaseNonEntry.Date, APOS_PurchaseNonEntry.Expiry_Date, APOS_PurchaseNonEntry.Free_Qty, APOS_PurchaseNonEntry.Batch_No, APOS_PurchaseNonEntry.Item_Code, APOS_PurchaseNonEntry.Item_Description, APOS_PurchaseNonEntry.UOM, APOS_PurchaseNonEntry.Rate, APOS_PurchaseNonEntry.Quantity, APOS_PurchaseNonEntry.Amount, APOS_PurchaseNonEntry.Tax, APOS_PurchaseNonEntry.Supplier_Code, APOS_PurchaseNonEntry.Supplier_Name, APOS_PurchaseNonEntry.Employee_Code, APOS_PurchaseNonEntry.Employee_Name,APOS_PurchaseNonEntry.VT_Value,APOS_PurchaseNonEntry.ST_Value, APOS_PENonTotal.VAT,APOS_PENonTotal.VT1,APOS_PENonTotal.VT4,APOS_PENonTotal.ST1,APOS_PENonTotal.VT12,APOS_PENonTotal.ST2,APOS_PENonTotal.VT5,APOS_PENonTotal.VT14,APOS_PENonTotal.ST14,APOS_PENonTotal.IGST5,APOS_PENonTotal.IGST12,APOS_PENonTotal.IGST18,APOS_PENonTotal.IGST28, APOS_PENonTotal.Amount AS Expr1,APOS_PENonTotal.TaxPayable,APOS_PENonTotal.Eligible, APOS_PurchaseNonEntry.DiscAmt, APOS_PurchaseNonEntry.DiscPer, APOS_PurchaseNonEntry.CessAmt, APOS_PurchaseNonEntry.Tax_Amt, APOS_PurchaseNonEntry.Pur_Cost, APOS_PurchaseNonEntry.Cal_Amt, APOS_PurchaseNonEntry.Cal_Vat,APOS_Supplier_Master.StateCode,APOS_PENonTotal.Amount as Expr1,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.LST_No FROM APOS_PurchaseNonEntry INNER JOIN APOS_PENonTotal on APOS_PurchaseNonEntry.Reference_No=APOS_PENonTotal.Reference_No and APOS_PurchaseNonEntry.Location=APOS_PENonTotal.Location and APOS_PurchaseNonEntry.Session=APOS_PENonTotal.Session and APOS_PurchaseNonEntry.Firm=APOS_PENonTotal.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseNonEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code where APOS_PurchaseNonEntry.Location=@Location and APOS_PurchaseNonEntry.Date between Convert(DateTime,@FRMDT,103) and Convert(DateTime,@TODT,103) and APOS_PurchaseNonEntry.Session=@Session and APOS_PurchaseNonEntry.Firm=@Firm and isNULL(APOS_Supplier_Master.LST_No,'')=''";
                    da = new SqlDataAdapter(sql1, con); da.SelectCommand.Parameters.AddWithValue("@Location", poscode); da.SelectCommand.Parameters.AddWithValue("@FRMDT", frmdt); da.SelectCommand.Parameters.AddWithValue("@TODT", todt); da.SelectCommand.Parameters.AddWithValue("@Session", session); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dt = new DataTable(); da.Fill(dt);
                    ReportDocument report1 = new ReportDocument();
                    report1.Load(reportpath + "GSTR2B2BURCSV.rpt");
                    report1.SetDataSource(dt);
                    report1.SetParameterValue("FIRM", firm);
                    report1.SetParameterValue("HEADER", header);
                    Directory.CreateDirectory(path);
                    getpath = path;
                    DiskFileDestinationOptions Diskoptions1 = ExportOptions.CreateDiskFileDestinationOptions();
                    CrystalDecisions.Shared.ExportOptions exportOptions1 = new CrystalDecisions.Shared.ExportOptions();
                    CharacterSeparatedValuesFormatOptions csvFormatOption1 = new CharacterSeparatedValuesFormatOptions();
                    exportOptions1 = report1.ExportOptions;
                    exportOptions1.ExportFormatType = CrystalDecisions.Shared.ExportFormatType.CharacterSeparatedValues;
                    exportOptions1.ExportFormatOptions = csvFormatOption1;
                    exportOptions1.ExportDestinationType = CrystalDecisions.Shared.ExportDestinationType.DiskFile;
                    Diskoptions1.DiskFileName = getpath + "B2BURE.csv";
                    exportOptions1.ExportDestinationOptions = Diskoptions1;
                    report1.Export(exportOptions1);
                    FileInfo fil1 = new FileInfo(getpath + "B2BURE.csv");
                    var input1 = File.ReadAllLines(fil1.FullName).Select(x => x.Split(',').ToList()).ToList();
                    input1.Insert(0, new List<string> { "Supply Type", "Invoice No", "Invoice Date", "Invoice Value", "Invoice Type", "Serial No", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess", "Place of Supply", "Eligibility", "IGST ITC AMOUNT", "CGST ITC AMOUNT", "SGST ITC AMOUNT", "CESS ITC AMOUNT", "Reverse Charge" });
                    File.WriteAllLines(fil1.FullName, input1.Select(x => string.Join(",", x)));
                    MessageBox.Show("B2BUR REPORT FOR GSTR2 EXPORT SUCCESSFULLY");
                }
                // Exports only CDNRE.csv. The dates are parsed on the client here as well.
                if (type == "CDNR")
                {
                    header = "SUMMARY FOR CDNR FROM " + frmdt + " TO " + todt;
                    // APOS_RTotal is joined on reference number, location, session and firm, as in
                    // the ALL export.
                    string sql3 = "select APOS_Return.S_No,APOS_Return.POS_Code,APOS_Return.Reference_No,APOS_Return.Date,APOS_Return.Supplier_Code,APOS_Return.Supplier_Name,APOS_Return.Remark,APOS_Return.Item_Code,APOS_Return.Item_Description,APOS_Return.Unit,APOS_Return.Rate,APOS_Return.Quantity,APOS_Return.Amount,APOS_Return.Tax,APOS_Return.Cal_Vat,APOS_Return.Cal_Amt,APOS_Return.Pur_Cost,APOS_Return.Tax_Amt,APOS_Return.DiscPer,APOS_Return.DiscAmt,APOS_Return.NonTax_Amt,APOS_Return.Firm,APOS_Return.Session,APOS_Return.VT,APOS_Return.VT_Value,APOS_Return.ST,APOS_Return.ST_Value,APOS_Return.MRP,APOS_Return.CessPer,APOS_Return.CessAmt,APOS_Supplier_Master.Supplier_Name as Expr1,APOS_Supplier_Master.Designation,APOS_Supplier_Master.Address,APOS_Supplier_Master.CityName,APOS_Supplier_Master.StateName,APOS_Supplier_Master.CountryName,APOS_Supplier_Master.PinCode,APOS_Supplier_Master.PhoneNo,APOS_Supplier_Master.MobileNo,APOS_Supplier_Master.Fax,APOS_Supplier_Master.EmailId,APOS_Supplier_Master.LST_No,APOS_Supplier_Master.LST_Date,APOS_Supplier_Master.StateCode,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.StateType,APOS_RTotal.PurInvoice,APOS_RTotal.PurInvDate,APOS_RTotal.PurInvAmt,APOS_RTotal.DNNo,APOS_RTotal.Eligible,APOS_RTotal.Amount as Expr2,APOS_RTotal.RID,APOS_RTotal.TaxableAmt,APOS_RTotal.VAT from APOS_Return INNER JOIN APOS_Supplier_Master on APOS_Return.Supplier_Code=APOS_Supplier_Master.Supplier_Code INNER JOIN APOS_RTotal on APOS_Return.Reference_No=APOS_RTotal.Reference_No and APOS_Return.POS_Code=APOS_RTotal.Location and APOS_Return.Session=APOS_Rtotal.Session and APOS_Return.Firm=APOS_RTotal.Firm where APOS_Return.POS_Code=@Location and APOS_Return.Date between @FRMDT and @TODT and APOS_Return.Session=@Session and APOS_Return.Firm=@Firm and APOS_Supplier_Master.LST_No<>''";
                    da = new SqlDataAdapter(sql3, con);
                    da.SelectCommand.Parameters.AddWithValue("@Location", poscode);
                    // Convert.ToDateTime reads the "dd MMMM yyyy" picker text under the current
                    // culture; text it cannot parse throws, and the general catch shows the
                    // message.
                    da.SelectCommand.Parameters.AddWithValue("@FRMDT", Convert.ToDateTime(frmdt));
                    da.SelectCommand.Parameters.AddWithValue("@TODT", Convert.ToDateTime(todt));
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable(); da.Fill(dt);
                    ReportDocument report2 = new ReportDocument();
                    report2.Load(reportpath + "GSTR2CDNRCSV.rpt");
                    report2.SetDataSource(dt);
                    report2.SetParameterValue("FIRM", firm);
                    report2.SetParameterValue("HEADER", header);
                    Directory.CreateDirectory(path);
                    getpath = path;
                    DiskFileDestinationOptions Diskoptions2 = ExportOptions.CreateDiskFileDestinationOptions();
                    CrystalDecisions.Shared.ExportOptions exportOptions2 = new CrystalDecisions.Shared.ExportOptions();
                    CharacterSeparatedValuesFormatOptions csvFormatOption2 = new CharacterSeparatedValuesFormatOptions();
                    exportOptions2 = report2.ExportOptions;
                    exportOptions2.ExportFormatType = CrystalDecisions.Shared.ExportFormatType.CharacterSeparatedValues;
                    exportOptions2.ExportFormatOptions = csvFormatOption2;
                    exportOptions2.ExportDestinationType = CrystalDecisions.Shared.ExportDestinationType.DiskFile;
                    Diskoptions2.DiskFileName = getpath + "CDNRE.csv";
                    exportOptions2.ExportDestinationOptions = Diskoptions2;
                    report2.Export(exportOptions2);
                    FileInfo fil2 = new FileInfo(getpath + "CDNRE.csv");
                    var input2 = File.ReadAllLines(fil2.FullName).Select(x => x.Split(',').ToList()).ToList();
                    input2.Insert(0, new List<string> { "GSTIN/UIN Recipient", "Invoice No", "Note Type", "Note Number", "Note Date", "Note Value", "Reason", "PRE GST", "Serial No", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess", "Place of Supply", "Eligibility", "IGST ITC AMOUNT", "CGST ITC AMOUNT", "SGST ITC AMOUNT", "CESS ITC AMOUNT" });
                    File.WriteAllLines(fil2.FullName, input2.Select(x => string.Join(",", x)));
                    MessageBox.Show("CDNR REPORT FOR GSTR2 EXPORT SUCCESSFULLY");
                }
                // Exports only HSNE.csv with the HSN join; no workbook is created.
                if (type == "HSN")
                {
                    header = "SUMMARY FOR HSN FROM " + frmdt + " TO " + todt;
                    string sql2 = "SELECT APOS_PurchaseNonEntry.S_No, APOS_PurchaseNonEntry.Location, APOS_PurchaseNonEntry.Pur_EntryNo, APOS_PurchaseNonEntry.Reference_No, APOS_PurchaseNonEntry.Date, APOS_PurchaseNonEntry.Expiry_Date, APOS_PurchaseNonEntry.Free_Qty, APOS_PurchaseNonEntry.Batch_No, APOS_PurchaseNonEntry.Item_Code, APOS_PurchaseNonEntry.Item_Description, APOS_PurchaseNonEntry.UOM, APOS_PurchaseNonEntry.Rate, APOS_PurchaseNonEntry.Quantity, APOS_PurchaseNonEntry.Amount, APOS_PurchaseNonEntry.Tax, APOS_PurchaseNonEntry.Supplier_Code, APOS_PurchaseNonEntry.Supplier_Name, APOS_PurchaseNonEntry.Employee_Code, APOS_PurchaseNonEntry.Employee_Name,APOS_PurchaseNonEntry.VT_Value,APOS_PurchaseNonEntry.ST_Value,APOS_PurchaseNonEntry.NonTax_Amt, APOS_PENonTotal.VAT,APOS_PENonTotal.VT1,APOS_PENonTotal.VT4,APOS_PENonTotal.ST1,APOS_PENonTotal.VT12,APOS_PENonTotal.ST2,APOS_PENonTotal.VT5,APOS_PENonTotal.VT14,APOS_PENonTotal.ST14,APOS_PENonTotal.IGST5,APOS_PENonTotal.IGST12,APOS_PENonTotal.IGST18,APOS_PENonTotal.IGST28, APOS_PENonTotal.Amount AS Expr1,APOS_PENonTotal.TaxPayable, APOS_PurchaseNonEntry.DiscAmt, APOS_PurchaseNonEntry.DiscPer, APOS_PurchaseNonEntry.CessAmt, APOS_PurchaseNonEntry.Tax_Amt, APOS_PurchaseNonEntry.Pur_Cost, APOS_PurchaseNonEntry.Cal_Amt, APOS_PurchaseNonEntry.Cal_Vat,APOS_Supplier_Master.StateCode,APOS_PENonTotal.Amount as Expr1,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.LST_No,APOS_PurchaseMaster.HSN FROM APOS_PurchaseNonEntry INNER JOIN APOS_PENonTotal on APOS_PurchaseNonEntry.Reference_No=APOS_PENonTotal.Reference_No and APOS_PurchaseNonEntry.Location=APOS_PENonTotal.Location and APOS_PurchaseNonEntry.Session=APOS_PENonTotal.Session and APOS_PurchaseNonEntry.Firm=APOS_PENonTotal.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseNonEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code INNER JOIN APOS_PurchaseMaster on APOS_PurchaseNonEntry.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_PurchaseNonEntry.Location=APOS_PurchaseMaster.Location and APOS_PurchaseNonEntry.Firm=APOS_PurchaseMaster.Firm where APOS_PurchaseNonEntry.Location=@Location and APOS_PurchaseNonEntry.Date between Convert(DateTime,@FRMDT,103) and Convert(DateTime,@TODT,103) and APOS_PurchaseNonEntry.Session=@Session and APOS_PurchaseNonEntry.Firm=@Firm";
                    // As in the ALL branch, the dates go to the server as text for the style 103
                    // conversion.
                    da = new SqlDataAdapter(sql2, con); da.SelectCommand.Parameters.AddWithValue("@Location", poscode); da.SelectCommand.Parameters.AddWithValue("@FRMDT", frmdt); da.SelectCommand.Parameters.AddWithValue("@TODT", todt); da.SelectCommand.Parameters.AddWithValue("@Session", session); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dt = new DataTable(); da.Fill(dt);
                    ReportDocument report3 = new ReportDocument();
                    report3.Load(reportpath + "GSTR2HSNCSV.rpt");
                    report3.SetDataSource(dt);
                    report3.SetParameterValue("FIRM", firm);
                    report3.SetParameterValue("HEADER", header);
                    Directory.CreateDirectory(path);
                    getpath = path;
                    DiskFileDestinationOptions Diskoptions3 = ExportOptions.CreateDiskFileDestinationOptions();
                    CrystalDecisions.Shared.ExportOptions exportOptions3 = new CrystalDecisions.Shared.ExportOptions();
                    CharacterSeparatedValuesFormatOptions csvFormatOption3 = new CharacterSeparatedValuesFormatOptions();
                    exportOptions3 = report3.ExportOptions;
                    exportOptions3.ExportFormatType = CrystalDecisions.Shared.ExportFormatType.CharacterSeparatedValues;
                    exportOptions3.ExportFormatOptions = csvFormatOption3;
                    exportOptions3.ExportDestinationType = CrystalDecisions.Shared.ExportDestinationType.DiskFile;
                    Diskoptions3.DiskFileName = getpath + "HSNE.csv";
                    exportOptions3.ExportDestinationOptions = Diskoptions3;
                    report3.Export(exportOptions3);
                    FileInfo fil3 = new FileInfo(getpath + "HSNE.csv");
                    var input3 = File.ReadAllLines(fil3.FullName).Select(x => x.Split(',').ToList()).ToList();
                    input3.Insert(0, new List<string> { "Serial No", "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Taxable Value", "IGST", "CGST", "SGST/UT", "CESS" });
                    File.WriteAllLines(fil3.FullName, input3.Select(x => string.Join(",", x)));
                    MessageBox.Show("HSN REPORT FOR GSTR2 EXPORT SUCCESSFULLY");
                }
            }
            catch (SqlException se)
            {
                // A database error at any step stops the remaining steps; files already written
                // stay in the folder.
                MessageBox.Show(se.Message.ToString());
            }
            catch (Exception ex)
            {
                // File, export and parse errors end here too. With ALL, a failure partway leaves
                // the earlier CSVs in place and skips the merge.
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                // Every query in this handler runs through Fill, which manages the connection, so
                // this close only covers a connection left open by some other path.
                con.Close();
            }
        }
    }
}
