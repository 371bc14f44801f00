using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using ZXing;
using ZXing.Common;

namespace POS.Report
{
    /// <summary>
    /// The label sheet that the barcode screen's Show opens for its sheet sizes: the labels queued for
    /// printing (AUTO_SUBITEM, VPRINT '1') laid out across the page (three for A46X3, two for T33X35A),
    /// each with its description, a Code 128 barcode of BarCode, the printed code, MRP and rate, and the
    /// best-before text when asked; Print sends the sheet to the default printer.
    /// </summary>
    public class PrintBarcodes : Form
    {
        private readonly DataLAccess dlac = new DataLAccess();
        private string poscode, code, firm, type, mrp, rate, label, prntbbd, session;
        private int qty, next;
        private DataTable labels = new DataTable();
        private PrintDocument document = new PrintDocument();
        private PrintPreviewControl preview;
        private Button btnPrint;

        public PrintBarcodes()
        {
            preview = new PrintPreviewControl { Name = "preview", Dock = DockStyle.Fill, Zoom = 0.75 };
            btnPrint = new Button { Name = "btnPrint", Text = "PRINT", Dock = DockStyle.Bottom, Height = 35 };
            btnPrint.Click += btnPrint_Click;
            Controls.Add(preview);
            Controls.Add(btnPrint);
            Name = "PrintBarcodes";
            Text = "BARCODE LABELS";
            ClientSize = new Size(700, 600);
            Load += PrintBarcodes_Load;
            document.BeginPrint += (s, e) => next = 0;
            document.PrintPage += document_PrintPage;
        }

        public void CQData(ComboBox cmbp, string code, int qty, string fm, string tp, string mp, string rt, string label, string pbbd, string ssn)
        {
            poscode = cmbp.Text;
            this.code = code;
            this.qty = qty;
            firm = fm;
            type = tp;
            mrp = mp;
            rate = rt;
            this.label = label;
            prntbbd = pbbd;
            session = ssn;
        }

        private void PrintBarcodes_Load(object sender, EventArgs e)
        {
            try
            {
                dlac.CreateConnection(firm, session);
                SqlDataAdapter da = new SqlDataAdapter("select Code,Description,BarCode,BarCode_Print,MRP,SaleRate,BBD,BBDNYMD,BBDYMD,FSSAI from AUTO_SUBITEM where VPRINT='1' and Firm=@Firm order by ID",
                    new SqlConnection(dlac.SqlCon.ConnectionString));
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                da.Fill(labels);
                preview.Document = document;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>The Code 128 picture of a barcode text.</summary>
        public static Bitmap Barcode(string text, int width, int height)
        {
            BarcodeWriter writer = new BarcodeWriter { Format = BarcodeFormat.CODE_128, Options = new EncodingOptions { Width = width, Height = height, PureBarcode = true, Margin = 2 } };
            return writer.Write(text);
        }

        private void document_PrintPage(object sender, PrintPageEventArgs e)
        {
            int across = type == "A46X3" ? 3 : 2;
            float width = e.MarginBounds.Width / (float)across, height = 150;
            using (Font font = new Font(FontFamily.GenericSansSerif, 8))
            {
                float top = e.MarginBounds.Top;
                while (next < labels.Rows.Count && top + height <= e.MarginBounds.Bottom)
                {
                    for (int col = 0; col < across && next < labels.Rows.Count; col++, next++)
                    {
                        DataRow row = labels.Rows[next];
                        float left = e.MarginBounds.Left + col * width;
                        e.Graphics.DrawString(row["Description"].ToString(), font, Brushes.Black, left, top);
                        if (row["BarCode"].ToString().Length > 0)
                        {
                            using (Bitmap bar = Barcode(row["BarCode"].ToString(), (int)width - 20, 50))
                            {
                                e.Graphics.DrawImage(bar, left, top + 16);
                            }
                        }
                        e.Graphics.DrawString(row["BarCode_Print"].ToString(), font, Brushes.Black, left, top + 70);
                        e.Graphics.DrawString("MRP " + row["MRP"] + "  RATE " + row["SaleRate"], font, Brushes.Black, left, top + 86);
                        if (prntbbd == "Y")
                        {
                            e.Graphics.DrawString(row["BBD"].ToString(), font, Brushes.Black, left, top + 102);
                        }
                        e.Graphics.DrawString(row["FSSAI"].ToString(), font, Brushes.Black, left, top + 118);
                    }
                    top += height;
                }
            }
            e.HasMorePages = next < labels.Rows.Count;
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            if (PrinterSettings.InstalledPrinters.Count == 0 || !document.PrinterSettings.IsValid)
            {
                MessageBox.Show("No printer is installed.");
                return;
            }
            document.PrintController = new StandardPrintController();
            document.Print();
        }
    }
}
