using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using POS.Report;

namespace POS
{
    /// <summary>
    /// The Purchase menu: barcode labels, upload a purchase from a supplier's PDF bill, the item-wise purchase dialog
    /// (which reads the firm and session from its owner's title), and the purchase report windows. Those
    /// take their range from a window that the program does not have: the menu asks for it in a plain
    /// prompt and hands it, with the firm and session, to the window's own method.
    /// </summary>
    public partial class Login
    {
        partial void MenuItemsPurchase()
        {
            const string P = "Purchase";
            string today = DateTime.Today.ToString("dd/MM/yyyy");
            AddMenu(P, "Barcode Printing", (s, e) => ShowOwned(new BarCodePrinting()));
            AddMenu(P, "Upload Purchase from PDF", (s, e) => ShowOwned(new UploadPurchasefromPDF()));
            AddMenu(P, "Item Wise Purchase Entry (E)", (s, e) => ShowOwned(new ITEMWISEPURCHASEENTRYE()));
            AddMenu(P, "Purchase Return Report", (s, e) =>
            {
                PURCHASERETURNFORM f = new PURCHASERETURNFORM();
                AskPurchase(f, new[] { "Location", "From Date", "To Date" }, new[] { "", today, today }, v => f.DATA(v[0], v[1], v[2], session, firm));
            });
            AddMenu(P, "Supplier Wise Purchase (E)", (s, e) =>
            {
                PurSupplierWiseFormE f = new PurSupplierWiseFormE();
                AskPurchase(f, SupplierRange, new[] { "", "", "", today, today }, v => f.PSW_DATA(v[0], v[1], v[2], v[3], v[4], session, firm));
            });
            AddMenu(P, "Supplier Wise Purchase Summary (E)", (s, e) =>
            {
                PurSWSummFormE f = new PurSWSummFormE();
                AskPurchase(f, SupplierRange, new[] { "", "", "", today, today }, v => f.PSW_DATA(v[0], v[1], v[2], v[3], v[4], session, firm));
            });
            AddMenu(P, "Goods Return Supplier Wise", (s, e) =>
            {
                GoodsReturnSupplierWiseForm f = new GoodsReturnSupplierWiseForm();
                AskPurchase(f, SupplierRange.Concat(new[] { "Report Type (Detail/Summary)" }).ToArray(), new[] { "", "", "", today, today, "Detail" },
                    v => f.GRSW_DATA(new ComboBox { Text = v[0] }, new TextBox { Text = v[1] }, new TextBox { Text = v[2] }, v[3], v[4], v[5], session, firm));
            });
            AddMenu(P, "Purchase Order Report", (s, e) =>
            {
                PODISFORM f = new PODISFORM();
                AskPurchase(f, new[] { "Type (ALL/DATE/SUPP/ITEM)", "Location", "From Date", "To Date", "From Supplier", "To Supplier", "From Item", "To Item" },
                    new[] { "ALL", "", today, today, "", "", "", "" }, v => f.DATA(v[0], new ComboBox { Text = v[1] }, v[2], v[3], new TextBox { Text = v[4] },
                    new TextBox { Text = v[5] }, new TextBox { Text = v[6] }, new TextBox { Text = v[7] }, session, firm));
            });
            AddMenu(P, "Material Acknowledgement Payment", (s, e) =>
            {
                MATERIALACKPMTFORM f = new MATERIALACKPMTFORM();
                AskPurchase(f, new[] { "Type (SUPPLIER/INVOICE)", "POS", "From", "To", "From Date", "To Date" }, new[] { "SUPPLIER", "", "", "", today, today },
                    v => f.DATA(v[0], new ComboBox { Text = v[1] }, new TextBox { Text = v[2] }, new TextBox { Text = v[3] }, v[4], v[5], session, firm));
            });
            AddMenu(P, "Item BOM Report", (s, e) =>
            {
                BOMForm f = new BOMForm();
                AskPurchase(f, new[] { "Type (Items BOM/Item Uses)", "POS", "Location", "From Code", "To Code" }, new[] { "Items BOM", "", "", "", "" },
                    v => f.BOMDATA(v[0], new TextBox { Text = v[3] }, new TextBox { Text = v[4] }, new ComboBox { Text = v[1] }, v[2], session, firm));
            });
        }

        private static readonly string[] SupplierRange = { "Location", "From Supplier", "To Supplier", "From Date", "To Date" };

        /// <summary>
        /// A prompt with one box per value (named "txt" and the label's letters, e.g. txtFromDate); OK
        /// hands the trimmed values to the report window and shows it inside the main window.
        /// </summary>
        private void AskPurchase(Form report, string[] labels, string[] values, Action<string[]> pass)
        {
            Form ask = new Form { Name = "PurchasePrompt", Text = report.Text, FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false,
                ClientSize = new Size(400, 50 + 30 * labels.Length) };
            TextBox[] boxes = new TextBox[labels.Length];
            for (int i = 0; i < labels.Length; i++)
            {
                ask.Controls.Add(new Label { Text = labels[i], Location = new Point(12, 15 + 30 * i), AutoSize = true });
                boxes[i] = new TextBox { Name = "txt" + new string(labels[i].TakeWhile(c => c != '(').Where(char.IsLetter).ToArray()), Text = values[i],
                    Location = new Point(190, 12 + 30 * i), Width = 190 };
                ask.Controls.Add(boxes[i]);
            }
            Button ok = new Button { Name = "btnOK", Text = "&OK", Location = new Point(305, 15 + 30 * labels.Length) };
            ok.Click += (s, e) =>
            {
                pass(boxes.Select(b => b.Text.Trim()).ToArray());
                ask.Close();
                ShowChild(report);
            };
            ask.Controls.Add(ok);
            ask.AcceptButton = ok;
            ShowOwned(ask);
        }
    }
}
