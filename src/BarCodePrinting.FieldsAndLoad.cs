using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using POS.Class;

namespace POS
{
    /// <summary>
    /// What the barcode screen's own files use and none of them declares: its state; its start (firm and
    /// session from the owner's title, the tills, the default location, the report folder, and the label
    /// printer, labels across and FSSAI number from SETTING.ini); the setters that the item, reference and
    /// rate lists call; the clean-up after a print run; and the raw print of a filled label template.
    /// </summary>
    public partial class BarCodePrinting : Form
    {
        SqlConnection con = new SqlConnection();
        SqlCommand cmd;
        SqlDataAdapter da;
        SqlDataReader reader;
        DataSet ds;
        DataTable dt, dtn;
        DataLAccess dlac = new DataLAccess();
        string firm, session, location = "", reportpath = "", printer = "", fssaino = "", str, query, type, ptype, prntbbd, fileErrorPath;
        string code = "", mrp = "0", rate = "0", lbl = "", ratetext = "", bcode = "", bcodeprint = "", idesc = "", sbbd = "", sfssai = "";
        int qty, i, paircount;

        /// <summary>The text template of the chosen label size in the report folder, e.g. T50X25S.prn.</summary>
        string prnpath
        {
            get { return cmbPSIZE.Text.Trim().Length == 0 ? null : reportpath + cmbPSIZE.Text.Trim() + ".prn"; }
        }

        public BarCodePrinting()
        {
            InitializeComponent();
        }

        private void BarCodePrinting_Load(object sender, EventArgs e)
        {
            try
            {
                string title = Owner.Text;
                session = Regex.Match(title.Substring(title.IndexOf("--") + 1), @"(\d+)[-](\d+)").Value;
                firm = Regex.Match(title, @"->(.*?)-@-").Groups[1].Value.Trim();
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                DataMAccess dmac = new DataMAccess();
                dmac.CreateConnection();
                dt = new DataTable();
                new SqlDataAdapter("select ReportPath from APOS_ReportPath", dmac.SqlCon).Fill(dt);
                reportpath = dt.Rows.Count > 0 && dt.Rows[0]["ReportPath"].ToString().Length > 0 ? dt.Rows[0]["ReportPath"].ToString() : @"C:\NORVENO\";
                da = new SqlDataAdapter("select POS_Code from APOS_SaleInfo where Firm=@Firm", con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dt = new DataTable();
                da.Fill(dt);
                cmbPOS.DataSource = dt;
                cmbPOS.DisplayMember = "POS_Code";
                da = new SqlDataAdapter("select Location from APOS_DefaultLocation where Firm=@Firm", con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dt = new DataTable();
                da.Fill(dt);
                location = dt.Rows.Count > 0 ? dt.Rows[0]["Location"].ToString() : "";
                IniFile ini = DataMAccess.Settings();
                printer = ini.IniReadValue("SP", "BARCODEPRINTER");
                fssaino = ini.IniReadValue("SP", "FSSAINO");
                int.TryParse(ini.IniReadValue("SP", "PAIRCOUNT"), out paircount);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>The item chosen in the item list ("Help for Bar Printing").</summary>
        public void PassValue(string id, string nm)
        {
            textBox1.Text = id;
        }

        /// <summary>
        /// The purchase chosen in the reference list ("Reference No Help for Barcode"): its lines, one label
        /// per unit bought, with the item's latest MRP and first rate at that location.
        /// </summary>
        public void PassValue3(string id, string nm)
        {
            da = new SqlDataAdapter("select E.Item_Code, E.Item_Description, CAST(E.Quantity as int) as Quantity, T.MRP, T.Rate_F, E.Batch_No from APOS_PurchaseEntry E " +
                "left join APOS_TempRate T on T.Item_Code=E.Item_Code and T.Location=E.Location and T.Firm=E.Firm and T.ModifyDate=(select max(ModifyDate) from APOS_TempRate R " +
                "where R.Item_Code=E.Item_Code and R.Location=E.Location and R.Firm=E.Firm) where E.Reference_No=@Reference_No and E.Location=@Location and E.Session=@Session and E.Firm=@Firm", con);
            da.SelectCommand.Parameters.AddWithValue("@Reference_No", id);
            da.SelectCommand.Parameters.AddWithValue("@Location", location);
            da.SelectCommand.Parameters.AddWithValue("@Session", session);
            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
            dt = new DataTable();
            da.Fill(dt);
            dgvPURENTRY.Rows.Clear();
            foreach (DataRow row in dt.Rows)
            {
                dgvPURENTRY.Rows.Add(row.ItemArray);
            }
        }

        /// <summary>The rate chosen in the rate list.</summary>
        public void PassRate(string rate)
        {
            textBox4.Text = rate;
        }

        /// <summary>Takes the printed labels off the queue: the report sizes print the single-item ones.</summary>
        private void GETQUERY()
        {
            cmd = new SqlCommand(ptype == "2" ? "delete from AUTO_SUBITEM where BTYPE='SEL' and VPRINT='1' and Firm=@Firm" : "delete from AUTO_SUBITEM where VPRINT='1' and Firm=@Firm", con);
            cmd.Parameters.AddWithValue("@Firm", firm);
            con.Open();
            cmd.ExecuteNonQuery();
            con.Close();
        }

        /// <summary>Empties the firm's label rows of the last run.</summary>
        private void DTEMPSI()
        {
            cmd = new SqlCommand("delete from APOS_TEMPSI where IFIRMCOL1=@Firm", con);
            cmd.Parameters.AddWithValue("@Firm", firm);
            con.Open();
            cmd.ExecuteNonQuery();
            con.Close();
        }

        /// <summary>
        /// Sends a filled label template to the named printer (the default one when no name is set) as one
        /// document, through the printing system; false when there is no such printer (nothing is printed then).
        /// </summary>
        public static bool SendBytesToPrinter(string szPrinterName, IntPtr pBytes, int dwCount)
        {
            byte[] bytes = new byte[dwCount];
            Marshal.Copy(pBytes, bytes, 0, dwCount);
            DOCINFOA di = new DOCINFOA { pDocName = "Barcode Labels", pDataType = "RAW" };
            using (PrintDocument doc = new PrintDocument())
            using (Font font = new Font(FontFamily.GenericMonospace, 8))
            {
                doc.DocumentName = di.pDocName;
                if (!string.IsNullOrEmpty(szPrinterName))
                {
                    doc.PrinterSettings.PrinterName = szPrinterName;
                }
                if (PrinterSettings.InstalledPrinters.Count == 0 || !doc.PrinterSettings.IsValid)
                {
                    return false;
                }
                string text = Encoding.UTF8.GetString(bytes);
                doc.PrintController = new StandardPrintController();
                doc.PrintPage += (s, e) => e.Graphics.DrawString(text, font, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top);
                doc.Print();
            }
            return true;
        }
    }
}
