/*
 * Drives the POS Billing form end to end through xUnit facts against a real session database. Each
 * fact sets up the POS settings and its items with Start, opens the window with Open, and works it
 * through Add, Save, Recall and the form's own handlers. It then checks grid cells, totals and the
 * rows written to the bill, stock, hold, bank and account tables. Run wraps every fact and deletes
 * the POS settings afterwards, but items, saved bills and transaction types stay, which is why
 * Start and Item look for existing rows first. Grid values are compared as formatted strings, so
 * the expected text follows each column's display format.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using POS.Class;
using Xunit;

namespace POS.Tests
{
    /// <summary>
    /// Billing > POS Billing: the POS "POS1" at location Main with its bill series (INV), settlement
    /// modes, tax structures (GST18: 9 % + 9 % on the price; GST5I: 5 % inside the price), round-off
    /// "Both" at 50 paise, the item database of this machine (LOCAL_DB) and a card customer. Each test
    /// has its own items, since saved bills take them out of stock.
    /// </summary>
    public class SaleBillingTests
    {
        /// <summary>
        /// Every use calls Db.Session with the test company's firm and session, so setup, cleanup
        /// and assertions all work on the database whose server, catalog and login Start also
        /// writes into LOCAL_DB for this machine.
        /// </summary>
        static SqlConnection Con => Db.Session(Company.Firm, Company.Session);

        /// <summary>
        /// Passes when any message raised since Start cleared the list contains the text as a
        /// substring; on failure the assertion message lists every collected message joined by " |
        /// ", showing what the form said instead.
        /// </summary>
        static void Said(string text) => Assert.True(Ui.Messages.Any(m => m.Contains(text)), text + " not in: " + string.Join(" | ", Ui.Messages));

        /// <summary>Runs the test with the POS laid, and takes the POS's settings away again (the session's other users copy them).</summary>
        static void Run(Action body)
        {
            Ui.Run(() =>
            {
                // The cleanup sits in finally so that a failed assertion still clears the
                // settings; otherwise the next Start would insert a second copy of rows such as
                // the single APOS_RoundOff row.
                try { body(); }
                finally
                {
                    // Only settings are deleted. LOCAL_DB, APOS_DefaultReference,
                    // APOS_Settlement_Master and APOS_RoundOff lose every row; the other tables
                    // lose only POS1's rows or the fixture's codes. Items, stock, saved bills,
                    // held bills and APOS_Transaction_Type rows are not in the list and outlive
                    // the fact.
                    foreach (string t in new[] { "LOCAL_DB", "APOS_SaleInfo where POS_Code='POS1'", "APOS_LocationAssign where POS_Code='POS1'", "APOS_DefaultReference", "APOS_Series_Master where POS_Code='POS1'",
                        "APOS_Settlement_Master", "APOS_Tax_Structure where Tax_Structure_Code in ('SGST9','GST18','GST5I','FLAT0')", "APOS_RoundOff", "APOS_Customer where Cust_Code in ('PBC1','PBK1')" })
                    {
                        Db.Execute(Con, "delete from " + t);
                    }
                }
            });
        }

        static Login Start(params string[] items)
        {
            // Signs in first; the returned Login is the MDI parent in which Open later looks for
            // the billing window.
            Login login = Company.SignIn();
            {
                SqlConnectionStringBuilder b = new SqlConnectionStringBuilder(Con.ConnectionString);
                // The LOCAL_DB row ties this machine's name to the same server, catalog and user
                // as the test session, with the password passed through EDLConn.Encrypt before it
                // is stored.
                Db.Insert(Con, "LOCAL_DB", "mnameldb", Environment.MachineName, "ServerId", "1", "ServerNameldb", b.DataSource, "dbnameldb", b.InitialCatalog, "uidldb", b.UserID, "pwdldb", EDLConn.Encrypt(b.Password));
                // Default_SettlementMode is CASH, which the opening fact expects cmbSMode to show.
                Db.Insert(Con, "APOS_SaleInfo", "POS_Code", "POS1", "Firm", Company.Firm, "SBS", "N", "Bill_Printing", "N", "Bill_Type", "GA4-B1", "Copies", 1, "Default_SettlementMode", "CASH", "ED", "False", "Coupon_Print", "False", "Coupon_Copies", 1);
                Db.Insert(Con, "APOS_LocationAssign", "POS_Code", "POS1", "Firm", Company.Firm, "Location", "Main");
                Db.Insert(Con, "APOS_DefaultReference", "SerCustMobCard", "Both");
                // Current_No continues past the bills POS1 already has, because saved bills
                // survive cleanup: with three earlier bills in APOS_BillPrint it is set to INV4.
                Db.Insert(Con, "APOS_Series_Master", "OrderBill", "B-Bill", "POS_Code", "POS1", "SBS", "N", "Type", "0", "Series_No", "INV", "Current_No", "INV" + (Db.Query(Con, "select Bill_No from APOS_BillPrint where POS_Code='POS1'").Rows.Count + 1), "Manual", "N", "Session", Company.Session, "Firm", Company.Firm);
                // Transaction types are inserted only when POS1 has none, since Run never deletes
                // them; on later runs the condition yields an empty array and the loop body is
                // skipped. The "Customer Code" prefix C is what the opening fact expects
                // txtCustomer to start with.
                foreach (string[] t in Db.Query(Con, "select * from APOS_Transaction_Type where Transaction_Location='POS1'").Rows.Count > 0 ? new string[0][] : new[] { new[] { "Voucher", "VR" }, new[] { "Receipt", "RC" }, new[] { "HOLD", "H" }, new[] { "Customer Code", "C" } })
                {
                    Db.Insert(Con, "APOS_Transaction_Type", "Transaction_Description", t[0], "Transaction_Location", "POS1", "Prefix", t[1], "Reference_No", "000001", "Session", Company.Session, "Firm", Company.Firm);
                }
                // Three settlement modes are set up here; AMAZON is added later by the UPI fact.
                // All of them are removed at cleanup because APOS_Settlement_Master is emptied.
                foreach (string[] s in new[] { new[] { "CASH", "C - CASH PAYMENT" }, new[] { "UPI", "U - UPI" }, new[] { "CREDIT", "G - CUSTOMER CREDIT" } })
                {
                    Db.Insert(Con, "APOS_Settlement_Master", "Settlement_Code", s[0], "Settlement_Mode", s[1], "Commision", 0);
                }
                // Clears the three percentage structures before inserting them, so leftovers from
                // a run whose cleanup did not happen do not sit beside the new rows.
                Db.Execute(Con, "delete from APOS_Tax_Structure where Tax_Structure_Code in ('SGST9','GST18','GST5I')");
                Tax("1", "SGST9", "On Discounted Value", "Extra", 9, "0");
                // GST18 is a 9 % factor "On Tax" with Tax_Serial_No 1, which points at SGST9's
                // S_No 1 and gives the two 9 % halves. For example, 2 × 10 = 20 taxable gives 1.80
                // SGST plus 1.80 CGST, 3.60 in all.
                Tax("2", "GST18", "On Tax", "Extra", 9, "1");
                // GST5I is inclusive, so the tax is inside the rate: INK at 105 shows 100 taxable
                // and 5 tax (105 / 1.05 = 100), with a net of 105.00.
                Tax("3", "GST5I", "On Discounted Value", "Inclusive", 5, "0");
                // Round-off "Both" at 50: a fraction of 50 paise or more takes the total up to the
                // next rupee, and less takes it down. For example, 11.80 becomes 12.00 and 35.40
                // becomes 35.00.
                Db.Insert(Con, "APOS_RoundOff", "RoundOffValue", 50, "Value_Type", "Both");
                // PBC1 holds 50 points and card CARD1 under the mobile number that the customer
                // fact types; that fact checks the card, the name and the points after the sale.
                Db.Insert(Con, "APOS_Customer", "Cust_Code", "PBC1", "Title", "Ms", "Cust_Name", "Asha", "Cust_MobileNo", "9876512345", "Cust_Identifier", "CARD1", "Point", 50, "AD", "1", "Cust_Status", "Active", "Member_Type", "GOLD", "DueDays", 0);
            }
            foreach (string code in items)
            {
                // Only INK takes the inclusive structure, at 105 with MRP 110. Every other code is
                // a GST18 item at 10 with MRP 12, so one unit nets 11.80 before round-off.
                Item(code, code == "INK" ? "GST5I" : "GST18", code == "INK" ? 105 : 10, code == "INK" ? 110 : 12);
            }
            // Messages raised during sign-in or setup are dropped, so Said and
            // Assert.Empty(Ui.Messages) see only what the fact itself provokes.
            Ui.Messages.Clear();
            return login;
        }

        /// <summary>
        /// Every structure made here is a percentage-type taxable tax. sno becomes S_No, and linked
        /// becomes Tax_Serial_No, which is "0" when the structure builds on no other.
        /// </summary>
        static void Tax(string sno, string code, string on, string stax, decimal factor, string linked) =>
            Db.Insert(Con, "APOS_Tax_Structure", "S_No", sno, "Tax_Structure_Code", code, "Factor", factor, "TaxOn", on, "STax", stax, "Cummulative_Type", "Percentage", "Tax_Type", "T-Taxable", "Tax_Serial_No", linked);

        /// <summary>An item of the POS with 100 in stock at Main: "PB…" items at 10 (MRP 12, GST18), INK at 105 (MRP 110, GST5I).</summary>
        static void Item(string code, string tax, decimal rate, decimal mrp)
        {
            // An existing code is left exactly as it is, including any stock that earlier saved
            // bills took from it; nothing here resets QOH.
            if (Db.Query(Con, "select Item_Code from APOS_Item_Master where Item_Code=@C", "@C", code).Rows.Count > 0) return;
            Db.Insert(Con, "APOS_Item_Master", "Item_Code", code, "Description", code + " item", "Rate", rate, "MRP", mrp, "Tax", tax, "UOM", "PCS", "Active", "Y", "POS_Code", "POS1", "Firm", Company.Firm, "Item_Group", "PBG", "Expiry_Date", new DateTime(2099, 12, 31), "Open_Rate", "N");
            // The stock row at Main has QOH and FQOH of 100, a purchase cost of half the rate and
            // the barcode "B" + code. That barcode is how the item fact finds PBA1 by typing
            // BPBA1.
            Db.Insert(Con, "APOS_PurchaseMaster", "Item_Code", code, "Item_Description", code + " item", "Item_Group", "PBG", "UOM", "PCS", "Purchase_Cost", rate / 2, "MRP", mrp, "QOH", 100, "FQOH", 100, "Free_Qty", 0, "Expire", "No", "Location", "Main", "Firm", Company.Firm, "BarCode", "B" + code);
            // APOS_TempRate carries the selling rate in Rate_F, with the other two rate slots at
            // zero, dated today.
            Db.Insert(Con, "APOS_TempRate", "Item_Code", code, "Item_Description", code + " item", "MRP", mrp, "QOH", 100, "Rate_F", rate, "Rate_S", 0, "Rate_T", 0, "POS_Code", "POS1", "Location", "Main", "Firm", Company.Firm, "ModifyDate", DateTime.Today);
        }

        static POSBilling Open(Login login)
        {
            Company.Open(login, "Billing", "POS Billing");
            // Last() takes the newest billing window, since facts such as the round-off one open
            // several windows in turn under the same login.
            POSBilling form = login.MdiChildren.OfType<POSBilling>().Last();
            ComboBox pos = Ui.Find<ComboBox>(form, "cmbPOS");
            // Selects POS1 by exact text. If POS1 is missing, FindStringExact gives -1 and the
            // selection is cleared.
            pos.SelectedIndex = pos.FindStringExact("POS1");
            return form;
        }

        /// <summary>Types a code, name or barcode, leaves the box, gives the quantity (and discount) and presses Add.</summary>
        internal static void Add(POSBilling form, string code, int qty, string disc = "0")
        {
            form.txtCode.Text = code;
            // The Leave handler is called directly because focus never moves in the test. It looks
            // the typed text up as code, name or barcode, and the scheme facts count on it also
            // reading the item's scheme.
            Ui.Call(form, "txtCode_Leave", form, EventArgs.Empty);
            form.numericUpDown1.Value = qty;
            // The discount is typed as text. For example, "10" on two units at 10 takes 2.00 off,
            // ten percent of the line's 20.
            Ui.Find<TextBox>(form, "txtDisc").Text = disc;
            form.btnADDITEM.PerformClick();
        }

        /// <summary>
        /// FormattedValue makes the comparisons follow each column's display format: Item_Rate
        /// shows "10.00" while Taxable_Amt shows "20".
        /// </summary>
        internal static string Cell(POSBilling form, int row, string column) => form.dgvBILL.Rows[row].Cells[column].FormattedValue.ToString();

        /// <summary>A free-item scheme active all day, every day, at the POS: for each pair of items, two of the first bring one of the second free.</summary>
        internal static void Scheme(SqlConnection con, string code, string pos, params string[] billedAndFree)
        {
            // The date window runs from yesterday to two days ahead, and the time window covers
            // the whole day, so the scheme is active whenever the fact runs.
            Db.Insert(con, "AUTO_CHECKDISC", "DiscCode", code, "DiscType", "ItemFixed", "POS_Code", pos, "Firm", Company.Firm, "Active", "Active", "FrmDate", DateTime.Today.AddDays(-1), "ToDate", DateTime.Today.AddDays(2),
                "FrmTime", "00:00:00", "ToTime", "23:59:59", "Discday", "sunday,monday,tuesday,wednesday,thursday,friday,saturday");
            // billedAndFree comes in pairs, billed code then free code, so its length must be
            // even; an odd count fails at billedAndFree[i + 1]. Each pair gets one row with Billed
            // 2, Free_Qty 1 and no discount.
            for (int i = 0; i < billedAndFree.Length; i += 2)
            {
                Db.Insert(con, "APOS_Discount_Master", "Code", billedAndFree[i], "Discount_Code", code, "POS_Code", pos, "Firm", Company.Firm, "Discount", 0, "Billed", 2, "Free_Qty", 1, "Free_Item", billedAndFree[i + 1]);
            }
        }

        internal static void DropScheme(SqlConnection con, string code)
        {
            // Removes the scheme header and every item row under its code. The scheme facts call
            // this in finally because Run's cleanup does not touch the scheme tables.
            Db.Execute(con, "delete from AUTO_CHECKDISC where DiscCode=@C", "@C", code);
            Db.Execute(con, "delete from APOS_Discount_Master where Discount_Code=@C", "@C", code);
        }

        /// <summary>
        /// Reads a control's Text by name, for controls reached only through Ui.Find, such as
        /// txtBillNo or txtCustomer.
        /// </summary>
        static string Text(Form form, string name) => Ui.Find<Control>(form, name).Text;

        /// <summary>F10 (quick save), with the plan's bill limit given as the session would hold it.</summary>
        static string Save(POSBilling form)
        {
            // The number is read before F10 because a successful save empties the grid and moves
            // txtBillNo on, as the saving fact asserts; afterwards the box no longer names the
            // saved bill.
            string bill = Text(form, "txtBillNo");
            // Writes "100" into the form's private tn field by reflection. Without it, F10 stops
            // with the "You can't create more than" message and nothing is saved, as the saving
            // fact shows first.
            form.GetType().GetField("tn", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(form, "100");
            Ui.Call(form, "POS_Billing_KeyDown", form, new KeyEventArgs(Keys.F10));
            Ui.Pump(100);
            return bill;
        }

        /// <summary>Recall: picks the held bill in the list of held bills.</summary>
        static void Recall(POSBilling form, string hold)
        {
            Ui.Find<Button>(form, "btnRECALLBILL").PerformClick();
            // The held-bill list is an owned form of the billing window; Last() picks the one just
            // opened if earlier ones are still there.
            Form list = form.OwnedForms.OfType<HOLDBILL>().Last();
            Ui.Pump(50);
            DataGridView held = Ui.Find<DataGridView>(list, "dgvHOLD");
            // Single() demands exactly one row with that Bill_No, so a missing or repeated hold
            // fails here. Setting CurrentCell is how the wanted row is chosen before SELECTROW is
            // called.
            held.CurrentCell = held.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["Bill_No"].Value.ToString() == hold).Cells[0];
            Ui.Call(list, "SELECTROW");
        }

        /// <summary>The held bill's lines as stored: code, quantity, type and the item a free line comes with.</summary>
        static string[] Held(string hold) => Db.Query(Con, "select Item_Code,Quantity,Type,Free_With from AUTO_SAVEITEM where Bill_No=@H order by cast(S_No as int)", "@H", hold).Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)).ToArray();

        /// <summary>
        /// The quantity keeps whatever format its cell has: "PBQ1 4" for a line added on screen,
        /// and "PBH1 3.000" for one loaded back from a hold.
        /// </summary>
        static string[] Lines(POSBilling form) => form.dgvBILL.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Item_Code"].FormattedValue + " " + r.Cells["Item_Qty"].FormattedValue).ToArray();

        /// <summary>
        /// Rows[0] throws when POS1 has no bill of that number, so a save that failed without a
        /// message shows up at the first Header call.
        /// </summary>
        static DataRow Header(string bill) => Db.Query(Con, "select * from APOS_BillPrint where Bill_No=@B and POS_Code='POS1'", "@B", bill).Rows[0];

        [Fact]
        public void BillingScreenOpensAtThePosWithItsSettlementModeAndANewCustomerCode()
        {
            Run(() =>
            {
                POSBilling form = Open(Start());
                Assert.Equal("POS1", form.getposcode);
                Assert.Equal("Main", form.defloc);
                Assert.Equal("CASH", form.cmbSMode.Text);
                // The customer code comes from the "Customer Code" transaction type with prefix C
                // that Start inserts.
                Assert.StartsWith("C", Text(form, "txtCustomer"));
                Assert.Empty(Ui.Messages);
            });
        }

        [Fact]
        public void ItemsAreFoundByCodeNameOrBarcodeAndAddedWithQuantityRateMrpAndUnit()
        {
            Run(() =>
            {
                POSBilling form = Open(Start("PBA1", "INK"));
                Add(form, "BPBA1", 2);
                Add(form, "INK item", 1);
                // PBA1 arrives twice, once by barcode and once by code. Both land on one line with
                // quantity 3 rather than on a second row.
                Add(form, "PBA1", 1);
                form.txtCode.Text = "PBA1";
                KeyPressEventArgs key = new KeyPressEventArgs('x');   // a letter typed in the description beside an item code of letters
                Ui.Call(form, "txtDescription_KeyPress", form, key);
                // Handled being true means the key was refused, so the letter never reaches the
                // description.
                Assert.True(key.Handled);
                Assert.Equal(2, form.dgvBILL.Rows.Count);
                Assert.Equal(new[] { "PBA1", "3", "10.00", "12.00", "PCS" }, new[] { "Item_Code", "Item_Qty", "Item_Rate", "Item_MRP", "S_UOM" }.Select(c => Cell(form, 0, c)));
                Assert.Equal("INK", Cell(form, 1, "Item_Code"));
                Assert.Equal("INV", Text(form, "txtBillNo").Substring(0, 3));
                // An unknown code raises the not-found message and adds no row.
                Add(form, "NOSUCH", 1);
                Said("Item Code neither Found nor Active");
                Assert.Equal(2, form.dgvBILL.Rows.Count);
            });
        }

        [Fact]
        public void TaxFollowsTheItemsStructureAddedOnTheRateOrInsideIt()
        {
            Run(() =>
            {
                POSBilling form = Open(Start("PBT1", "INK"));
                Add(form, "PBT1", 2);
                Add(form, "INK", 1);
                // PBT1: 2 × 10 = 20 taxable, and the 18 % tax of 3.60 splits into 1.80 SGST and
                // 1.80 CGST, so the net is 23.60.
                Assert.Equal(new[] { "20", "3.6", "1.8", "1.8", "23.60" }, new[] { "Taxable_Amt", "Tax", "SGST_Value", "CGST_Value", "NetAmount" }.Select(c => Cell(form, 0, c)));
                Assert.Equal(new[] { "100", "5", "105.00" }, new[] { "Taxable_Amt", "Tax", "NetAmount" }.Select(c => Cell(form, 1, c)));
                // The totals are 20 + 100 = 120.00 taxable and 3.60 + 5 = 8.60 tax. SGST and CGST
                // stay at 1.80 because only the GST18 line has the two halves.
                Assert.Equal(new[] { "120.00", "8.60", "1.80", "1.80" }, new[] { "txtTaxAmt", "txtVAT", "txtSGST", "txtCGST" }.Select(n => Text(form, n)));
                // a line with cess, then one of a flat-amount structure, which no percentage branch prices: it takes no cess of the line before
                Db.Insert(Con, "APOS_Tax_Structure", "S_No", "4", "Tax_Structure_Code", "FLAT0", "Factor", 0, "TaxOn", "On Value", "STax", "Extra", "Cummulative_Type", "Amount", "Tax_Type", "T-Taxable", "Tax_Serial_No", "0");
                Item("PBT2", "GST18", 10, 12);
                Item("PBT3", "FLAT0", 10, 12);
                // CessPer 10 on the stock row gives PBT2 a 10 % cess.
                Db.Execute(Con, "update APOS_PurchaseMaster set CessPer=10 where Item_Code='PBT2'");
                Add(form, "PBT2", 10);
                Add(form, "PBT3", 1);
                // PBT2: 10 × 10 = 100 taxable, plus 18 tax and 10 cess, makes a net of 128.00.
                Assert.Equal(new[] { "10", "128.00" }, new[] { "CESS_Value", "NetAmount" }.Select(c => Cell(form, 2, c)));
                Assert.Equal(new[] { "0", "10.00" }, new[] { "CESS_Value", "NetAmount" }.Select(c => Cell(form, 3, c)));
                // Leaving the bill-discount box prices every line again, and the flat line must
                // still show no cess afterwards.
                Ui.Call(form, "txtAllDiscount_Leave", form, EventArgs.Empty);
                Assert.Equal(new[] { "0", "10.00" }, new[] { "CESS_Value", "NetAmount" }.Select(c => Cell(form, 3, c)));
            });
        }

        [Fact]
        public void TotalsAreRoundedAsTheRoundOffModeSays()
        {
            Run(() =>
            {
                Login login = Start("PBR1");
                // For each mode the table is updated first and then a new window is opened. One
                // unit nets 10 + 1.80 = 11.80 and three net 35.40. The window is closed so that
                // the next Open finds its own.
                Func<string, int, string> total = (mode, qty) =>
                {
                    Db.Execute(Con, "update APOS_RoundOff set Value_Type=@M", "@M", mode);
                    POSBilling form = Open(login);
                    Add(form, "PBR1", qty);
                    string net = form.txtNAmount.Text;
                    form.Close();
                    return net;
                };
                Assert.Equal("12.00", total("Both", 1));
                Assert.Equal("35.00", total("Both", 3));
                // Low only rounds down: 11.80 has 80 paise, at or over 50, so it stays, while
                // 35.40 goes down to 35.00.
                Assert.Equal("11.80", total("Low", 1));
                Assert.Equal("35.00", total("Low", 3));
                // High only rounds up: 11.80 goes to 12.00 and 35.40 stays.
                Assert.Equal("12.00", total("High", 1));
                Assert.Equal("35.40", total("High", 3));
                Assert.Equal("35.40", total("None", 3));
                // Put back to Both, although Run's cleanup empties APOS_RoundOff anyway.
                Db.Execute(Con, "update APOS_RoundOff set Value_Type='Both'");
            });
        }

        [Fact]
        public void ItemAndBillDiscountsComeOffBeforeTax()
        {
            Run(() =>
            {
                POSBilling form = Open(Start("PBD1", "PBD2"));
                Add(form, "PBD1", 2, "10");
                Add(form, "PBD2", 1);
                // The 10 % item discount on 20 leaves 18 taxable; 18 % on that is 3.24, so the net
                // is 21.24.
                Assert.Equal(new[] { "2.00", "18", "21.24" }, new[] { "Discount", "Taxable_Amt", "NetAmount" }.Select(c => Cell(form, 0, c)));
                Ui.Find<TextBox>(form, "txtAllDiscount").Text = "5";
                Ui.Call(form, "txtAllDiscount_Leave", form, EventArgs.Empty);
                // The 5 % bill discount also comes off the taxable value: 5 % of 18 = 0.90,
                // leaving 17.10. Each 9 % half is 1.539, shown as 1.54, so the net is 17.10 + 3.08
                // = 20.18.
                Assert.Equal(new[] { "5", "0.90", "20.18" }, new[] { "TRDDISC_Per", "TRDDISC_Value", "NetAmount" }.Select(c => Cell(form, 0, c)));
                // Second line: 5 % of 10 = 0.50, leaving 9.50, with 0.86 for each 9 % half, so the
                // net is 11.22. The total of 31.40 rounds down to 31.00.
                Assert.Equal(new[] { "0.50", "11.22" }, new[] { "TRDDISC_Value", "NetAmount" }.Select(c => Cell(form, 1, c)));
                Assert.Equal("31.00", form.txtNAmount.Text);
            });
        }

        [Fact]
        public void PriceAndQuantityOverridesPriceTheSelectedLineAgain()
        {
            Run(() =>
            {
                POSBilling form = Open(Start("PBO1", "PBO2"));
                Add(form, "PBO1", 1);
                Add(form, "PBO2", 1);
                // The override buttons are used after a row is chosen through CurrentCell, so the
                // first line gets the new price.
                form.dgvBILL.CurrentCell = form.dgvBILL.Rows[0].Cells["S_No"];
                Ui.Find<Button>(form, "btnPOVERRIDE").PerformClick();
                Form price = form.OwnedForms.OfType<PRICEOVERRIDE>().Single();
                Ui.Find<TextBox>(price, "txtVALUE").Text = "8";
                Ui.Find<Button>(price, "btnOK").PerformClick();
                // Rate 8 on one unit: 8 plus 18 % is 9.44.
                Assert.Equal(new[] { "8", "9.44" }, new[] { "Item_Rate", "NetAmount" }.Select(c => Cell(form, 0, c)));
                form.dgvBILL.CurrentCell = form.dgvBILL.Rows[1].Cells["S_No"];
                Ui.Find<Button>(form, "btnQTYOVERRIDE").PerformClick();
                Form qty = form.OwnedForms.OfType<QUANTITYOVERRIDE>().Single();
                Ui.Find<TextBox>(qty, "txtVALUE").Text = "0";
                // Zero is refused with a message, and the same dialog then takes 4.
                Ui.Find<Button>(qty, "btnOK").PerformClick();
                Said("Quantity should be greater than 0");
                Ui.Find<TextBox>(qty, "txtVALUE").Text = "4";
                Ui.Find<Button>(qty, "btnOK").PerformClick();
                // 4 × 11.80 = 47.20. Then 9.44 + 47.20 = 56.64 rounds up to 57.00, and the
                // overrides added no line.
                Assert.Equal(new[] { "4", "47.20" }, new[] { "Item_Qty", "NetAmount" }.Select(c => Cell(form, 1, c)));
                Assert.Equal(2, form.dgvBILL.Rows.Count);
                Assert.Equal("57.00", form.txtNAmount.Text);
            });
        }

        [Fact]
        public void F3DeletesTheSelectedLineAndTotalsAgain()
        {
            Run(() =>
            {
                POSBilling form = Open(Start("PBL1", "PBL2"));
                Add(form, "PBL1", 1);
                Add(form, "PBL2", 2);
                form.dgvBILL.CurrentCell = form.dgvBILL.Rows[0].Cells["S_No"];
                // The answer is queued before F3, so the question the key raises gets No; the line
                // is still expected to go.
                Ui.Answer(DialogResult.No);
                Ui.Call(form, "POS_Billing_KeyDown", form, new KeyEventArgs(Keys.F3));
                Assert.Equal(1, form.dgvBILL.Rows.Count);
                // The lines are numbered again, so PBL2 becomes S_No 1. Its 2 × 11.80 = 23.60
                // rounds up to 24.00.
                Assert.Equal(new[] { "1", "PBL2" }, new[] { "S_No", "Item_Code" }.Select(c => Cell(form, 0, c)));
                Assert.Equal("24.00", form.txtNAmount.Text);
            });
        }

        [Fact]
        public void SavingABillEndsAtThePlanLimitOnAFreshSessionAndSavesLinesHeaderAndStockWithinIt()
        {
            Run(() =>
            {
                POSBilling form = Open(Start("PBS1", "INK"));
                Add(form, "PBS1", 2);
                Add(form, "INK", 1);
                string bill = Text(form, "txtBillNo");
                // F10 pressed directly, without Save's tn value, is refused with the plan-limit
                // message and writes no header.
                Ui.Call(form, "POS_Billing_KeyDown", form, new KeyEventArgs(Keys.F10));
                Said("You can't create more than");
                Assert.Empty(Db.Query(Con, "select Bill_No from APOS_BillPrint where Bill_No=@B", "@B", bill).Rows);
                Save(form);
                DataRow head = Header(bill);
                // The amount is 23.60 + 105 = 128.60, rounded up to 129. VAT is 3.60 + 5 = 8.6,
                // and all of it is paid in cash.
                Assert.Equal(new object[] { 129m, 129m, "Paid", "CASH", 8.6m }, new[] { "Amount", "Cash", "Bill_Status", "Sett_Mode", "VAT" }.Select(c => head[c]));
                DataTable lines = Db.Query(Con, "select Item_Code,Quantity,NetAmount from APOS_Billing where Bill_No=@B order by S_No", "@B", bill);
                Assert.Equal(new object[] { "PBS1", 2m, 23.6m }, lines.Rows[0].ItemArray);
                // QOH is the 100 from Item less the two units sold.
                Assert.Equal(98m, Db.Query(Con, "select QOH from APOS_PurchaseMaster where Item_Code='PBS1'").Rows[0][0]);
                Assert.Single(Db.Query(Con, "select Narration from APOS_DayBook_Management where Narration=@B", "@B", bill).Rows);
                Assert.Equal(0, form.dgvBILL.Rows.Count);
                // After the save the screen is empty and a new bill number is shown.
                Assert.NotEqual(bill, Text(form, "txtBillNo"));
            });
        }

        [Fact]
        public void UpiAmazonPayAndCreditSettlementsRecordTheirModeAndCreditNeedsTheCustomersName()
        {
            Run(() =>
            {
                POSBilling form = Open(Start("PBU1"));
                Add(form, "PBU1", 1);
                form.cmbSMode.Text = "UPI";
                // The UPI bill's 11.80 rounds to 12 and is recorded under UPI with no cash; one
                // bank-balance row carries the bill number.
                string upi = Save(form);
                Assert.Equal(new object[] { 12m, 0m, "Paid" }, new[] { "UPI", "Cash", "Bill_Status" }.Select(c => Header(upi)[c]));
                Assert.Single(Db.Query(Con, "select * from AUTO_BANKBALANCE where RPNO=@B", "@B", upi).Rows);
                // This settlement is added while the window is open, and its 12 is expected in the
                // Receipt column of a single bank-balance row.
                Db.Insert(Con, "APOS_Settlement_Master", "Settlement_Code", "AMAZON", "Settlement_Mode", "A - AmazonPay", "Commision", 0);
                Add(form, "PBU1", 1);
                form.cmbSMode.Text = "AMAZON";
                string amazon = Save(form);
                Assert.Equal(12m, Db.Query(Con, "select Receipt from AUTO_BANKBALANCE where RPNO=@B", "@B", amazon).Rows.Cast<DataRow>().Single()[0]);
                Add(form, "PBU1", 1);
                form.cmbSMode.Text = "CREDIT";
                // Credit without a customer name saves nothing and the bill stays on screen. The
                // second Save, after txtCustName is filled, stores it under the same number.
                string credit = Save(form);
                Assert.Empty(Db.Query(Con, "select Bill_No from APOS_BillPrint where Bill_No=@B", "@B", credit).Rows);
                form.txtCustName.Text = "Credit Buyer PB";
                Save(form);
                // The credit bill stays Pending with its 12 as customer credit, and one receivable
                // row is written under the bill number.
                Assert.Equal(new object[] { 12m, "Pending" }, new[] { "Cust_Credit", "Bill_Status" }.Select(c => Header(credit)[c]));
                Assert.Single(Db.Query(Con, "select * from APOS_AR_CustSettlement where AR_ReceiptNo=@B", "@B", credit).Rows);
            });
        }

        [Fact]
        public void CustomerFoundByMobileEarnsPointsAndFindsTheBillInTheirHistory()
        {
            Run(() =>
            {
                POSBilling form = Open(Start("PBP1"));
                form.txtContactNo.Text = "9876512345";
                // Leaving the mobile box looks the customer up. ".00" is stripped from each value
                // so that a point figure shown with decimals compares as "50".
                Ui.Call(form, "txtContactNo_Leave", form, EventArgs.Empty);
                Assert.Equal(new[] { "PBC1", "Asha", "CARD1", "50" }, new[] { "txtCustomer", "txtCustName", "txtCard", "lblCardPoint" }.Select(n => Text(form, n).Replace(".00", "")));
                Add(form, "PBP1", 10);
                Ui.Find<TextBox>(form, "txtPoint").Text = "10";
                Db.Insert(Con, "APOS_Customer", "Cust_Code", "PBK1", "Title", "Mr", "Cust_Name", "Ravi", "Cust_MobileNo", "9876500001", "Cust_Status", "Active");
                form.PassValueCons("PBK1"); // the consignee, a member, with the name corrected
                Ui.Find<CheckBox>(form, "chkActConsignee").Checked = true;
                Ui.Find<TextBox>(form, "txtConsCustName").Text = "Ravi Kumar";
                string bill = Save(form);
                // The bill stays with PBC1, the customer found by mobile. The corrected consignee
                // name is written back to PBK1, while PBC1's name is unchanged.
                Assert.Equal("PBC1", Header(bill)["Cust_Code"]);
                Assert.Equal(new object[] { "Asha", "Ravi Kumar" }, Db.Query(Con, "select Cust_Name from APOS_Customer where Cust_Code in ('PBC1','PBK1') order by Cust_Code").Rows.Cast<DataRow>().Select(r => r[0]));
                // The points go from 50 to 61.8 after the 118.00 sale with 10 typed in txtPoint.
                Assert.Equal(61.8m, Db.Query(Con, "select Point from APOS_Customer where Cust_Code='PBC1'").Rows[0][0]);
                // The customer is looked up again because the save cleared the screen.
                form.txtContactNo.Text = "9876512345";
                Ui.Call(form, "txtContactNo_Leave", form, EventArgs.Empty);
                Ui.Find<Button>(form, "btnBillHistory").PerformClick();
                Ui.Pump(50);
                DataGridView bills = Ui.Find<DataGridView>(form.OwnedForms.OfType<CustomerARR>().Single(), "dgvBILL");
                Assert.Contains(bills.Rows.Cast<DataGridViewRow>(), r => bill.Equals(r.Cells["Bill_No"].Value));
            });
        }

        [Fact]
        public void HeldBillIsClearedFromTheScreenRecalledTakesAFurtherItemAndIsSavedOnce()
        {
            Run(() =>
            {
                POSBilling form = Open(Start("PBH1", "PBH2", "PBH3"));
                Add(form, "PBH1", 1);
                Add(form, "PBH2", 3);
                Ui.Find<Button>(form, "btnHOLDBILL").PerformClick();
                Assert.Equal(0, form.dgvBILL.Rows.Count);
                // The hold number is not shown on screen, so it is read from AUTO_SAVEITEM through
                // the PBH2 line.
                string hold = Db.Query(Con, "select Bill_No from AUTO_SAVEITEM where Item_Code='PBH2'").Rows[0][0].ToString();
                Recall(form, hold);
                Assert.Equal(new[] { "PBH1", "PBH2" }, form.dgvBILL.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Item_Code"].FormattedValue.ToString()));
                // 11.80 + 35.40 = 47.20 rounds down to 47.00.
                Assert.Equal("47.00", form.txtNAmount.Text);
                Add(form, "PBH3", 2);
                Assert.Empty(Ui.Messages);
                Assert.Equal(new[] { "PBH3", "2", "12.00", "23.60" }, new[] { "Item_Code", "Item_Qty", "Item_MRP", "NetAmount" }.Select(c => Cell(form, 2, c)));
                // PBH3: 2 × 11.80 = 23.60, and the total of 70.80 rounds up to 71.00.
                Assert.Equal("71.00", form.txtNAmount.Text);
                Add(form, "PBH1", 2);
                Assert.Empty(Ui.Messages);
                Assert.Equal(3, form.dgvBILL.Rows.Count);
                // Adding PBH1 again merges into the recalled line, now 3 units at 35.40. The total
                // is 35.40 + 35.40 + 23.60 = 94.40, shown as 94.00.
                Assert.Equal(new[] { "PBH1", "3", "35.40" }, new[] { "Item_Code", "Item_Qty", "NetAmount" }.Select(c => Cell(form, 0, c)));
                Assert.Equal("94.00", form.txtNAmount.Text);
                Ui.Find<Button>(form, "btnHOLDBILL").PerformClick(); // held again, with the added line
                Assert.Empty(Ui.Messages);
                // Holding again keeps the same hold number and stores all three lines; the
                // trailing space is the empty Free_With joined in.
                Assert.Equal(new[] { "PBH1 3.000 Billed ", "PBH2 3.000 Billed ", "PBH3 2.000 Billed " }, Held(hold));
                Recall(form, hold);
                Assert.Equal(new[] { "PBH1 3.000", "PBH2 3.000", "PBH3 2.000" }, Lines(form));
                Assert.Equal("94.00", form.txtNAmount.Text);
                string bill = Save(form);
                Assert.Equal(94m, Header(bill)["Amount"]);
                Assert.Equal(3m, Db.Query(Con, "select Quantity from APOS_Billing where Bill_No=@B and Item_Code='PBH1'", "@B", bill).Rows[0][0]);
                // Saving a recalled bill removes its hold rows.
                Assert.Empty(Db.Query(Con, "select Bill_No from AUTO_SAVEITEM where Bill_No=@H", "@H", hold).Rows);
            });
        }

        [Fact]
        public void SchemeItemAddsItsFreeLineWhichIsHeldRecalledAndSaved()
        {
            Run(() =>
            {
                Login login = Start("PBF1", "PBF2", "PBF3", "PBF4", "PBF5", "PBF6");
                Db.Execute(Con, "update APOS_PurchaseMaster set Free_Qty=20 where Item_Code in ('PBF2','PBF4','PBF6')");
                Scheme(Con, "PBSCH", "POS1", "PBF1", "PBF2", "PBF3", "PBF4", "PBF5", "PBF6"); // two of PBF1, PBF3 or PBF5 bring one of the next item free
                try
                {
                    POSBilling form = Open(login);
                    Ui.Call(form, "DISCCHECK"); // the day's scheme is read for the POS that the window opens with, which may be another test's
                    Add(form, "PBF1", 2);
                    // Two PBF1 make one set, so a free PBF2 line follows at 0.00, typed Free and
                    // tied to PBF1.
                    Assert.Equal(new[] { "PBF2", "1", "0.00", "Free", "PBF1" }, new[] { "Item_Code", "Item_Qty", "Item_Rate", "Item_Type", "Free_With" }.Select(c => Cell(form, 1, c)));
                    Add(form, "PBF1", 2);
                    // Four PBF1 make two sets: the same free line grows to 2 rather than a new row
                    // appearing.
                    Assert.Equal(new[] { "4", "2" }, new[] { 0, 1 }.Select(r => Cell(form, r, "Item_Qty")));
                    Ui.Find<Button>(form, "btnHOLDBILL").PerformClick();
                    Assert.Empty(Ui.Messages);
                    DataRow held = Db.Query(Con, "select Bill_No,Quantity,Item_Rate,Type,Free_With from AUTO_SAVEITEM where Item_Code='PBF2'").Rows[0];
                    // Skip(1) drops Bill_No; the free line is held with quantity 2, a zero rate
                    // and its link to PBF1.
                    Assert.Equal(new object[] { 2m, 0m, "Free", "PBF1" }, held.ItemArray.Skip(1));
                    string hold = held["Bill_No"].ToString();
                    Recall(form, hold);
                    Assert.Equal(new[] { "PBF1 4.000", "PBF2 2.000" }, Lines(form));
                    Assert.Equal("PBF1", Cell(form, 1, "Free_With"));
                    Add(form, "PBF1", 2);
                    // Six PBF1 make three sets, so the free line becomes 3.
                    Assert.Equal(new[] { "6", "3" }, new[] { 0, 1 }.Select(r => Cell(form, r, "Item_Qty")));
                    Add(form, "PBF3", 1); // a new line, whose free line comes when more of it is added
                    Add(form, "PBF3", 1);
                    Add(form, "PBF5", 2); // a new line with its free line
                    // Only billed units are priced: 6 + 2 + 2 = 10 units × 11.80 = 118.00, which
                    // needs no round-off.
                    Assert.Equal("118.00", form.txtNAmount.Text);
                    Ui.Find<Button>(form, "btnHOLDBILL").PerformClick();
                    Assert.Empty(Ui.Messages);
                    string[] lines = { "PBF1 6.000 Billed ", "PBF2 3.000 Free PBF1", "PBF3 2.000 Billed ", "PBF4 1.000 Free PBF3", "PBF5 2.000 Billed ", "PBF6 1.000 Free PBF5" };
                    Assert.Equal(lines, Held(hold));
                    Recall(form, hold);
                    // Cut down to code and quantity, the held lines are what the screen must show
                    // after the recall.
                    Assert.Equal(lines.Select(l => string.Join(" ", l.Split(' ').Take(2))), Lines(form));
                    Assert.Equal("118.00", form.txtNAmount.Text);
                    string bill = Save(form);
                    DataTable free = Db.Query(Con, "select Quantity,Item_Rate,NetAmount,Type,SPCommAmt from APOS_Billing where Bill_No=@B and Item_Code='PBF2' and FreeWith='PBF1'", "@B", bill);
                    // On the saved bill the free PBF2 line has quantity 3, a zero rate and net,
                    // and a null SPCommAmt.
                    Assert.Equal(new object[] { 3m, 0m, 0m, "Free", DBNull.Value }, free.Rows[0].ItemArray);
                }
                finally
                {
                    DropScheme(Con, "PBSCH");
                }
            });
        }

        [Fact]
        public void SavedBillIsFoundShownAndReprintedAndTheSaleReportListsIt()
        {
            Run(() =>
            {
                POSBilling form = Open(Start("PBR2"));
                Add(form, "PBR2", 2);
                string bill = Save(form);
                Ui.Find<Button>(form, "btnSBILL").PerformClick();
                Form search = form.OwnedForms.OfType<SEARCHBILL>().Single();
                // Typing into txtSearch filters the bills, and the pump runs before the grids are
                // read.
                Ui.Find<TextBox>(search, "txtSearch").Text = bill;
                Ui.Pump(50);
                Assert.Equal(bill, Ui.Find<DataGridView>(search, "dgvBILLS").Rows.Cast<DataGridViewRow>().Single().Cells["Bill_No"].Value);
                Assert.Equal("PBR2", Ui.Find<DataGridView>(search, "dgvITEMS").Rows[0].Cells["Item_Code"].Value);
                Ui.Find<Button>(search, "btnREPRINT").PerformClick();
                // The reprint window is looked up by Name among all open forms, not among the
                // billing window's owned forms.
                Form reprint = Application.OpenForms.Cast<Form>().Single(f => f.Name == "REPRINTBILL");
                // The printed lines are read from the DataTable bound to the DataGridView inside
                // crystalReportViewer1.
                Assert.Equal("PBR2", ((DataTable)Ui.Find<Control>(reprint, "crystalReportViewer1").Controls.OfType<DataGridView>().Single().DataSource).Rows[0]["Item_Code"]);
                Ui.Find<Button>(form, "btnSaleReport").PerformClick();
                Form report = Application.OpenForms.OfType<POS.Report.SaleReportForm>().Single();
                Ui.Pump(50);
                DataTable sold = (DataTable)Ui.Find<Control>(report, "crystalReportViewer1").Controls.OfType<DataGridView>().Single().DataSource;
                Assert.Contains(sold.Rows.Cast<DataRow>(), r => r["Bill_No"].ToString() == bill && r["Item_Code"].ToString() == "PBR2");
            });
        }

        [Fact]
        public void CustomerDisplayShowsTheLinesAndTotal()
        {
            Run(() =>
            {
                Login login = Start("PBC2");
                // The display row goes through Db.Login() rather than the session connection and
                // is keyed to this machine: customer display on, pole display off, screen 0. The
                // finally removes every AUTO_ExternalDisplay row because Run's cleanup does not
                // list that table.
                Db.Insert(Db.Login(), "AUTO_ExternalDisplay", "EDType", "Pole Display", "MName", Environment.MachineName, "Firm", Company.Firm, "ActivatePD", false, "ActivateCD", true, "POSScreenDisplay", true, "ScreenNo", 0);
                try
                {
                    POSBilling form = Open(login);
                    Add(form, "PBC2", 2);
                    SaleCustomerDisplay display = Application.OpenForms.OfType<SaleCustomerDisplay>().Single();
                    Assert.Equal("PBC2 item", Ui.Find<DataGridView>(display, "dgvITEMS").Rows[0].Cells["Item_Description"].Value);
                    // 2 × 11.80 = 23.60 rounds up to 24.00.
                    Assert.Equal("NET AMOUNT : 24.00", Text(display, "lblNetAmount"));
                }
                finally
                {
                    Db.Execute(Db.Login(), "delete from AUTO_ExternalDisplay");
                }
            });
        }

        [Fact]
        public void QuantityOverrideToAFractionKeepsOnlyTheFreeUnitsOfWholeSets()
        {
            Run(() =>
            {
                Login login = Start("PBQ1", "PBQ2");
                Db.Execute(Con, "update APOS_PurchaseMaster set Free_Qty=20 where Item_Code='PBQ2'");
                Scheme(Con, "PBQSCH", "POS1", "PBQ1", "PBQ2"); // two of PBQ1 bring one PBQ2 free
                try
                {
                    POSBilling form = Open(login);
                    Ui.Call(form, "DISCCHECK");
                    Add(form, "PBQ1", 4);
                    // Four PBQ1 make two sets, so two PBQ2 come free.
                    Assert.Equal(new[] { "PBQ1 4", "PBQ2 2" }, Lines(form));
                    foreach (string[] step in new[] { new[] { "3.6", "PBQ1 3.6", "PBQ2 1" }, new[] { "1.6", "PBQ1 1.6" } }) // 3.6 holds one whole set, 1.6 none
                    {
                        form.txtCode.Text = "PBQ1"; // scanned, which reads its scheme, and then the line's quantity is changed instead
                        Ui.Call(form, "txtCode_Leave", form, EventArgs.Empty);
                        form.dgvBILL.CurrentCell = form.dgvBILL.Rows[0].Cells["S_No"];
                        Ui.Find<Button>(form, "btnQTYOVERRIDE").PerformClick();
                        // Last() is used because each pass opens a new override dialog.
                        Form qty = form.OwnedForms.OfType<QUANTITYOVERRIDE>().Last();
                        Ui.Find<TextBox>(qty, "txtVALUE").Text = step[0];
                        Ui.Find<Button>(qty, "btnOK").PerformClick();
                        // 3.6 / 2 holds one whole set, so the free line drops to 1; 1.6 holds
                        // none, so the free line goes.
                        Assert.Equal(step.Skip(1), Lines(form));
                    }
                }
                finally
                {
                    DropScheme(Con, "PBQSCH");
                }
            });
        }
    }
}
