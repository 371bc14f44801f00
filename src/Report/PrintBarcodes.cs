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
    /// best-before text when asked, drawn into the window; Print sends the sheet to the default printer.
    /// </summary>
    public class PrintBarcodes : Form
    {
        private readonly DataLAccess dlac = new DataLAccess();
        private string poscode, code, firm, type, mrp, rate, label, prntbbd, session;
        private int qty, next;
        private DataTable labels = new DataTable();
        private PrintDocument document = new PrintDocument();
        private PictureBox picSheet;
        private Button btnPrint;

        public PrintBarcodes()
        {
            picSheet = new PictureBox { Name = "picSheet", SizeMode = PictureBoxSizeMode.AutoSize };
            Panel sheet = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.White };
            sheet.Controls.Add(picSheet);
            btnPrint = new Button { Name = "btnPrint", Text = "PRINT", Dock = DockStyle.Bottom, Height = 35 };
            btnPrint.Click += btnPrint_Click;
            Controls.Add(sheet);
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
                int rows = (labels.Rows.Count + Across - 1) / Across;
                Bitmap page = new Bitmap(800, Math.Max(1, rows) * LabelHeight + 40);
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    DrawLabels(g, new RectangleF(20, 20, 760, rows * LabelHeight), 0);
                }
                picSheet.Image = page;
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

        private int Across
        {
            get { return type == "A46X3" ? 3 : 2; }
        }

        private const int LabelHeight = 150;

        /// <summary>Draws the labels from the first given, row by row, while rows fit; the next label to draw.</summary>
        private int DrawLabels(Graphics g, RectangleF area, int first)
        {
            float width = area.Width / Across, top = area.Top;
            using (Font font = new Font(FontFamily.GenericSansSerif, 8))
            {
                while (first < labels.Rows.Count && top + LabelHeight <= area.Bottom)
                {
                    for (int col = 0; col < Across && first < labels.Rows.Count; col++, first++)
                    {
                        DataRow row = labels.Rows[first];
                        float left = area.Left + col * width;
                        g.DrawString(row["Description"].ToString(), font, Brushes.Black, left, top);
                        if (row["BarCode"].ToString().Length > 0)
                        {
                            using (Bitmap bar = Barcode(row["BarCode"].ToString(), (int)width - 20, 50))
                            {
                                g.DrawImage(bar, left, top + 16);
                            }
                        }
                        g.DrawString(row["BarCode_Print"].ToString(), font, Brushes.Black, left, top + 70);
                        g.DrawString("MRP " + row["MRP"] + "  RATE " + row["SaleRate"], font, Brushes.Black, left, top + 86);
                        if (prntbbd == "Y")
                        {
                            g.DrawString(row["BBD"].ToString(), font, Brushes.Black, left, top + 102);
                        }
                        g.DrawString(row["FSSAI"].ToString(), font, Brushes.Black, left, top + 118);
                    }
                    top += LabelHeight;
                }
            }
            return first;
        }

        private void document_PrintPage(object sender, PrintPageEventArgs e)
        {
            next = DrawLabels(e.Graphics, e.MarginBounds, next);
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
