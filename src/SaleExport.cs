/*
 * Exports sale data from the database to Excel through a small dialog. On load, the firm name and
 * session are read from the owner window's title and passed to DataLAccess to build the
 * connection. "Blank Format" writes a header-only SaleFormat.xlsx into the chosen folder. "Export"
 * reads billing lines joined to their bill print rows and writes them into SaleImport.xlsx, using
 * SaleFormat.xlsx as its template, so the blank format must exist in that folder first. Each close
 * path asks for confirmation, and Enter moves focus to the next control.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using ClosedXML.Excel;

namespace POS
{
    public partial class SaleExport : Form
    {
        /// <summary>
        /// Replaced in the Load handler by a connection built from dlac's connection string; the
        /// export adapter uses it, and the export's finally block closes it.
        /// </summary>
        SqlConnection con = new SqlConnection();
        DataLAccess dlac = new DataLAccess();
        SqlDataAdapter da;
        DataSet ds;
        DataTable dt;
        /// <summary>
        /// sttax and vttax hold the tax-percentage text for the row being written and are
        /// reassigned on every row.
        /// </summary>
        string firm, sttax, vttax, session;
        /// <summary>
        /// Counts rows written during an export; data row i lands on sheet row i + 1, below the
        /// header.
        /// </summary>
        int i;


        public SaleExport()
        {
            InitializeComponent();
        }
        private void SALEIMPORT_Load(object sender, EventArgs e)
        {

            // The form must be shown with an owner, because the firm and session are parsed from
            // the owner's title.
            string text = Owner.Text;
            // If "--" is absent, IndexOf gives -1, so the search starts at index 0 and covers the
            // whole title.
            string newtxt = text.Substring(text.IndexOf("--") + 1);
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"(\d+)[-](\d+)");
            System.Text.RegularExpressions.Match m = r.Match(newtxt);
            // Takes the first digits-dash-digits run, e.g. "--12-13" gives "12-13"; with no match,
            // session is an empty string.
            session = m.Value;
            string pattern = @"->(.*?)-@-";
            System.Text.RegularExpressions.Match word = System.Text.RegularExpressions.Regex.Match(text, pattern);
            // The lazy group takes the text between the first "->" and the next "-@-", trimmed, so
            // "->X -@-" gives "X".
            firm = word.Groups[1].Value.Trim();
            // CreateConnection has to run before SqlCon is read on the next line.
            dlac.CreateConnection(firm, session);
            con = new SqlConnection(dlac.SqlCon.ConnectionString);



            txtPATH.Text = @"G:\SaleImport";


        }
        private void btnBLANKFORMAT_Click(object sender, EventArgs e)
        {
            try
            {
                // CreateDirectory builds any missing folders and does nothing if the folder
                // already exists.
                System.IO.Directory.CreateDirectory(txtPATH.Text.Trim());
                DirectoryInfo lstrDirInfo = new DirectoryInfo(txtPATH.Text.Trim());
                if (lstrDirInfo.Exists == false)
                {
                    MessageBox.Show("Output Directory doesn't Exist.Please Create Directory on this location");
                }

                FileInfo outputFile1 = new FileInfo(lstrDirInfo.FullName + @"\SaleFormat.xlsx");
                if (outputFile1.Exists)
                {
                    // The old file is removed so the package below starts a new workbook instead
                    // of opening the existing one; the new FileInfo drops the cached state of the
                    // deleted file.
                    outputFile1.Delete();
                    outputFile1 = new FileInfo(lstrDirInfo.FullName + @"\SaleFormat.xlsx");
                }

                using (ExcelPackage excel = new ExcelPackage(outputFile1))
                {

                    // Export writes into this sheet by column number, so these 25 headers and the
                    // indexes in btnEXPORT_Click must stay in step.
                    ExcelWorksheet wsImport = excel.Workbook.Worksheets.Add("Sale Import");


                    wsImport.Cells[1, 1].Value = "Invoice No.";
                    wsImport.Cells[1, 2].Value = "Invoice Date";
                    wsImport.Cells[1, 3].Value = "Party Name";
                    wsImport.Cells[1, 4].Value = "Item Name";
                    wsImport.Cells[1, 5].Value = "Qty.";
                    wsImport.Cells[1, 6].Value = "Rate";
                    wsImport.Cells[1, 7].Value = "GoDown";
                    wsImport.Cells[1, 8].Value = "Sales Ledger";
                    wsImport.Cells[1, 9].Value = "Sales Amt";
                    wsImport.Cells[1, 10].Value = "Excise Ledger";
                    wsImport.Cells[1, 11].Value = "Excise Amt";
                    wsImport.Cells[1, 12].Value = "Education Cess";
                    wsImport.Cells[1, 13].Value = "Education Cess Amt.";
                    wsImport.Cells[1, 14].Value = "Higher Education Cess";
                    wsImport.Cells[1, 15].Value = "Higher Education Cess Amt";
                    wsImport.Cells[1, 16].Value = "Vat CST Ledger";
                    wsImport.Cells[1, 17].Value = "Vat CST Amount";
                    wsImport.Cells[1, 18].Value = "SAT Ledger";
                    wsImport.Cells[1, 19].Value = "SAT Amount";
                    wsImport.Cells[1, 20].Value = "Discount";
                    wsImport.Cells[1, 21].Value = "Freight";
                    wsImport.Cells[1, 22].Value = "Round Off(+)";
                    wsImport.Cells[1, 23].Value = "Round Off(-)";
                    wsImport.Cells[1, 24].Value = "Amount";
                    wsImport.Cells[1, 25].Value = "Narration";

                    // Formatting Heading
                    using (ExcelRange cells = wsImport.Cells[1, 1, 1, 25])//Assign address range
                    {
                        // The style applies to the header row only, columns 1 through 25.
                        cells.Style.Font.Bold = true;
                        cells.Style.Fill.PatternType = ExcelFillStyle.Solid;
                        cells.Style.Fill.BackgroundColor.SetColor(Color.Azure);
                        cells.Style.Font.Color.SetColor(Color.Black);
                    }

                    // Header and footer
                    wsImport.HeaderFooter.OddHeader.CenteredText = "&24&U&\"Arial,Regular Bold\" Menu Items";
                    // Uses the library's page-number and page-count codes, so Excel fills them in
                    // when printing.
                    wsImport.HeaderFooter.OddFooter.RightAlignedText = string.Format("Page {0} of {1}", ExcelHeaderFooter.PageNumber, ExcelHeaderFooter.NumberOfPages);
                    wsImport.HeaderFooter.OddFooter.CenteredText = ExcelHeaderFooter.SheetName;
                    wsImport.HeaderFooter.OddFooter.LeftAlignedText = ExcelHeaderFooter.FilePath + ExcelHeaderFooter.FileName;

                    //add general document properties
                    excel.Workbook.Properties.Title = "Sale Import";
                    excel.Workbook.Properties.Author = "XYZ";
                    excel.Workbook.Properties.Comments = "This excel sheet for Menu Items";
                    excel.Workbook.Properties.Company = "SAMPLE SYSTEMS LTD";
                    // Save the excel file
                    excel.Save();
                    MessageBox.Show("Blank Format created Successfully");

                }
            }
            catch (SqlException ex)
            {
                // SQL errors end the handler without any message.
                ex.ToString();
            }
            catch (Exception ex)
            {
                // Every other failure, such as the file being locked by Excel, shows this message.
                MessageBox.Show("Excel Sheet might be open");
                ex.ToString();
            }

        }
        private void btnEXPORT_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The inner join keeps only billing lines whose bill has a BillPrint row, and
                // writes one sheet row per billing line.
                string Query = "select APOS_Billing.Bill_No,APOS_Billing.Date,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Cust_Code,APOS_Billing.Item_Description,APOS_Billing.Quantity,APOS_Billing.MRP,APOS_Billing.VAT_Percentage,APOS_Billing.Taxable_Amt,APOS_Billing.NonTax_Amt,APOS_Billing.VT,APOS_Billing.VT_Value,APOS_Billing.ST,APOS_Billing.ST_Value,APOS_Billing.NetAmount from APOS_Billing INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No";
                da = new SqlDataAdapter(Query, con);
                dt = new DataTable();
                ds = new DataSet();
                da.Fill(ds);
                // dt supplies the rows written below; Fill opens the closed connection itself and
                // closes it again afterwards.
                da.Fill(dt);

                DirectoryInfo lstrDirInfo = new DirectoryInfo(txtPATH.Text.Trim());
                if (lstrDirInfo.Exists == false)
                {
                    // Execution carries on after this message.
                    MessageBox.Show("First click on a Blank Format then click on Import");
                }
                // SaleFormat.xlsx from "Blank Format" is the template. If it is absent, the
                // package fails to open and the error is shown to the user.
                FileInfo inputFile1 = new FileInfo(lstrDirInfo.FullName + @"\SaleFormat.xlsx");

                FileInfo outputFile1 = new FileInfo(lstrDirInfo.FullName + @"\SaleImport.xlsx");
                if (outputFile1.Exists)
                {
                    // The previous SaleImport.xlsx is deleted so the output is rebuilt from the
                    // template each time.
                    outputFile1.Delete();
                    outputFile1 = new FileInfo(lstrDirInfo.FullName + @"\SaleImport.xlsx");
                }
                // Reset so that every export starts again at sheet row 2.
                i = 0;
                // The package starts from the contents of SaleFormat.xlsx and saves to
                // SaleImport.xlsx, leaving the template unchanged.
                using (ExcelPackage excel = new ExcelPackage(outputFile1, inputFile1))
                {
                    ExcelWorksheet workSheet = excel.Workbook.Worksheets[1];
                    foreach (DataRow row in dt.AsEnumerable())
                    {
                        i++;
                        // Row i + 1 skips the header row, so the first record goes to row 2.
                        workSheet.Cells[i + 1, 1].Value = row["Bill_No"].ToString();
                        // Dates are written as day/month/year text; a database null here cannot be
                        // converted and ends the export through the catch.
                        workSheet.Cells[i + 1, 2].Value = Convert.ToDateTime(row["Date"]).ToString("dd/MM/yyyy");
                        // The Party Name column gets the settlement mode plus " Sale", e.g. "Cash"
                        // becomes "Cash Sale"; columns 7, 10–15, 20–23 and 25 are left blank.
                        workSheet.Cells[i + 1, 3].Value = row["Sett_Mode"].ToString() + " Sale";
                        workSheet.Cells[i + 1, 4].Value = row["Item_Description"].ToString();
                        workSheet.Cells[i + 1, 5].Value = row["Quantity"].ToString();
                        workSheet.Cells[i + 1, 6].Value = row["MRP"].ToString();

                        // The ledger name is built from the VAT rate, e.g. 5 becomes "Sales @ 5%".
                        workSheet.Cells[i + 1, 8].Value = "Sales @ " + row["VAT_Percentage"].ToString() + "%";
                        // Taxable and non-taxable amounts are added as doubles, e.g. 100.5 + 20
                        // gives "120.5".
                        workSheet.Cells[i + 1, 9].Value = (Convert.ToDouble(row["Taxable_Amt"]) + Convert.ToDouble(row["NonTax_Amt"])).ToString();
                        // "NT" is turned into 0 for the ledger name; any other ST value is used as
                        // given. ST fills columns 16–17 and VT fills columns 18–19.
                        if (row["ST"].ToString().Equals("NT"))
                        {
                            sttax = "0";
                        }
                        else
                        {
                            sttax = row["ST"].ToString();
                        }
                        workSheet.Cells[i + 1, 16].Value = "Output Vat @ " + sttax + "%";
                        workSheet.Cells[i + 1, 17].Value = row["ST_Value"].ToString();
                        if (row["VT"].ToString().Equals("NT"))
                        {
                            vttax = "0";
                        }
                        else
                        {
                            vttax = row["VT"].ToString();
                        }
                        workSheet.Cells[i + 1, 18].Value = "Output Sat @ " + vttax + "%";
                        workSheet.Cells[i + 1, 19].Value = row["VT_Value"].ToString();
                        // The line's net amount goes to the Amount column.
                        workSheet.Cells[i + 1, 24].Value = row["NetAmount"].ToString();
                    }
                    // Turns off page-layout view so the file opens in normal view.
                    workSheet.View.PageLayoutView = false;
                    excel.Save();
                    MessageBox.Show("Sale Exported Successfully");
                }
            }
            catch (SqlException ex)
            {
                ex.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Sale Export failed: " + ex.Message);
            }
            finally
            {
                // Runs on success and on failure; closing a connection that is already closed does
                // nothing.
                con.Close();
            }
        }

        private void btnCLOSE_Click(object sender, EventArgs e)
        {
            // OK closes the form; Cancel leaves it open.
            if (MessageBox.Show("Do You Want to Close ?", "Close", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                Close();
            }
        }

        private void SALEIMPORT_FormClosed(object sender, FormClosedEventArgs e)
        {
            txtPATH.Text = "";
            // The owner must be a Login form, or this cast throws.
            Login s1 = (Login)this.Owner;
        }

        private void toolStripClose_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You Want to Close ?", "Close", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                Close();
            }
        }

        private void SALEIMPORT_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape asks before closing; Cancel leaves the form open.
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult result = MessageBox.Show("Do You Want to Close ?", "Close", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (result == DialogResult.OK)
                {
                    Close();
                }
                if (result == DialogResult.Cancel)
                {
                    return;
                }
            }
            if (e.KeyCode == Keys.Enter)
            {
                // KeyPreview, set in the designer, lets the form see Enter before the focused
                // control does; suppressing the key stops that control from handling it, and focus
                // moves on as with Tab.
                e.SuppressKeyPress = true;
                this.SelectNextControl(this.ActiveControl, true, true, true, true);
            }
        }
    }
}
