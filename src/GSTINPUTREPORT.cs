using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Data.OleDb;

namespace POS
{
    public partial class GSTINPUTREPORT : Form
    {
        /// <summary>
        /// Starts unconfigured. Load rebuilds it from the firm and session read from the owner's
        /// caption, so every firm-data query here depends on Load having succeeded.
        /// </summary>
        SqlConnection con = new SqlConnection();
        /// <summary>
        /// Built in the constructor from dmac. It serves the queries that are not tied to one firm
        /// and session: the report path here and the firm's TIN_No.
        /// </summary>
        SqlConnection mcon;
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        SqlDataAdapter da;
        DataSet ds;
        DataSet dsRPTPATH;
        DataTable dt;
        string frmdt;
        string todt;
        string type;
        string session;
        string firm;
        string poscode;
        string mname;
        string TIN;
        string def="N";
        string header;
        string line;
        string path = "";
        string getpath = "";
        string reportpath = "";

        /// <summary>
        /// The argument order must match GSTPURCHASE.DATA: from date, to date, report type,
        /// session, firm, location, default flag.
        /// </summary>
        public delegate void delPASSDATA(string frm, string to, string tp, string ssn, string fm,string pcode,string pdef);

        public GSTINPUTREPORT()
        {
            // mcon is ready before the form loads. con is only set in Load, because its connection
            // needs the firm and session that Load reads from the caption.
            dmac.CreateConnection(); mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        /// <summary>
        /// Everything here comes from the owner's caption, so the form must be shown with an owner.
        /// Without one, Owner.Text throws, the message box shows the error, and session, firm and
        /// the location list stay unset.
        /// </summary>
        private void GSTINPUTREPORT_Load(object sender, EventArgs e)
        {
            try
            {
                string caption = Owner.Text;
                // If the caption has no "--", IndexOf gives -1, and -1 + 1 = 0 makes this the
                // whole caption. Otherwise the result starts one character after the first "-", so
                // "--17-18" gives "-17-18".
                string result = caption.Substring(caption.IndexOf("--") + 1);
                // Takes the first digits-dash-digits run after that point. For example,
                // "...--17-18..." sets session to "17-18". With no match, session is an empty
                // string.
                Regex regexObj = new Regex(@"(\d+)[-](\d+)");
                Match matchResult = regexObj.Match(result);
                session = matchResult.Value;
                // The lazy group takes the text between the first "->" and the next "-@-". For
                // example, "->Main -@-" gives "Main" after Trim.
                string pattern = "->(.*?)-@-";
                Match match = Regex.Match(caption, pattern);
                firm = match.Groups[1].Value.Trim();

                // Must run after session and firm are parsed, because the firm connection string
                // is built from them.
                dlac.CreateConnection(firm,session); 
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                // Both pickers start on the first d/d/d date in the caption.
                Regex regexObj1 = new Regex(@"(\d+)[/](\d+)[/](\d+)");
                Match matchResult1 = regexObj1.Match(caption);
                dateFROM.Text = matchResult1.Value;
                dateTO.Text = matchResult1.Value;

                mname = Environment.MachineName;

                // The default location is fetched first so that it becomes row 0 and SelectedIndex
                // 0 selects it. The other locations are appended after it by the merge below.
                string mSQLpos = "select Location from APOS_DefaultLocation where Default_Set='True' and Firm=@Firm";
                da = new SqlDataAdapter(mSQLpos, con); da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet(); da.Fill(ds, "APOS_DefaultLocation");
                // The location list is filled only when the firm has a default location. Without
                // one, the combo stays empty and cmbPOS.Text gives an empty location to every
                // report query.
                if (ds.Tables[0].Rows.Count > 0)
                {

                    string mSQLpos1 = "select Location from APOS_DefaultLocation where Default_Set='False' and Firm=@Firm";
                    da = new SqlDataAdapter(mSQLpos1, con); da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    DataSet ds1 = new DataSet(); da.Fill(ds1, "APOS_DefaultLocation");
                    ds.Tables[0].Merge(ds1.Tables[0]);
                    // DisplayMember points at this column, so it must be added before the combo is
                    // bound.
                    ds.Tables[0].Columns.Add("All Location", typeof(string));

                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        row["All Location"] = row["Location"].ToString();
                    }

                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        if (row["All Location"].ToString() == "")
                        {
                            row["All Location"] = row["Location"].ToString();
                        }
                    }

                    cmbPOS.DataSource = ds.Tables[0];
                    cmbPOS.DisplayMember = "All Location";
                    cmbPOS.SelectedIndex = 0;
                }

                // The report folder is read from the master database, first row only. When the
                // folder is missing or empty, the fixed folder is used. File names are appended
                // directly to this value, so it must end with a backslash.
                string rptpath = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(rptpath, mcon);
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

                // SETTING.ini sits in the report folder. Its SP/PATHGSTR2 value becomes the export
                // folder for every CSV and for the merged workbook. File names are appended
                // directly to it, so it needs a trailing separator: "D:\GST\" gives
                // "D:\GST\B2B.csv".
                POS.Class.IniFile ini = new POS.Class.IniFile(reportpath + "SETTING.ini");
                path = ini.IniReadValue("SP", "PATHGSTR2");

            }
            catch (SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                // SqlDataAdapter.Fill opens a closed connection and closes it again afterwards, so
                // this mainly covers a connection left open by an exception.
                con.Close();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // "--SELECT--" is the combo's starting text in the designer, not one of its items, so
            // it is rejected here along with empty text. The location and dates are not checked.
            if (string.IsNullOrEmpty(cmbRPTTYPE.Text.Trim()) || cmbRPTTYPE.Text.Trim().Equals("--SELECT--"))
            {
                MessageBox.Show("PLEASE CHOOSE GST REPORT TYPE"); return;
            }
            poscode = cmbPOS.Text.Trim();
            type = cmbRPTTYPE.Text.Trim();
            frmdt = dateFROM.Text;
            todt = dateTO.Text;

            // Opens a new preview form on each click. The values go in through DATA before Show,
            // so they are set before the form is shown. def is always "N" from this form.
            POS.Report.GSTPURCHASE GSTPURCHASE = new Report.GSTPURCHASE(); delPASSDATA obj = new delPASSDATA(GSTPURCHASE.DATA);
            obj.Invoke(frmdt, todt, type, session, firm, poscode, def);
            GSTPURCHASE.Show();
        }

        private void btnCLOSE_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                this.Close();
        }

        private void toolStripClose_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                this.Close();
        }

        private void GSTINPUTREPORT_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on in the designer, so the form sees Enter before the focused control.
            // SuppressKeyPress keeps the key from reaching that control, and focus moves to the
            // next control in tab order.
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                SelectNextControl(ActiveControl, true, true, true, true);
            }
            if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    this.Close();
                return;
            }
        }

        /// <summary>
        /// Merges every .csv in the export folder into one workbook through the ACE OLE DB
        /// provider, one sheet per file. A file's first line must be its column header, because it
        /// becomes the sheet's column list. Any other .csv left in that folder is merged too.
        /// </summary>
        private void MCSVICSV()
        {
            // Taken once per call, so every sheet from this run goes into the same workbook,
            // GSTR2_yyyyMMddHHmmss. The same stamp names the error log.
            string currentdatetime = DateTime.Now.ToString("yyyyMMddHHmmss");

            // The caller must create this folder before calling, because the catch block writes
            // its log here.
            string logpath = path + @"\Log\";
            try
            {
                string pugetpath = path;
                if (pugetpath == null) pugetpath = "";
                string csvpath = path;
                if (csvpath == null) csvpath = "";

                string csvextn = ".csv";
                string delimir = ",";
                string filename = "GSTR2";

                string createcolumn = "";
                string insertcolumn = "";

                string mFileExist = pugetpath;
                // Directory.GetFiles throws if path does not exist. The catch then reports the
                // error, and no workbook is made.
                foreach (string importFile in Directory.GetFiles(mFileExist, "*" + csvextn))
                {
                    StreamReader source = new StreamReader(importFile);
                    // Removes the folder and extension and then any leftover separator.
                    // "D:\GST\HSN.csv" becomes sheet [HSN] whether or not path ends in a
                    // backslash.
                    string tablename = importFile.Replace(mFileExist, "").Replace(csvextn, "").Replace(@"\", "");
                    // Turns each comma in the header line into a column break, so every column is
                    // typed Text. For example, "A,B" gives "Create Table [B2B] ([A] Text,[B]
                    // Text)". A header name containing a comma is split into two columns.
                    createcolumn = " Create Table [" + tablename + "] ([" + source.ReadLine().Replace(delimir, "] Text,[") + "] Text)";
                    source.Close();

                    // Data Source has no extension. The workbook name is the folder plus GSTR2_
                    // plus the timestamp. Each file reopens this same workbook and adds its own
                    // sheet.
                    string sExcelConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + csvpath + @"\" + filename + "_" + currentdatetime + @";Extended Properties=""Excel 12.0 Xml;HDR=YES;""";
                    // Mono has no OLE DB: its OleDbConnection constructor throws, and the half-made object's finalizer then ends the program.
                    if (Type.GetType("Mono.Runtime") != null) throw new NotSupportedException("OleDb is not implemented.");
                    OleDbConnection objExcelConnection = new OleDbConnection();
                    OleDbCommand objCmd = new OleDbCommand();
                    objExcelConnection.ConnectionString = sExcelConnectionString;
                    objExcelConnection.Open();
                    objCmd.Connection = objExcelConnection;
                    objCmd.CommandText = createcolumn;
                    objCmd.ExecuteNonQuery();

                    // line is a field so that the catch can show the last row read. Row 0 is the
                    // header and is only used to build the column list.
                    int i = 0; line = "";

                    StreamReader csvreader = new StreamReader(importFile);
                    while ((line = csvreader.ReadLine()) != null)
                    {
                        if (i == 0)
                        {
                            // Every insert in this file uses the same column list, taken from the
                            // header.
                            insertcolumn = "[" + line.Replace(delimir, "],[") + "]";
                        }
                        else
                        {
                            // Inside double quotes, apostrophes and commas become spaces, so that
                            // the split on commas below cannot break one quoted field into two.
                            // For example, "A, B",5 becomes "A  B",5, then A  B and 5 once the
                            // quotes are removed.
                            Regex regex = new Regex(@"\""(.*?)\""");
                            string outstring = regex.Replace(line, m => m.Value.Replace("'", " "));
                            string outstring1 = regex.Replace(outstring, m => m.Value.Replace(',', ' '));

                            // An empty field stays as an empty string because of
                            // StringSplitOptions.None, so a row keeps the header's column count. A
                            // row that splits into a different count than the header makes the
                            // insert throw, and the catch ends the whole merge.
                            string[] values = outstring1.Replace("\"", "").Split(new string[] { delimir }, StringSplitOptions.None);
                            // OLE DB parameters are positional. Each "?" is filled in the order
                            // the values are added, not by name.
                            string insertdata = "Insert into [" + tablename + "] (" + insertcolumn + ") VALUES(" + string.Join(",", values.Select(v => "?")) + ")";

                            objCmd.CommandText = insertdata;
                            // The command is reused for every row and every file, so the previous
                            // row's values must be removed first.
                            objCmd.Parameters.Clear();
                            foreach (string value in values)
                            {
                                objCmd.Parameters.AddWithValue("?", value);
                            }
                            objCmd.ExecuteNonQuery();
                        }
                        i++;
                    }
                    // Closed per file. The next file opens a new connection to the same workbook.
                    objExcelConnection.Close();
                    csvreader.Close();

                }
            }
            catch (Exception ex)
            {
                // Shows the last row read before the error text, then writes the error to
                // Log\ErrorLog_<timestamp>.log. The exception is not rethrown, so the caller still
                // continues after a failed merge.
                MessageBox.Show(line);
                MessageBox.Show(ex.Message.ToString());
                using (StreamWriter sw = File.CreateText(logpath + @"\ErrorLog_" + currentdatetime + ".log"))
                {
                    sw.WriteLine(ex.Message.ToString());
                }
            }
        }


        /// <summary>
        /// Exports the chosen report type to CSV files in the export folder. Every run overwrites
        /// the fixed file names B2B.csv, B2BUR.csv, CDNR.csv and HSN.csv. Only "ALL" also merges
        /// the files into a workbook.
        /// </summary>
        private void btnGNEXCEL_Click(object sender, EventArgs e)
        {
            try
            {
                string mSQL = "select TIN_No from AUTO_Firm where Company_Name=@Firm";
                da = new SqlDataAdapter(mSQL, mcon);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet(); da.Fill(ds, "AUTO_Firm");
                // If no firm row matches, TIN keeps whatever value it already had.
                if (ds.Tables["AUTO_Firm"].Rows.Count > 0)
                {
                    TIN = ds.Tables["AUTO_Firm"].Rows[0]["TIN_No"].ToString();
                }

                poscode = cmbPOS.Text.Trim();
                type = cmbRPTTYPE.Text.Trim();
                frmdt = dateFROM.Text;
                todt = dateTO.Text;

                // The type checks are separate ifs, not else-ifs. "ALL" equals none of the other
                // names, so only its own block runs. An unlisted type exports nothing and shows no
                // message.
                if (type == "ALL")
                {
                    header = "SUMMARY FOR B2B FROM " + frmdt + " TO " + todt;
                    // Registered invoices: suppliers with RegType 'REGULAR' and a non-empty
                    // LST_No. Entries with PESTATUS 'Cancelled' are left out. A supplier with an
                    // LST_No but another RegType appears in neither B2B nor B2BUR.
                    string mSQLsal = "SELECT APOS_PurchaseEntry.S_No, APOS_PurchaseEntry.Location, APOS_PurchaseEntry.Pur_EntryNo, APOS_PurchaseEntry.Reference_No, APOS_PurchaseEntry.Date, APOS_PurchaseEntry.Expiry_Date, APOS_PurchaseEntry.Free_Qty, APOS_PurchaseEntry.Batch_No, APOS_PurchaseEntry.Item_Code, APOS_PurchaseEntry.Item_Description, APOS_PurchaseEntry.UOM, APOS_PurchaseEntry.Rate, APOS_PurchaseEntry.Quantity, APOS_PurchaseEntry.Amount, APOS_PurchaseEntry.Tax, APOS_PurchaseEntry.Supplier_Code, APOS_PurchaseEntry.Supplier_Name, APOS_PurchaseEntry.Employee_Code, APOS_PurchaseEntry.Employee_Name,APOS_PurchaseEntry.VT_Value,APOS_PurchaseEntry.ST_Value, APOS_PETotal.VAT,APOS_PETotal.VT1,APOS_PETotal.VT4,APOS_PETotal.ST1,APOS_PETotal.VT12,APOS_PETotal.ST2,APOS_PETotal.VT5,APOS_PETotal.VT14,APOS_PETotal.ST14,APOS_PETotal.IGST5,APOS_PETotal.IGST12,APOS_PETotal.IGST18,APOS_PETotal.IGST28, APOS_PETotal.Amount AS Expr1,APOS_PETotal.TaxPayable,APOS_PETotal.Eligible, APOS_PurchaseEntry.DiscAmt, APOS_PurchaseEntry.DiscPer, APOS_PurchaseEntry.CessAmt, APOS_PurchaseEntry.Tax_Amt, APOS_PurchaseEntry.Pur_Cost, APOS_PurchaseEntry.Cal_Amt, APOS_PurchaseEntry.Cal_Vat,APOS_Supplier_Master.StateCode,APOS_PETotal.Amount as Expr1,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.LST_No FROM APOS_PurchaseEntry INNER JOIN APOS_PETotal on APOS_PurchaseEntry.Reference_No=APOS_PETotal.Reference_No and APOS_PurchaseEntry.Location=APOS_PETotal.Location and APOS_PurchaseEntry.Session=APOS_PETotal.Session and APOS_PurchaseEntry.Firm=APOS_PETotal.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code where APOS_PurchaseEntry.Location=@Location and APOS_PurchaseEntry.Date between Convert(DateTime,@FRMDT,103) and Convert(DateTime,@TODT,103) and APOS_PurchaseEntry.PESTATUS<>@PESTATUS and APOS_PurchaseEntry.Session=@Session and APOS_PurchaseEntry.Firm=@Firm and APOS_Supplier_Master.RegType='REGULAR' and APOS_Supplier_Master.LST_No<>''";


                    // The dates go as picker text, and SQL converts them with style 103. session
                    // ?? "" still sends a value if Load never set session, because a parameter
                    // whose value is null is sent without a value.
                    da = new SqlDataAdapter(mSQLsal, con); da.SelectCommand.Parameters.AddWithValue("@PESTATUS", "Cancelled"); da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Location", poscode); da.SelectCommand.Parameters.AddWithValue("@FRMDT", frmdt); da.SelectCommand.Parameters.AddWithValue("@TODT", todt); da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                    dt = new DataTable(); da.Fill(dt);

                    // The .rpt files must exist in the report folder and must define FIRM and
                    // HEADER parameters. SetParameterValue throws for a name the report does not
                    // have.
                    ReportDocument crptD = new ReportDocument();
                    crptD.Load(reportpath + "GSTR2B2BCSV.rpt");
                    crptD.SetDataSource(dt);
                    crptD.SetParameterValue("FIRM", firm);
                    crptD.SetParameterValue("HEADER", header);
                    // CreateDirectory does nothing if the folder exists. getpath is just a copy of
                    // path, so the export and the read-back below use the same file.
                    Directory.CreateDirectory(path); getpath = path;
                    DiskFileDestinationOptions diskOpts = ExportOptions.CreateDiskFileDestinationOptions();
                    ExportOptions CrExportOptions = new ExportOptions();
                    CharacterSeparatedValuesFormatOptions CrFormatTypeOptions = new CharacterSeparatedValuesFormatOptions();
                    // This replaces the new ExportOptions with the report's own, so the format and
                    // destination set below apply to crptD.
                    CrExportOptions = crptD.ExportOptions;
                    {
                        CrExportOptions.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                        CrExportOptions.ExportFormatOptions = CrFormatTypeOptions;
                        CrExportOptions.ExportDestinationType = ExportDestinationType.DiskFile;
                        diskOpts.DiskFileName = getpath + "B2B.csv";
                        CrExportOptions.ExportDestinationOptions = diskOpts;
                    }
                    crptD.Export(CrExportOptions);

                    // Splitting each line on commas and joining it again leaves the line
                    // unchanged. The only effect is the header row inserted at index 0. The merge
                    // step relies on that row: it must come first and hold the 19 column names
                    // used for B2B.
                    FileInfo file = new FileInfo(getpath + "B2B" + ".csv");
                    List<List<string>> csvFile = File.ReadAllLines(file.FullName).Select(x => x.Split(',').ToList()).ToList();
                    csvFile.Insert(0, new List<string> { "GSTIN/UIN of Recipient", "Invoice No", "Invoice Date", "Invoice Value", "Invoice Type", "Serial No", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess", "Place of Supply", "Eligibility", "IGST ITC AMOUNT", "CGST ITC AMOUNT", "SGST ITC AMOUNT", "CESS ITC AMOUNT", "Reverse Charge" });
                    File.WriteAllLines(file.FullName, csvFile.Select(x => string.Join(",", x)));


                    header = "SUMMARY FOR B2BUR FROM " + frmdt + " TO " + todt;
                    // Unregistered invoices: suppliers whose LST_No is NULL or empty, of any
                    // RegType.
                    string mSQLsal1 = "SELECT APOS_PurchaseEntry.S_No, APOS_PurchaseEntry.Location, APOS_PurchaseEntry.Pur_EntryNo, APOS_PurchaseEntry.Reference_No, APOS_PurchaseEntry.Date, APOS_PurchaseEntry.Expiry_Date, APOS_PurchaseEntry.Free_Qty, APOS_PurchaseEntry.Batch_No, APOS_PurchaseEntry.Item_Code, APOS_PurchaseEntry.Item_Description, APOS_PurchaseEntry.UOM, APOS_PurchaseEntry.Rate, APOS_PurchaseEntry.Quantity, APOS_PurchaseEntry.Amount, APOS_PurchaseEntry.Tax, APOS_PurchaseEntry.Supplier_Code, APOS_PurchaseEntry.Supplier_Name, APOS_PurchaseEntry.Employee_Code, APOS_PurchaseEntry.Employee_Name,APOS_PurchaseEntry.VT_Value,APOS_PurchaseEntry.ST_Value, APOS_PETotal.VAT,APOS_PETotal.VT1,APOS_PETotal.VT4,APOS_PETotal.ST1,APOS_PETotal.VT12,APOS_PETotal.ST2,APOS_PETotal.VT5,APOS_PETotal.VT14,APOS_PETotal.ST14,APOS_PETotal.IGST5,APOS_PETotal.IGST12,APOS_PETotal.IGST18,APOS_PETotal.IGST28, APOS_PETotal.Amount AS Expr1,APOS_PETotal.TaxPayable,APOS_PETotal.Eligible, APOS_PurchaseEntry.DiscAmt, APOS_PurchaseEntry.DiscPer, APOS_PurchaseEntry.CessAmt, APOS_PurchaseEntry.Tax_Amt, APOS_PurchaseEntry.Pur_Cost, APOS_PurchaseEntry.Cal_Amt, APOS_PurchaseEntry.Cal_Vat,APOS_Supplier_Master.StateCode,APOS_PETotal.Amount as Expr1,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.LST_No FROM APOS_PurchaseEntry INNER JOIN APOS_PETotal on APOS_PurchaseEntry.Reference_No=APOS_PETotal.Reference_No and APOS_PurchaseEntry.Location=APOS_PETotal.Location and APOS_PurchaseEntry.Session=APOS_PETotal.Session and APOS_PurchaseEntry.Firm=APOS_PETotal.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code where APOS_PurchaseEntry.Location=@Location and APOS_PurchaseEntry.Date between Convert(DateTime,@FRMDT,103) and Convert(DateTime,@TODT,103) and APOS_PurchaseEntry.PESTATUS<>@PESTATUS and APOS_PurchaseEntry.Session=@Session and APOS_PurchaseEntry.Firm=@Firm and isNULL(APOS_Supplier_Master.LST_No,'')=''";


                    da = new SqlDataAdapter(mSQLsal1, con); da.SelectCommand.Parameters.AddWithValue("@PESTATUS", "Cancelled"); da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Location", poscode); da.SelectCommand.Parameters.AddWithValue("@FRMDT", frmdt); da.SelectCommand.Parameters.AddWithValue("@TODT", todt); da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                    dt = new DataTable(); da.Fill(dt);

                    ReportDocument crptD1 = new ReportDocument();
                    crptD1.Load(reportpath + "GSTR2B2BURCSV.rpt");
                    crptD1.SetDataSource(dt);
                    crptD1.SetParameterValue("FIRM", firm);
                    crptD1.SetParameterValue("HEADER", header);
                    Directory.CreateDirectory(path); getpath = path;
                    DiskFileDestinationOptions diskOpts1 = ExportOptions.CreateDiskFileDestinationOptions();
                    ExportOptions CrExportOptions1 = new ExportOptions();
                    CharacterSeparatedValuesFormatOptions CrFormatTypeOptions1 = new CharacterSeparatedValuesFormatOptions();
                    CrExportOptions1 = crptD1.ExportOptions;
                    {
                        CrExportOptions1.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                        CrExportOptions1.ExportFormatOptions = CrFormatTypeOptions1;
                        CrExportOptions1.ExportDestinationType = ExportDestinationType.DiskFile;
                        diskOpts1.DiskFileName = getpath + "B2BUR.csv";
                        CrExportOptions1.ExportDestinationOptions = diskOpts1;
                    }
                    crptD1.Export(CrExportOptions1);

                    FileInfo file1 = new FileInfo(getpath + "B2BUR" + ".csv");
                    List<List<string>> csvFile1 = File.ReadAllLines(file1.FullName).Select(x => x.Split(',').ToList()).ToList();
                    csvFile1.Insert(0, new List<string> { "Supply Type", "Invoice No", "Invoice Date", "Invoice Value", "Invoice Type", "Serial No", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess", "Place of Supply", "Eligibility", "IGST ITC AMOUNT", "CGST ITC AMOUNT", "SGST ITC AMOUNT", "CESS ITC AMOUNT", "Reverse Charge" });
                    File.WriteAllLines(file1.FullName, csvFile1.Select(x => string.Join(",", x)));


                    header = "SUMMARY FOR CDNR FROM " + frmdt + " TO " + todt;
                    // Debit and credit notes come from the return tables and are filtered on
                    // RISTATUS with the value "Canceled". APOS_RTotal is joined on Location,
                    // matching APOS_Return.POS_Code.
                    string mSQLexp = "select APOS_Return.S_No,APOS_Return.POS_Code,APOS_Return.Reference_No,APOS_Return.Date,APOS_Return.Supplier_Code,APOS_Return.Supplier_Name,APOS_Return.Remark,APOS_Return.Item_Code,APOS_Return.Item_Description,APOS_Return.Unit,APOS_Return.Rate,APOS_Return.Quantity,APOS_Return.Amount,APOS_Return.Tax,APOS_Return.Cal_Vat,APOS_Return.Cal_Amt,APOS_Return.Pur_Cost,APOS_Return.Tax_Amt,APOS_Return.DiscPer,APOS_Return.DiscAmt,APOS_Return.NonTax_Amt,APOS_Return.Firm,APOS_Return.Session,APOS_Return.VT,APOS_Return.VT_Value,APOS_Return.ST,APOS_Return.ST_Value,APOS_Return.MRP,APOS_Return.CessPer,APOS_Return.CessAmt,APOS_Supplier_Master.Supplier_Name as Expr1,APOS_Supplier_Master.Designation,APOS_Supplier_Master.Address,APOS_Supplier_Master.CityName,APOS_Supplier_Master.StateName,APOS_Supplier_Master.CountryName,APOS_Supplier_Master.PinCode,APOS_Supplier_Master.PhoneNo,APOS_Supplier_Master.MobileNo,APOS_Supplier_Master.Fax,APOS_Supplier_Master.EmailId,APOS_Supplier_Master.LST_No,APOS_Supplier_Master.LST_Date,APOS_Supplier_Master.StateCode,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.StateType,APOS_RTotal.PurInvoice,APOS_RTotal.PurInvDate,APOS_RTotal.PurInvAmt,APOS_RTotal.DNNo,APOS_RTotal.Eligible,APOS_RTotal.Amount as Expr2,APOS_RTotal.RID,APOS_RTotal.TaxableAmt,APOS_RTotal.VAT from APOS_Return INNER JOIN APOS_Supplier_Master on APOS_Return.Supplier_Code=APOS_Supplier_Master.Supplier_Code INNER JOIN APOS_RTotal on APOS_Return.Reference_No=APOS_RTotal.Reference_No and APOS_Return.POS_Code=APOS_RTotal.Location and APOS_Return.Session=APOS_Rtotal.Session and APOS_Return.Firm=APOS_RTotal.Firm where APOS_Return.POS_Code=@Location and APOS_Return.Date between @FRMDT and @TODT and APOS_Return.RISTATUS<>@RISTATUS and APOS_Return.Session=@Session and APOS_Return.Firm=@Firm and APOS_Supplier_Master.LST_No<>''";

                    da = new SqlDataAdapter(mSQLexp, con);
                    da.SelectCommand.Parameters.AddWithValue("@Location", poscode);
                    // These dates are parsed on the client with the current culture and sent as
                    // DateTime. Text like "dd/MM/yyyy" gives midnight, so the upper bound is the
                    // start of the to-date.
                    da.SelectCommand.Parameters.AddWithValue("@FRMDT", Convert.ToDateTime(frmdt)); da.SelectCommand.Parameters.AddWithValue("@TODT", Convert.ToDateTime(todt));
                    da.SelectCommand.Parameters.AddWithValue("@RISTATUS", "Canceled"); da.SelectCommand.Parameters.AddWithValue("@Session", session); da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable(); da.Fill(dt);

                    ReportDocument crptD3 = new ReportDocument();

                    crptD3.Load(reportpath + "GSTR2CDNRCSV.rpt");
                    crptD3.SetDataSource(dt);
                    crptD3.SetParameterValue("FIRM", firm);
                    crptD3.SetParameterValue("HEADER", header);
                    Directory.CreateDirectory(path); getpath = path;
                    DiskFileDestinationOptions diskOpts3 = ExportOptions.CreateDiskFileDestinationOptions();
                    ExportOptions CrExportOptions3 = new ExportOptions();
                    CharacterSeparatedValuesFormatOptions CrFormatTypeOptions3 = new CharacterSeparatedValuesFormatOptions();
                    CrExportOptions3 = crptD3.ExportOptions;
                    {
                        CrExportOptions3.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                        CrExportOptions3.ExportFormatOptions = CrFormatTypeOptions3;
                        CrExportOptions3.ExportDestinationType = ExportDestinationType.DiskFile;
                        diskOpts3.DiskFileName = getpath + "CDNR.csv";
                        CrExportOptions3.ExportDestinationOptions = diskOpts3;
                    }
                    crptD3.Export(CrExportOptions3);

                    FileInfo file3 = new FileInfo(getpath + "CDNR" + ".csv");
                    List<List<string>> csvFile3 = File.ReadAllLines(file3.FullName).Select(x => x.Split(',').ToList()).ToList();
                    csvFile3.Insert(0, new List<string> { "GSTIN/UIN Recipient", "Invoice No", "Note Type", "Note Number", "Note Date", "Note Value", "Reason", "PRE GST", "Serial No", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess", "Place of Supply", "Eligibility", "IGST ITC AMOUNT", "CGST ITC AMOUNT", "SGST ITC AMOUNT", "CESS ITC AMOUNT" });
                    File.WriteAllLines(file3.FullName, csvFile3.Select(x => string.Join(",", x)));


                    header = "SUMMARY FOR HSN FROM " + frmdt + " TO " + todt;
                    // The HSN query adds a join to APOS_PurchaseMaster on item, location and firm
                    // to get the HSN column. Purchase lines with no matching master row are
                    // dropped. There is no supplier registration filter, so registered and
                    // unregistered purchases are both included.
                    string mSQLsal2 = "SELECT APOS_PurchaseEntry.S_No, APOS_PurchaseEntry.Location, APOS_PurchaseEntry.Pur_EntryNo, APOS_PurchaseEntry.Reference_No, APOS_PurchaseEntry.Date, APOS_PurchaseEntry.Expiry_Date, APOS_PurchaseEntry.Free_Qty, APOS_PurchaseEntry.Batch_No, APOS_PurchaseEntry.Item_Code, APOS_PurchaseEntry.Item_Description, APOS_PurchaseEntry.UOM, APOS_PurchaseEntry.Rate, APOS_PurchaseEntry.Quantity, APOS_PurchaseEntry.Amount, APOS_PurchaseEntry.Tax, APOS_PurchaseEntry.Supplier_Code, APOS_PurchaseEntry.Supplier_Name, APOS_PurchaseEntry.Employee_Code, APOS_PurchaseEntry.Employee_Name,APOS_PurchaseEntry.VT_Value,APOS_PurchaseEntry.ST_Value,APOS_PurchaseEntry.NonTax_Amt, APOS_PETotal.VAT,APOS_PETotal.VT1,APOS_PETotal.VT4,APOS_PETotal.ST1,APOS_PETotal.VT12,APOS_PETotal.ST2,APOS_PETotal.VT5,APOS_PETotal.VT14,APOS_PETotal.ST14,APOS_PETotal.IGST5,APOS_PETotal.IGST12,APOS_PETotal.IGST18,APOS_PETotal.IGST28, APOS_PETotal.Amount AS Expr1,APOS_PETotal.TaxPayable, APOS_PurchaseEntry.DiscAmt, APOS_PurchaseEntry.DiscPer, APOS_PurchaseEntry.CessAmt, APOS_PurchaseEntry.Tax_Amt, APOS_PurchaseEntry.Pur_Cost, APOS_PurchaseEntry.Cal_Amt, APOS_PurchaseEntry.Cal_Vat,APOS_Supplier_Master.StateCode,APOS_PETotal.Amount as Expr1,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.LST_No,APOS_PurchaseMaster.HSN FROM APOS_PurchaseEntry INNER JOIN APOS_PETotal on APOS_PurchaseEntry.Reference_No=APOS_PETotal.Reference_No and APOS_PurchaseEntry.Location=APOS_PETotal.Location and APOS_PurchaseEntry.Session=APOS_PETotal.Session and APOS_PurchaseEntry.Firm=APOS_PETotal.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code INNER JOIN APOS_PurchaseMaster on APOS_PurchaseEntry.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_PurchaseEntry.Location=APOS_PurchaseMaster.Location and APOS_PurchaseEntry.Firm=APOS_PurchaseMaster.Firm where APOS_PurchaseEntry.Location=@Location and APOS_PurchaseEntry.Date between Convert(DateTime,@FRMDT,103) and Convert(DateTime,@TODT,103) and APOS_PurchaseEntry.PESTATUS<>@PESTATUS and APOS_PurchaseEntry.Session=@Session and APOS_PurchaseEntry.Firm=@Firm";


                    da = new SqlDataAdapter(mSQLsal2, con); da.SelectCommand.Parameters.AddWithValue("@PESTATUS", "Cancelled"); da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Location", poscode); da.SelectCommand.Parameters.AddWithValue("@FRMDT", frmdt); da.SelectCommand.Parameters.AddWithValue("@TODT", todt); da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                    dt = new DataTable(); da.Fill(dt);

                    ReportDocument crptD2 = new ReportDocument();
                    crptD2.Load(reportpath + "GSTR2HSNCSV.rpt");
                    crptD2.SetDataSource(dt);
                    crptD2.SetParameterValue("FIRM", firm);
                    crptD2.SetParameterValue("HEADER", header);
                    Directory.CreateDirectory(path); getpath = path;
                    DiskFileDestinationOptions diskOpts2 = ExportOptions.CreateDiskFileDestinationOptions();
                    ExportOptions CrExportOptions2 = new ExportOptions();
                    CharacterSeparatedValuesFormatOptions CrFormatTypeOptions2 = new CharacterSeparatedValuesFormatOptions();
                    CrExportOptions2 = crptD2.ExportOptions;
                    {
                        CrExportOptions2.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                        CrExportOptions2.ExportFormatOptions = CrFormatTypeOptions2;
                        CrExportOptions2.ExportDestinationType = ExportDestinationType.DiskFile;
                        diskOpts2.DiskFileName = getpath + "HSN.csv";
                        CrExportOptions2.ExportDestinationOptions = diskOpts2;
                    }
                    crptD2.Export(CrExportOptions2);

                    FileInfo file2 = new FileInfo(getpath + "HSN" + ".csv");
                    List<List<string>> csvFile2 = File.ReadAllLines(file2.FullName).Select(x => x.Split(',').ToList()).ToList();
                    // The HSN layout has 11 columns. It is inserted first so that it becomes the
                    // HSN sheet's columns when merged.
                    csvFile2.Insert(0, new List<string> { "Serial No", "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Taxable Value", "IGST", "CGST", "SGST/UT", "CESS" });
                    File.WriteAllLines(file2.FullName, csvFile2.Select(x => string.Join(",", x)));


                    // The Log folder must exist before the merge, because the merge writes its
                    // error log there. The merge catches its own errors, so the success message
                    // below still appears if the merge failed.
                    Directory.CreateDirectory(Path.Combine(path, "Log")); MCSVICSV();
                    MessageBox.Show("GSTR2 EXPORTED SUCCESSFULLY");
                }

                // The single-type blocks repeat the matching part of "ALL" but do not merge, so no
                // workbook is made for them.
                if (type == "B2B")
                {
                    header = "SUMMARY FOR B2B FROM " + frmdt + " TO " + todt;
                    string mSQLreg = "SELECT APOS_PurchaseEntry.S_No, APOS_PurchaseEntry.Location, APOS_PurchaseEntry.Pur_EntryNo, APOS_PurchaseEntry.Reference_No, APOS_PurchaseEntry.Date, APOS_PurchaseEntry.Expiry_Date, APOS_PurchaseEntry.Free_Qty, APOS_PurchaseEntry.Batch_No, APOS_PurchaseEntry.Item_Code, APOS_PurchaseEntry.Item_Description, APOS_PurchaseEntry.UOM, APOS_PurchaseEntry.Rate, APOS_PurchaseEntry.Quantity, APOS_PurchaseEntry.Amount, APOS_PurchaseEntry.Tax, APOS_PurchaseEntry.Supplier_Code, APOS_PurchaseEntry.Supplier_Name, APOS_PurchaseEntry.Employee_Code, APOS_PurchaseEntry.Employee_Name,APOS_PurchaseEntry.VT_Value,APOS_PurchaseEntry.ST_Value, APOS_PETotal.VAT,APOS_PETotal.VT1,APOS_PETotal.VT4,APOS_PETotal.ST1,APOS_PETotal.VT12,APOS_PETotal.ST2,APOS_PETotal.VT5,APOS_PETotal.VT14,APOS_PETotal.ST14,APOS_PETotal.IGST5,APOS_PETotal.IGST12,APOS_PETotal.IGST18,APOS_PETotal.IGST28, APOS_PETotal.Amount AS Expr1,APOS_PETotal.TaxPayable,APOS_PETotal.Eligible, APOS_PurchaseEntry.DiscAmt, APOS_PurchaseEntry.DiscPer, APOS_PurchaseEntry.CessAmt, APOS_PurchaseEntry.Tax_Amt, APOS_PurchaseEntry.Pur_Cost, APOS_PurchaseEntry.Cal_Amt, APOS_PurchaseEntry.Cal_Vat,APOS_Supplier_Master.StateCode,APOS_PETotal.Amount as Expr1,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.LST_No FROM APOS_PurchaseEntry INNER JOIN APOS_PETotal on APOS_PurchaseEntry.Reference_No=APOS_PETotal.Reference_No and APOS_PurchaseEntry.Location=APOS_PETotal.Location and APOS_PurchaseEntry.Session=APOS_PETotal.Session and APOS_PurchaseEntry.Firm=APOS_PETotal.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code where APOS_PurchaseEntry.Location=@Location and APOS_PurchaseEntry.Date between Convert(DateTime,@FRMDT,103) and Convert(DateTime,@TODT,103) and APOS_PurchaseEntry.PESTATUS<>@PESTATUS and APOS_PurchaseEntry.Session=@Session and APOS_PurchaseEntry.Firm=@Firm and APOS_Supplier_Master.RegType='REGULAR' and APOS_Supplier_Master.LST_No<>''";


                    da = new SqlDataAdapter(mSQLreg, con); da.SelectCommand.Parameters.AddWithValue("@PESTATUS", "Cancelled"); da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Location", poscode); da.SelectCommand.Parameters.AddWithValue("@FRMDT", frmdt); da.SelectCommand.Parameters.AddWithValue("@TODT", todt); da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                    dt = new DataTable(); da.Fill(dt);

                    ReportDocument crptD = new ReportDocument();
                    crptD.Load(reportpath + "GSTR2B2BCSV.rpt");
                    crptD.SetDataSource(dt);
                    crptD.SetParameterValue("FIRM", firm);
                    crptD.SetParameterValue("HEADER", header);
                    Directory.CreateDirectory(path); getpath = path;
                    DiskFileDestinationOptions diskOpts = ExportOptions.CreateDiskFileDestinationOptions();
                    ExportOptions CrExportOptions = new ExportOptions();
                    CharacterSeparatedValuesFormatOptions CrFormatTypeOptions = new CharacterSeparatedValuesFormatOptions();
                    CrExportOptions = crptD.ExportOptions;
                    {
                        CrExportOptions.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                        CrExportOptions.ExportFormatOptions = CrFormatTypeOptions;
                        CrExportOptions.ExportDestinationType = ExportDestinationType.DiskFile;
                        diskOpts.DiskFileName = getpath + "B2B.csv";
                        CrExportOptions.ExportDestinationOptions = diskOpts;
                    }
                    crptD.Export(CrExportOptions);

                    FileInfo file = new FileInfo(getpath + "B2B" + ".csv");
                    List<List<string>> csvFile = File.ReadAllLines(file.FullName).Select(x => x.Split(',').ToList()).ToList();
                    csvFile.Insert(0, new List<string> { "GSTIN/UIN of Recipient", "Invoice No", "Invoice Date", "Invoice Value", "Invoice Type", "Serial No", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess", "Place of Supply", "Eligibility", "IGST ITC AMOUNT", "CGST ITC AMOUNT", "SGST ITC AMOUNT", "CESS ITC AMOUNT", "Reverse Charge" });
                    File.WriteAllLines(file.FullName, csvFile.Select(x => string.Join(",", x)));

                    MessageBox.Show("B2B REPORT FOR GSTR2 EXPORT SUCCESSFULLY");
                }

                if (type == "B2BUR")
                {
                    header = "SUMMARY FOR B2BUR FROM " + frmdt + " TO " + todt;
                    string mSQLureg1 = "SELECT APOS_PurchaseEntry.S_No, APOS_PurchaseEntry.Location, APOS_PurchaseEntry.Pur_EntryNo, APOS_PurchaseEntry.Reference_No, APOS_PurchaseEntry.Date, APOS_PurchaseEntry.Expiry_Date, APOS_PurchaseEntry.Free_Qty, APOS_PurchaseEntry.Batch_No, APOS_PurchaseEntry.Item_Code, APOS_PurchaseEntry.Item_Description, APOS_PurchaseEntry.UOM, APOS_PurchaseEntry.Rate, APOS_PurchaseEntry.Quantity, APOS_PurchaseEntry.Amount, APOS_PurchaseEntry.Tax, APOS_PurchaseEntry.Supplier_Code, APOS_PurchaseEntry.Supplier_Name, APOS_PurchaseEntry.Employee_Code, APOS_PurchaseEntry.Employee_Name,APOS_PurchaseEntry.VT_Value,APOS_PurchaseEntry.ST_Value, APOS_PETotal.VAT,APOS_PETotal.VT1,APOS_PETotal.VT4,APOS_PETotal.ST1,APOS_PETotal.VT12,APOS_PETotal.ST2,APOS_PETotal.VT5,APOS_PETotal.VT14,APOS_PETotal.ST14,APOS_PETotal.IGST5,APOS_PETotal.IGST12,APOS_PETotal.IGST18,APOS_PETotal.IGST28, APOS_PETotal.Amount AS Expr1,APOS_PETotal.TaxPayable,APOS_PETotal.Eligible, APOS_PurchaseEntry.DiscAmt, APOS_PurchaseEntry.DiscPer, APOS_PurchaseEntry.CessAmt, APOS_PurchaseEntry.Tax_Amt, APOS_PurchaseEntry.Pur_Cost, APOS_PurchaseEntry.Cal_Amt, APOS_PurchaseEntry.Cal_Vat,APOS_Supplier_Master.StateCode,APOS_PETotal.Amount as Expr1,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.LST_No FROM APOS_PurchaseEntry INNER JOIN APOS_PETotal on APOS_PurchaseEntry.Reference_No=APOS_PETotal.Reference_No and APOS_PurchaseEntry.Location=APOS_PETotal.Location and APOS_PurchaseEntry.Session=APOS_PETotal.Session and APOS_PurchaseEntry.Firm=APOS_PETotal.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code where APOS_PurchaseEntry.Location=@Location and APOS_PurchaseEntry.Date between Convert(DateTime,@FRMDT,103) and Convert(DateTime,@TODT,103) and APOS_PurchaseEntry.PESTATUS<>@PESTATUS and APOS_PurchaseEntry.Session=@Session and APOS_PurchaseEntry.Firm=@Firm and isNULL(APOS_Supplier_Master.LST_No,'')=''";


                    da = new SqlDataAdapter(mSQLureg1, con); da.SelectCommand.Parameters.AddWithValue("@PESTATUS", "Cancelled"); da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Location", poscode); da.SelectCommand.Parameters.AddWithValue("@FRMDT", frmdt); da.SelectCommand.Parameters.AddWithValue("@TODT", todt); da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                    dt = new DataTable(); da.Fill(dt);

                    ReportDocument crptD1 = new ReportDocument();
                    crptD1.Load(reportpath + "GSTR2B2BURCSV.rpt");
                    crptD1.SetDataSource(dt);
                    crptD1.SetParameterValue("FIRM", firm);
                    crptD1.SetParameterValue("HEADER", header);
                    Directory.CreateDirectory(path); getpath = path;
                    DiskFileDestinationOptions diskOpts1 = ExportOptions.CreateDiskFileDestinationOptions();
                    ExportOptions CrExportOptions1 = new ExportOptions();
                    CharacterSeparatedValuesFormatOptions CrFormatTypeOptions1 = new CharacterSeparatedValuesFormatOptions();
                    CrExportOptions1 = crptD1.ExportOptions;
                    {
                        CrExportOptions1.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                        CrExportOptions1.ExportFormatOptions = CrFormatTypeOptions1;
                        CrExportOptions1.ExportDestinationType = ExportDestinationType.DiskFile;
                        diskOpts1.DiskFileName = getpath + "B2BUR.csv";
                        CrExportOptions1.ExportDestinationOptions = diskOpts1;
                    }
                    crptD1.Export(CrExportOptions1);

                    FileInfo file1 = new FileInfo(getpath + "B2BUR" + ".csv");
                    List<List<string>> csvFile1 = File.ReadAllLines(file1.FullName).Select(x => x.Split(',').ToList()).ToList();
                    csvFile1.Insert(0, new List<string> { "Supply Type", "Invoice No", "Invoice Date", "Invoice Value", "Invoice Type", "Serial No", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess", "Place of Supply", "Eligibility", "IGST ITC AMOUNT", "CGST ITC AMOUNT", "SGST ITC AMOUNT", "CESS ITC AMOUNT", "Reverse Charge" });
                    File.WriteAllLines(file1.FullName, csvFile1.Select(x => string.Join(",", x)));


                    MessageBox.Show("B2BUR REPORT FOR GSTR2 EXPORT SUCCESSFULLY");
                }

                if (type == "CDNR")
                {
                    header = "SUMMARY FOR CDNR FROM " + frmdt + " TO " + todt;
                    string mSQLcdnr = "select APOS_Return.S_No,APOS_Return.POS_Code,APOS_Return.Reference_No,APOS_Return.Date,APOS_Return.Supplier_Code,APOS_Return.Supplier_Name,APOS_Return.Remark,APOS_Return.Item_Code,APOS_Return.Item_Description,APOS_Return.Unit,APOS_Return.Rate,APOS_Return.Quantity,APOS_Return.Amount,APOS_Return.Tax,APOS_Return.Cal_Vat,APOS_Return.Cal_Amt,APOS_Return.Pur_Cost,APOS_Return.Tax_Amt,APOS_Return.DiscPer,APOS_Return.DiscAmt,APOS_Return.NonTax_Amt,APOS_Return.Firm,APOS_Return.Session,APOS_Return.VT,APOS_Return.VT_Value,APOS_Return.ST,APOS_Return.ST_Value,APOS_Return.MRP,APOS_Return.CessPer,APOS_Return.CessAmt,APOS_Supplier_Master.Supplier_Name as Expr1,APOS_Supplier_Master.Designation,APOS_Supplier_Master.Address,APOS_Supplier_Master.CityName,APOS_Supplier_Master.StateName,APOS_Supplier_Master.CountryName,APOS_Supplier_Master.PinCode,APOS_Supplier_Master.PhoneNo,APOS_Supplier_Master.MobileNo,APOS_Supplier_Master.Fax,APOS_Supplier_Master.EmailId,APOS_Supplier_Master.LST_No,APOS_Supplier_Master.LST_Date,APOS_Supplier_Master.StateCode,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.StateType,APOS_RTotal.PurInvoice,APOS_RTotal.PurInvDate,APOS_RTotal.PurInvAmt,APOS_RTotal.DNNo,APOS_RTotal.Eligible,APOS_RTotal.Amount as Expr2,APOS_RTotal.RID,APOS_RTotal.TaxableAmt,APOS_RTotal.VAT from APOS_Return INNER JOIN APOS_Supplier_Master on APOS_Return.Supplier_Code=APOS_Supplier_Master.Supplier_Code INNER JOIN APOS_RTotal on APOS_Return.Reference_No=APOS_RTotal.Reference_No and APOS_Return.POS_Code=APOS_RTotal.Location and APOS_Return.Session=APOS_Rtotal.Session and APOS_Return.Firm=APOS_RTotal.Firm where APOS_Return.POS_Code=@Location and APOS_Return.Date between @FRMDT and @TODT and APOS_Return.RISTATUS<>@RISTATUS and APOS_Return.Session=@Session and APOS_Return.Firm=@Firm and APOS_Supplier_Master.LST_No<>''";


                    da = new SqlDataAdapter(mSQLcdnr, con);
                    da.SelectCommand.Parameters.AddWithValue("@Location", poscode);
                    da.SelectCommand.Parameters.AddWithValue("@FRMDT", Convert.ToDateTime(frmdt)); da.SelectCommand.Parameters.AddWithValue("@TODT", Convert.ToDateTime(todt));
                    da.SelectCommand.Parameters.AddWithValue("@RISTATUS", "Canceled"); da.SelectCommand.Parameters.AddWithValue("@Session", session); da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable(); da.Fill(dt);

                    ReportDocument crptD3 = new ReportDocument();

                    crptD3.Load(reportpath + "GSTR2CDNRCSV.rpt");
                    crptD3.SetDataSource(dt);
                    crptD3.SetParameterValue("FIRM", firm);
                    crptD3.SetParameterValue("HEADER", header);
                    Directory.CreateDirectory(path); getpath = path;
                    DiskFileDestinationOptions diskOpts3 = ExportOptions.CreateDiskFileDestinationOptions();
                    ExportOptions CrExportOptions3 = new ExportOptions();
                    CharacterSeparatedValuesFormatOptions CrFormatTypeOptions3 = new CharacterSeparatedValuesFormatOptions();
                    CrExportOptions3 = crptD3.ExportOptions;
                    {
                        CrExportOptions3.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                        CrExportOptions3.ExportFormatOptions = CrFormatTypeOptions3;
                        CrExportOptions3.ExportDestinationType = ExportDestinationType.DiskFile;
                        diskOpts3.DiskFileName = getpath + "CDNR.csv";
                        CrExportOptions3.ExportDestinationOptions = diskOpts3;
                    }
                    crptD3.Export(CrExportOptions3);

                    FileInfo file3 = new FileInfo(getpath + "CDNR" + ".csv");
                    List<List<string>> csvFile3 = File.ReadAllLines(file3.FullName).Select(x => x.Split(',').ToList()).ToList();
                    csvFile3.Insert(0, new List<string> { "GSTIN/UIN Recipient", "Invoice No", "Note Type", "Note Number", "Note Date", "Note Value", "Reason", "PRE GST", "Serial No", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess", "Place of Supply", "Eligibility", "IGST ITC AMOUNT", "CGST ITC AMOUNT", "SGST ITC AMOUNT", "CESS ITC AMOUNT" });
                    File.WriteAllLines(file3.FullName, csvFile3.Select(x => string.Join(",", x)));

                    MessageBox.Show("CDNR REPORT FOR GSTR2 EXPORT SUCCESSFULLY");
                }

                if (type == "HSN")
                {
                    header = "SUMMARY FOR HSN FROM " + frmdt + " TO " + todt;
                    string mSQLsal2 = "SELECT APOS_PurchaseEntry.S_No, APOS_PurchaseEntry.Location, APOS_PurchaseEntry.Pur_EntryNo, APOS_PurchaseEntry.Reference_No, APOS_PurchaseEntry.Date, APOS_PurchaseEntry.Expiry_Date, APOS_PurchaseEntry.Free_Qty, APOS_PurchaseEntry.Batch_No, APOS_PurchaseEntry.Item_Code, APOS_PurchaseEntry.Item_Description, APOS_PurchaseEntry.UOM, APOS_PurchaseEntry.Rate, APOS_PurchaseEntry.Quantity, APOS_PurchaseEntry.Amount, APOS_PurchaseEntry.Tax, APOS_PurchaseEntry.Supplier_Code, APOS_PurchaseEntry.Supplier_Name, APOS_PurchaseEntry.Employee_Code, APOS_PurchaseEntry.Employee_Name,APOS_PurchaseEntry.VT_Value,APOS_PurchaseEntry.ST_Value,APOS_PurchaseEntry.NonTax_Amt, APOS_PETotal.VAT,APOS_PETotal.VT1,APOS_PETotal.VT4,APOS_PETotal.ST1,APOS_PETotal.VT12,APOS_PETotal.ST2,APOS_PETotal.VT5,APOS_PETotal.VT14,APOS_PETotal.ST14,APOS_PETotal.IGST5,APOS_PETotal.IGST12,APOS_PETotal.IGST18,APOS_PETotal.IGST28, APOS_PETotal.Amount AS Expr1,APOS_PETotal.TaxPayable, APOS_PurchaseEntry.DiscAmt, APOS_PurchaseEntry.DiscPer, APOS_PurchaseEntry.CessAmt, APOS_PurchaseEntry.Tax_Amt, APOS_PurchaseEntry.Pur_Cost, APOS_PurchaseEntry.Cal_Amt, APOS_PurchaseEntry.Cal_Vat,APOS_Supplier_Master.StateCode,APOS_PETotal.Amount as Expr1,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.LST_No,APOS_PurchaseMaster.HSN FROM APOS_PurchaseEntry INNER JOIN APOS_PETotal on APOS_PurchaseEntry.Reference_No=APOS_PETotal.Reference_No and APOS_PurchaseEntry.Location=APOS_PETotal.Location and APOS_PurchaseEntry.Session=APOS_PETotal.Session and APOS_PurchaseEntry.Firm=APOS_PETotal.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code INNER JOIN APOS_PurchaseMaster on APOS_PurchaseEntry.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_PurchaseEntry.Location=APOS_PurchaseMaster.Location and APOS_PurchaseEntry.Firm=APOS_PurchaseMaster.Firm where APOS_PurchaseEntry.Location=@Location and APOS_PurchaseEntry.Date between Convert(DateTime,@FRMDT,103) and Convert(DateTime,@TODT,103) and APOS_PurchaseEntry.PESTATUS<>@PESTATUS and APOS_PurchaseEntry.Session=@Session and APOS_PurchaseEntry.Firm=@Firm";


                    da = new SqlDataAdapter(mSQLsal2, con); da.SelectCommand.Parameters.AddWithValue("@PESTATUS", "Cancelled"); da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Location", poscode); da.SelectCommand.Parameters.AddWithValue("@FRMDT", frmdt); da.SelectCommand.Parameters.AddWithValue("@TODT", todt); da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                    dt = new DataTable(); da.Fill(dt);

                    ReportDocument crptD2 = new ReportDocument();
                    crptD2.Load(reportpath + "GSTR2HSNCSV.rpt");
                    crptD2.SetDataSource(dt);
                    crptD2.SetParameterValue("FIRM", firm);
                    crptD2.SetParameterValue("HEADER", header);
                    Directory.CreateDirectory(path); getpath = path;
                    DiskFileDestinationOptions diskOpts2 = ExportOptions.CreateDiskFileDestinationOptions();
                    ExportOptions CrExportOptions2 = new ExportOptions();
                    CharacterSeparatedValuesFormatOptions CrFormatTypeOptions2 = new CharacterSeparatedValuesFormatOptions();
                    CrExportOptions2 = crptD2.ExportOptions;
                    {
                        CrExportOptions2.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                        CrExportOptions2.ExportFormatOptions = CrFormatTypeOptions2;
                        CrExportOptions2.ExportDestinationType = ExportDestinationType.DiskFile;
                        diskOpts2.DiskFileName = getpath + "HSN.csv";
                        CrExportOptions2.ExportDestinationOptions = diskOpts2;
                    }
                    crptD2.Export(CrExportOptions2);

                    FileInfo file2 = new FileInfo(getpath + "HSN" + ".csv");
                    List<List<string>> csvFile2 = File.ReadAllLines(file2.FullName).Select(x => x.Split(',').ToList()).ToList();
                    csvFile2.Insert(0, new List<string> { "Serial No", "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Taxable Value", "IGST", "CGST", "SGST/UT", "CESS" });
                    File.WriteAllLines(file2.FullName, csvFile2.Select(x => string.Join(",", x)));

                    MessageBox.Show("HSN REPORT FOR GSTR2 EXPORT SUCCESSFULLY");
                }

            }
            catch (SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                // Fill opened and closed con itself, so this only matters if an exception left it
                // open.
                con.Close();
            }
        }

    }
}
