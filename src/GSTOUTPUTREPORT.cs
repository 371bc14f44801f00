/*
 * Windows Forms screen for GST output reports. On load it reads the firm and session from the
 * owner window's title, connects to that firm's database, fills the POS list and reads output
 * settings from an INI file. The OK button gathers the chosen report type, POS and date range into
 * fields and hands them through a delegate to a GSTB2B form before showing it. One helper writes
 * an empty B2B Excel template into a given folder, and another copies every CSV in the configured
 * folder into sheets of one new workbook through OLE DB. Load must run first, because it sets the
 * firm, session, connections and folder that the other methods read.
 */
using System;
using ClosedXML.Excel;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExcelDataReader;
using System.DirectoryServices;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Data.SqlClient;

namespace POS
{
    public partial class GSTOUTPUTREPORT : Form
    {
        /// <summary>
        /// Connection to the main database, built in the constructor; Load uses it only to look up
        /// the report path, while con points at the per-firm, per-session database.
        /// </summary>
        SqlConnection mcon;
        SqlDataAdapter da;
        SqlCommand cmd;
        DataSet ds, dsRPTPATH;
        DataTable dt;
        /// <summary>
        /// Filled by Load and btnOK_Click and read later; path is the CSV folder used by MCSVICSV
        /// and comes from the INI key PATHGSTR1.
        /// </summary>
        String frmdt, todt, type, session, firm, poscode, mname, spd, header, TIN,path,line;
        SqlConnection con = new SqlConnection();
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        int i = 0, j = 0;
        ArrayList a;
        List<POS.Class.FlatInvoiceRow> allRows = new List<POS.Class.FlatInvoiceRow>();
        /// <summary>
        /// Stays "N" unless Load finds a POS flagged PDEFAULT='Y'; it is passed on to the report
        /// form.
        /// </summary>
        string def = "N";
        string getpath = "";
        /// <summary>
        /// Default used when Load fails before reading HSNFRMT; Load otherwise replaces it with
        /// whatever the INI returns.
        /// </summary>
        string hsnfrmt="1";
        string finperiod = "032025";
        string reportpath = "";

        private System.ComponentModel.IContainer components;
        private Label label1;
        private ComboBox cmbRPTTYPE;
        private Label label2;
        private Label label3;
        private DateTimePicker dateFROM;
        private DateTimePicker dateTO;
        private Button btnOK;
        private Button btnCLOSE;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripClose;
        private ToolStripButton toolStripNew;
        private ToolStripButton toolStripAlert;
        private ToolStripButton toolStripPrint;
        private ComboBox cmbPOS;
        private Label label5;
        private Button btnGNEXCEL;
        private Button btnGENERATEJSON;

        public GSTOUTPUTREPORT()
        {
            // CreateConnection has to run before SqlCon is read on the next line.
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        

        private void GSTOUTPUTREPORT_Load(object sender, EventArgs e)
        {
            try
            {
                string ownertext = Owner.Text;
                // If "--" is absent, IndexOf returns -1 and Substring(0) keeps the whole title, so
                // the session search then runs over the full text.
                string t = ownertext.Substring(ownertext.IndexOf("--") + 1);
                // Session is the first digits-dash-digits run after the "--", for example "12-34"
                // in "...--12-34...".
                Regex rx = new Regex(@"(\d+)[-](\d+)");
                Match match = rx.Match(t);
                session = match.Value;
                // Firm is the trimmed text between "->" and "-@-"; a title "...-> X -@-..." gives
                // "X", and no match gives an empty firm.
                string pattern = @"->(.*?)-@-";
                Match mat = Regex.Match(ownertext, pattern);
                firm = mat.Groups[1].Value.Trim();
                dlac.CreateConnection(firm,session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                // The first run of three slash-separated numbers in the title sets both date
                // pickers, so both ends of the range start on the same day.
                Regex r = new Regex(@"(\d+)[/](\d+)[/](\d+)");
                Match m = r.Match(ownertext);
                dateFROM.Text = m.Value;
                dateTO.Text = m.Value;
                mname = Environment.MachineName;
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "SD POS");            //-------
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);            //-------
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds);
                // No row for this machine and firm counts as inactive, which selects the
                // APOS_SaleInfo branch below.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    spd = ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                {
                    spd = "False";
                }
                // Only the exact string "False" takes this branch; any other value of Active lists
                // POS names from AUTO_CDPOS instead.
                if (spd == "False")
                {
                    String strcmb = "select POS_Code from APOS_SaleInfo where Firm=@Firm";
                    da = new SqlDataAdapter(strcmb, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_SaleInfo");
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        cmbPOS.DataSource = ds.Tables[0];
                        cmbPOS.DisplayMember = "POS_Code";
                        cmbPOS.SelectedIndex = 0;
                    }
                }
                else
                {
                    String strcmb = "select POSNAME from AUTO_CDPOS where Firm=@Firm";
                    da = new SqlDataAdapter(strcmb, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        cmbPOS.DataSource = ds.Tables[0];
                        cmbPOS.DisplayMember = "POSNAME";
                        // Nothing is selected here, so the box stays blank unless a default POS is
                        // found by the next query.
                        cmbPOS.SelectedIndex = -1;
                    }
                    String strcmb1 = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(strcmb1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        def = "Y";
                        cmbPOS.Text = ds.Tables[0].Rows[0]["POSNAME"].ToString();
                    }

                }
                string strcmbrpt = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(strcmbrpt, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                // An empty ReportPath or no row at all falls back to the built-in folder.
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                { reportpath = String.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) == true ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString(); }
                else
                { reportpath = @"C:\NORVENO\"; }
                // The INI name is appended with no separator added, so the stored report path must
                // end with a backslash.
                POS.Class.IniFile ini = new POS.Class.IniFile(reportpath + "SETTING.ini");
                path = ini.IniReadValue("SP", "PATHGSTR1");
                hsnfrmt= ini.IniReadValue("SP", "HSNFRMT");
                cmbRPTTYPE.Focus();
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
                // Fill opens and closes a closed connection by itself; this Close also covers an
                // exception thrown midway.
                con.Close();
            }


        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The placeholder "--SELECT--" counts as no choice.
            if (String.IsNullOrEmpty(cmbRPTTYPE.Text.Trim()) || cmbRPTTYPE.Text.Trim().Equals("--SELECT--"))
            {
                MessageBox.Show("PLEASE CHOOSE GST REPORT TYPE"); return;
            }
            // The filter values are copied into fields because DELEGATE_CALL reads them from
            // there.
            poscode = cmbPOS.Text.Trim();
            type = cmbRPTTYPE.Text.Trim();
            frmdt = dateFROM.Text;
            todt = dateTO.Text;
            POS.Report.GSTB2B f = new POS.Report.GSTB2B();
            // The data is passed before Show, so the report form already holds the filters when it
            // appears.
            DELEGATE_CALL(f);
            f.Show();
        }
        private void DELEGATE_CALL(POS.Report.GSTB2B f)
        {
            delPASSDATA dl = new delPASSDATA(f.DATA);
            dl(frmdt, todt, type, session, firm, poscode,def,hsnfrmt);
        }
        /// <summary>
        /// The signature must match GSTB2B.DATA parameter for parameter, or the constructor call in
        /// DELEGATE_CALL will not compile.
        /// </summary>
        delegate void delPASSDATA(String frmdt, String todt, String type, String session, String firm, string poscode,string def, string hsnfrmt);
        private void GENERATEEXCELB2B(string getpath)
        {
            try
            {
                // CreateDirectory does nothing when the folder already exists.
                DirectoryInfo dir = Directory.CreateDirectory(getpath);  //>> creates the directory, if it does not already exist
                DirectoryInfo di = new DirectoryInfo(getpath);
                if (!di.Exists)
                {
                    MessageBox.Show("Output Directory doesn't Exist.Please Create Directory on this location");
                }
                // An existing template is deleted first: ExcelPackage would otherwise open the old
                // file, and adding a second "GSTR1B2B" sheet would throw.
                FileInfo file = new FileInfo(di.FullName + "\\TemplateB2B.xlsx");
                if (file.Exists)
                {
                    file.Delete();
                    file = new FileInfo(di.FullName + "\\TemplateB2B.xlsx");
                }
                using (var package = new OfficeOpenXml.ExcelPackage(file))
                {
                    // The ten header cells below must stay in step with the ten-column range
                    // styled after them.
                    var worksheet = package.Workbook.Worksheets.Add("GSTR1B2B");
                    worksheet.Cells[1, 1].Value = "GSTIN/UIN of Recipient";
                    worksheet.Cells[1, 2].Value = "Invoice No.";
                    worksheet.Cells[1, 3].Value = "Invoice Date";
                    worksheet.Cells[1, 4].Value = "Invoice Value";
                    worksheet.Cells[1, 5].Value = "Place of Supply";
                    worksheet.Cells[1, 6].Value = "Reverse Charge";
                    worksheet.Cells[1, 7].Value = "Invoice Type";
                    worksheet.Cells[1, 8].Value = "Rate";
                    worksheet.Cells[1, 9].Value = "Taxable Value";
                    worksheet.Cells[1, 10].Value = "Cess";
                    using (var range = worksheet.Cells[1, 1, 1, 10])
                    {
                        range.Style.Font.Bold = true;
                        range.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                        range.Style.Fill.BackgroundColor.SetColor(Color.Azure);
                        range.Style.Font.Color.SetColor(Color.Black);
                    }
                    // Header & Footer
                    worksheet.HeaderFooter.OddHeader.CenteredText = "&24&U&\"Arial,Regular Bold\" B2B";
                    // The page-number and page-count codes are filled in by Excel when the sheet
                    // is printed.
                    worksheet.HeaderFooter.OddFooter.RightAlignedText = string.Format("Page {0} of {1}", OfficeOpenXml.ExcelHeaderFooter.PageNumber, OfficeOpenXml.ExcelHeaderFooter.NumberOfPages);
                    worksheet.HeaderFooter.OddFooter.CenteredText = OfficeOpenXml.ExcelHeaderFooter.SheetName;
                    worksheet.HeaderFooter.OddFooter.LeftAlignedText = OfficeOpenXml.ExcelHeaderFooter.FilePath + OfficeOpenXml.ExcelHeaderFooter.FileName;

                    // Save file
                    package.Workbook.Properties.Title = "GSTR1B2B";
                    package.Workbook.Properties.Author = "IXRORIO";
                    package.Workbook.Properties.Comments = "THIS EXCEL SHEET FOR GSTR1 B2B";
                    package.Workbook.Properties.Company = "TELRONO";
                    package.Save();
                }
            }
            catch (SqlException e)
            {
                e.ToString();
            }
            catch (Exception e)
            {
                // Any other failure, such as deleting a template that Excel holds open, ends here,
                // and no file is written.
                MessageBox.Show("Excel Sheet might be open");
                e.ToString();
            }
        }

        private void MCSVICSV()
        {
            // One timestamp names both the workbook and the error log, so every CSV in a run lands
            // in the same workbook and a failed run's log matches its name.
            string fileTimestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            string errorFilePath = path + "\\Log\\";
            try
            {
                string madUploadPath = path ?? "";

                string fileLocation = path ?? "";
                string fileExt = ".csv";


                string delimiter = ",";

                string ccsheetname = "GSTR1" ;


                string create = "";
                string tablele = "";
                string insert = "";
                string directoryPath = madUploadPath;
                // Only files directly in the folder are read; each CSV becomes one sheet.
                foreach (string file in Directory.GetFiles(directoryPath, "*" + fileExt))
                {

                    StreamReader sr = new StreamReader(file);
                    // The sheet name is the file name without folder or extension, so
                    // "...\\sales.csv" gives "sales".
                    string tablename = file.Replace(directoryPath, "").Replace(fileExt, "").Replace("\\", "");

                    // The header line becomes one Text column per comma-separated name; a header
                    // "a,b" gives "([a] Text,[b] Text)".
                    create = " Create Table [" + tablename + "] ([" + sr.ReadLine().Replace(delimiter, "] Text,[") + "] Text)";

                    sr.Close();
                    string con = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + fileLocation + "\\" + ccsheetname + "_" + fileTimestamp + ";Extended Properties=\"Excel 12.0 Xml;HDR=YES;\"";
                    // Mono has no OLE DB: its OleDbConnection constructor throws, and the half-made object's finalizer then ends the program.
                    if (Type.GetType("Mono.Runtime") != null) throw new NotSupportedException("OleDb is not implemented.");
                    System.Data.OleDb.OleDbConnection excelConnection = new System.Data.OleDb.OleDbConnection();
                    System.Data.OleDb.OleDbCommand excelCommand = new System.Data.OleDb.OleDbCommand();
                    excelConnection.ConnectionString = con;


                    excelConnection.Open();
                    excelCommand.Connection = excelConnection;
                    excelCommand.CommandText = create;
         
                    excelCommand.ExecuteNonQuery();
                    int rowNumber = 0;
                    line = "";

                    StreamReader sr1 = new StreamReader(file);
                    // Rows are inserted one at a time; row 0 only records the column list for the
                    // later inserts.
                    while ((line = sr1.ReadLine()) != null)
                    {

                        if (rowNumber == 0)
                        {
                            string columnNames = "[" + line.Replace(delimiter, "],[") + "]";
                            tablele = columnNames;
                        }
                        else
                        {
                            // Inside each quoted field, apostrophes and commas become spaces, then
                            // the quotes are removed before splitting; a line a,"x,y",b becomes a,
                            // x y, b, three values.
                            Regex regex_for_input = new Regex(@"\""(.*?)\""");

                            string mb1 = regex_for_input.Replace(line, m => m.Value.Replace("'", " "));
                            string mb2 = regex_for_input.Replace(mb1, m => m.Value.Replace(',', ' '));

                            string[] values = mb2.Replace("\"", "").Split(new string[] { delimiter }, StringSplitOptions.None);
                            // One "?" per value. OLE DB binds parameters by position, so adding
                            // them in the same order as the values is what matches them to the
                            // columns.
                            insert = "Insert into [" + tablename + "] (" + tablele + ") VALUES(" + string.Join(",", Enumerable.Repeat("?", values.Length)) + ")";
                            excelCommand.CommandText = insert;
                            excelCommand.Parameters.Clear();
                            foreach (string value in values)
                            {
                                excelCommand.Parameters.AddWithValue("?", value);
                            }
                            excelCommand.ExecuteNonQuery();
                        }

                        rowNumber++;

                    }
                    excelConnection.Close();
                    sr1.Close();
                }
            }
            catch (Exception ex)
            {
                // The log keeps only the message, and any failure stops the CSVs not yet
                // processed.
                using (StreamWriter sw = File.CreateText(errorFilePath + "\\" + "ErrorLog" + "_" + fileTimestamp + ".log"))
                {
                    sw.WriteLine(ex.Message.ToString());
                }
            }
        }
    }
}
