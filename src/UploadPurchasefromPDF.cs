/*
 * Reads a supplier bill from a PDF and a JSON field mapping, turns the PDF text into product
 * records, and shows them in the grid with renamed columns. The user first picks both files with
 * the browse buttons; Import then reads the mapping into a field, parses products with the
 * token-based parser, and builds a DataTable from the mapping. ExtractTextFromPdf gives both
 * parsers the same page text. Any failure during import is shown as the full exception text in a
 * message box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using UglyToad.PdfPig;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using System.IO;
using System.Dynamic;

namespace POS
{
    public partial class UploadPurchasefromPDF : Form
    {
        public UploadPurchasefromPDF()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Stores the purchase entry form reference before building the controls; the parameterless
        /// constructor leaves it null.
        /// </summary>
        public UploadPurchasefromPDF(PurchaseEntry PurchaseEntry)
        {
            this.PurchaseEntry = PurchaseEntry;
            InitializeComponent();
        }
        private void UploadPurchasefromPDF_Load(object sender, EventArgs e)
        {

        }
        PurchaseEntry PurchaseEntry;
        private void btnBROWSEPDF_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // The filter limits the dialog to .pdf files; a cancelled dialog leaves the text box
            // unchanged.
            openFileDialog.Filter = "PDF File (*.pdf;)|*.pdf"; if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                txtFILEPATHPDF.Text = openFileDialog.FileName.ToString();

            }

        }

        private void btnBROWSEMAPPING_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "JSON File (*.json;)|*.json"; if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                txtFILEPATHMAPPING.Text = openFileDialog.FileName.ToString();

            }
        }

        /// <summary>
        /// Keys are PDFBillProduct property names and values are the grid column headers. The field
        /// is assigned in btnImport_Click, which must run before LoadDataGridWithMapping reads it.
        /// </summary>
        Dictionary<string, string> fieldMapping;

        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                string pdfPath = txtFILEPATHPDF.Text.Trim();
                string jsonPath = txtFILEPATHMAPPING.Text.Trim();

                // 1. Load mapping JSON from selected path
                string json = File.ReadAllText(jsonPath);
                // The mapping must be a flat JSON object of string to string, for example
                // {"ProductName":"Item","NetRate":"Rate"}; anything else makes deserialization
                // throw into the catch below.
                fieldMapping = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);

                // 2. Extract the product list from the PDF
                List<Class.PDFBillProduct> products = LoadProductsFromPdf1(pdfPath);

                // 3. Load into DataGridView using the mapping
                LoadDataGridWithMapping(products);
            }
            catch (Exception Ex) { MessageBox.Show(Ex.ToString()); }
        }
        List<Class.PDFBillProduct> LoadProductsFromPdf(string pdfPath)
        {
            List<Class.PDFBillProduct> products = new List<Class.PDFBillProduct>();
            string text = ExtractTextFromPdf(pdfPath);

            File.WriteAllText(@"D:\NORVENO\pdf_dump.txt", text);
            // Regex pattern to capture product lines
            string pattern = @"(PKT|BOX|PCS)\s+([\d\.]+)\s+([A-Z\s\d]+?)\s+(\d+)\s+(\d+)\s+([\d\.]+)\s+(\d+)\s*%\s+([\d\.]+)\s+([\d\.]+)";

            // The markers match in any case because of IgnoreCase.
            Regex regex = new Regex(pattern, RegexOptions.IgnoreCase);
            MatchCollection matches = regex.Matches(text);
            int sno = 1;

            Console.WriteLine($"Found {matches.Count} product matches.");

            foreach (Match match in matches)
            {
                Console.WriteLine($"Matched: {match.Value}");
                // Group 4, the number between the name and the HSN code, is not stored; numbers
                // that fail to parse become 0.
                var product = new Class.PDFBillProduct
                {
                    SerialNo = sno++,
                    QtyType = match.Groups[1].Value,
                    Price = decimal.TryParse(match.Groups[2].Value, out var pPrice) ? pPrice : 0,
                    ProductName = match.Groups[3].Value.Trim(),
                    HSNCode = match.Groups[5].Value,
                    MRP = decimal.TryParse(match.Groups[6].Value, out var pMRP) ? pMRP : 0,
                    TaxRate = match.Groups[7].Value + "%",
                    Discount = decimal.TryParse(match.Groups[8].Value, out var pDisc) ? pDisc : 0,
                    NetRate = decimal.TryParse(match.Groups[9].Value, out var pNet) ? pNet : 0
                };

                products.Add(product);
            }

            Console.WriteLine($"Loaded {products.Count} products.");
            return products;
        }
        List<Class.PDFBillProduct> LoadProductsFromPdf1(string pdfPath)
        {
            List<Class.PDFBillProduct> products = new List<Class.PDFBillProduct>();
            // The dump written below is skipped when its target folder cannot be written, so
            // the import carries on without it.
            string text = ExtractTextFromPdf(pdfPath);
            // Normalize non-breaking spaces and weird whitespace
            text = text.Replace('\u00A0', ' ');
            // Collapsing every whitespace run, page breaks included, into one space lets the token
            // split below rely on single spaces.
            text = Regex.Replace(text, @"\s+", " ");

            // Save dump to inspect later
            try { File.WriteAllText(@"D:\NORVENO\pdf_dump.txt", text); }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }

            // Split on product start markers
            string[] productBlocks = Regex.Split(text, @"(?=PKT|BOX|PCS)");

            int sno = 1;
            foreach (var block in productBlocks)
            {
                if (string.IsNullOrWhiteSpace(block)) continue;

                var parts = block.Trim().Split(' ').ToList();

                // The token list must look like: [Type, Price, Name..., (skipped), HSN, MRP, Tax%, Disc, Net]
                if (parts.Count < 2) continue;

                string qtyType = parts[0];
                // Text before the first marker, such as bill headers, fails this check and is
                // dropped.
                if (qtyType != "PKT" && qtyType != "BOX" && qtyType != "PCS") continue;

                if (!decimal.TryParse(parts[1], out var price)) continue;

                int i = 2;
                string nameTokens = "";
                // Name tokens run until the first token that parses as a number, so a name that
                // contains a standalone number is cut short there.
                while (i < parts.Count && !decimal.TryParse(parts[i], out _) && !int.TryParse(parts[i], out _))
                {
                    nameTokens += parts[i] + " ";
                    i++;
                }

                // Skip the token that follows the name
                if (i < parts.Count) i++;

                // Trace for "PKT 12.50 SOAP BAR 1 3401 25.00 18 % 2.00 10.00": name is "SOAP BAR",
                // "1" is skipped, HSN is 3401, MRP 25.00, tax "18%", the lone "%" is skipped,
                // discount 2.00, net 10.00.
                string hsn = (i < parts.Count) ? parts[i++] : "";

                // The index moves on even when parsing fails, so a bad value becomes 0 and later
                // fields keep their positions; fields past the end of the block become 0 or empty.
                decimal mrp = (i < parts.Count && decimal.TryParse(parts[i++], out var tempMRP)) ? tempMRP : 0;
                string taxRate = (i < parts.Count) ? parts[i++].TrimEnd('%') + "%" : "";
                // Handles PDFs where the percent sign is a separate token after the tax number.
                if (i < parts.Count && parts[i] == "%") i++;
                decimal discount = (i < parts.Count && decimal.TryParse(parts[i++], out var tempDisc)) ? tempDisc : 0;
                decimal netRate = (i < parts.Count && decimal.TryParse(parts[i++], out var tempNet)) ? tempNet : 0;
                var product = new Class.PDFBillProduct
                {
                    SerialNo = sno++,
                    QtyType = qtyType,
                    Price = price,
                    ProductName = nameTokens.Trim(),
                    HSNCode = hsn,
                    MRP = mrp,
                    TaxRate = taxRate,
                    Discount = discount,
                    NetRate = netRate
                };

                products.Add(product);
            }

            Console.WriteLine($"Parsed {products.Count} products.");
            return products;
        }
        void LoadDataGridWithMapping(List<Class.PDFBillProduct> products)
        {
            // Convert products to dynamic list of dictionaries using mapping
            var dynamicData = products.Select(p =>
            {
                IDictionary<string, object> expando = new ExpandoObject();
                foreach (var pair in fieldMapping)
                {
                    // Mapping keys that are not property names are skipped; two keys mapped to the
                    // same header leave the later property's value.
                    var prop = typeof(Class.PDFBillProduct).GetProperty(pair.Key);
                    if (prop != null)
                    {
                        expando[pair.Value] = prop.GetValue(p);
                    }
                }
                // Each product gives the same key set because all use the same mapping, so the
                // first product's keys define every column.
                return expando.ToDictionary(kv => kv.Key, kv => kv.Value);
            }).ToList();

            // Create DataTable with mapped columns
            DataTable dt = new DataTable();

            // With no products the grid is bound to an empty table with no columns.
            if (dynamicData.Any())
            {
                foreach (var key in dynamicData.First().Keys)
                {
                    dt.Columns.Add(key);
                }

                foreach (var dict in dynamicData)
                {
                    DataRow row = dt.NewRow();
                    foreach (var kv in dict)
                    {
                        // Null property values are stored as DBNull, because a DataRow cannot hold
                        // a null reference.
                        row[kv.Key] = kv.Value ?? DBNull.Value;
                    }
                    dt.Rows.Add(row);
                }
            }

            // Bind to DataGridView
            dgvIMPORTPURCHASEBILL.DataSource = dt;
        }


        private string ExtractTextFromPdf(string pdfPath)
        {
            string text = "";
            // The using block closes the PDF even if reading a page throws.
            using (PdfDocument doc = PdfDocument.Open(pdfPath))
            {
                foreach (var page in doc.GetPages())
                {
                    // Pages are joined with a newline, which LoadProductsFromPdf1 later collapses
                    // into a space.
                    text += page.Text + "\n";
                }
            }
            return text;
        }

        private void btnGOTOPURCHASE_Click(object sender, EventArgs e)
        {
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void UploadPurchasefromPDF_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set on the form, so Escape closes it even while a child control has
            // focus.
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }
    }
}
