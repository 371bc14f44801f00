/*
 * Registers the Purchase menu entries on the main window when MenuItemsPurchase runs. Three
 * entries open their windows directly. The rest build a report window and call Ask with a label
 * list, an equal-length list of defaults and a lambda. That lambda maps the prompt's trimmed
 * answers by position onto the window's data method, with session and firm. Where a method takes
 * ComboBox or TextBox parameters, the lambda wraps the typed text in a new control that carries
 * only its Text.
 */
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
            // Computed once when the menu is built and captured by every lambda, so the default
            // dates are those of that day, not of the click.
            string today = DateTime.Today.ToString("dd/MM/yyyy");
            AddMenu(P, "Barcode Printing", (s, e) => ShowOwned(new BarCodePrinting()));
            AddMenu(P, "Upload Purchase from PDF", (s, e) => ShowOwned(new UploadPurchasefromPDF()));
            AddMenu(P, "Item Wise Purchase Entry (E)", (s, e) => ShowOwned(new ITEMWISEPURCHASEENTRYE()));
            AddMenu(P, "Purchase Return Report", (s, e) =>
            {
                PURCHASERETURNFORM f = new PURCHASERETURNFORM();
                Ask(f, new[] { "Location", "From Date", "To Date" }, new[] { "", today, today }, v => f.DATA(v[0], v[1], v[2], session, firm));
            });
            AddMenu(P, "Supplier Wise Purchase (E)", (s, e) =>
            {
                PurSupplierWiseFormE f = new PurSupplierWiseFormE();
                // The five defaults line up with SupplierRange; Ask reads values[i] for each
                // label, so a shorter array would throw while the prompt is built.
                Ask(f, SupplierRange, new[] { "", "", "", today, today }, v => f.PSW_DATA(v[0], v[1], v[2], v[3], v[4], session, firm));
            });
            AddMenu(P, "Supplier Wise Purchase Summary (E)", (s, e) =>
            {
                PurSWSummFormE f = new PurSWSummFormE();
                Ask(f, SupplierRange, new[] { "", "", "", today, today }, v => f.PSW_DATA(v[0], v[1], v[2], v[3], v[4], session, firm));
            });
            AddMenu(P, "Goods Return Supplier Wise", (s, e) =>
            {
                GoodsReturnSupplierWiseForm f = new GoodsReturnSupplierWiseForm();
                // Concat adds a sixth label after the shared five, so the defaults need six
                // entries and the report type arrives as v[5].
                Ask(f, SupplierRange.Concat(new[] { "Report Type (Detail/Summary)" }).ToArray(), new[] { "", "", "", today, today, "Detail" },
                    v => f.GRSW_DATA(new ComboBox { Text = v[0] }, new TextBox { Text = v[1] }, new TextBox { Text = v[2] }, v[3], v[4], v[5], session, firm));
            });
            AddMenu(P, "Purchase Order Report", (s, e) =>
            {
                PODISFORM f = new PODISFORM();
                // The type comes first as a plain string, and the location as a ComboBox; the
                // supplier and item ranges follow as TextBoxes, in prompt order.
                Ask(f, new[] { "Type (ALL/DATE/SUPP/ITEM)", "Location", "From Date", "To Date", "From Supplier", "To Supplier", "From Item", "To Item" },
                    new[] { "ALL", "", today, today, "", "", "", "" }, v => f.DATA(v[0], new ComboBox { Text = v[1] }, v[2], v[3], new TextBox { Text = v[4] },
                    new TextBox { Text = v[5] }, new TextBox { Text = v[6] }, new TextBox { Text = v[7] }, session, firm));
            });
            AddMenu(P, "Material Acknowledgement Payment", (s, e) =>
            {
                MATERIALACKPMTFORM f = new MATERIALACKPMTFORM();
                Ask(f, new[] { "Type (SUPPLIER/INVOICE)", "POS", "From", "To", "From Date", "To Date" }, new[] { "SUPPLIER", "", "", "", today, today },
                    v => f.DATA(v[0], new ComboBox { Text = v[1] }, new TextBox { Text = v[2] }, new TextBox { Text = v[3] }, v[4], v[5], session, firm));
            });
            AddMenu(P, "Item BOM Report", (s, e) =>
            {
                BOMForm f = new BOMForm();
                // The arguments are not in prompt order: the code range v[3] and v[4] comes before
                // the POS v[1] and the location v[2], so moving a label means changing these
                // indexes.
                Ask(f, new[] { "Type (Items BOM/Item Uses)", "POS", "Location", "From Code", "To Code" }, new[] { "Items BOM", "", "", "", "" },
                    v => f.BOMDATA(v[0], new TextBox { Text = v[3] }, new TextBox { Text = v[4] }, new ComboBox { Text = v[1] }, v[2], session, firm));
            });
        }

        /// <summary>
        /// Shared by both supplier-wise entries and, extended, by goods return; inserting a label
        /// shifts the indexes in all three lambdas.
        /// </summary>
        private static readonly string[] SupplierRange = { "Location", "From Supplier", "To Supplier", "From Date", "To Date" };
    }
}
