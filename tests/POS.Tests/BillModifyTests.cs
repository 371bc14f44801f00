/*
 * UI tests that drive the Bill Modify and Bill Mismatch windows against a live database and then
 * check what the windows show and what they write. Start signs in and re-lays the tax codes when
 * the marker row is gone. It lays the shared POS, location, customers and items only on its first
 * call, because the static flag keeps that across tests. Each bill test then saves a bill of its
 * own with SaveBill, and Open or Pick brings it up in Bill Modify. Item and Row act on the entry
 * boxes and the grid, and Saved and Stock read the tables back. Tests that switch on shared
 * settings switch them off in a finally block.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using POS.Class;
using Xunit;

namespace POS.Tests
{
    /// <summary>
    /// Billing > Bill Modify and Bill Mismatch, on bills of today at one POS: each test reopens a
    /// bill of its own, saved with two lines (2 x item BI1 at 100 with 18 % GST = 236, and 1 x
    /// untaxed item BI2 at 50), and works on it as a cashier would.
    /// </summary>
    public class BillModifyTests
    {
        /// <summary>
        /// Every seeded row and every saved bill carries this POS and location, and Stock reads
        /// quantities only at this location.
        /// </summary>
        const string Pos = "BMPOS", Loc = "BMLOC";
        /// <summary>
        /// Static, so it survives xUnit's new instance per test. It is set only after every master
        /// insert has run, so a Start that throws part-way tries the whole seeding again on the
        /// next call.
        /// </summary>
        static bool seeded;

        /// <summary>
        /// Each call asks Db.Session for a connection on the firm and session held by Company.
        /// </summary>
        static SqlConnection Con() => Db.Session(Company.Firm, Company.Session);

        /// <summary>
        /// Ins appends the Firm column and value to the pairs, for the firm-scoped tables. Tables
        /// laid without a firm (tax codes, settlement modes, customers, bank) go through Db.Insert
        /// directly.
        /// </summary>
        static void Ins(SqlConnection con, string table, params object[] colValue)
        {
            Db.Insert(con, table, colValue.Concat(new object[] { "Firm", Company.Firm }).ToArray());
        }

        static Login Start()
        {
            // Signing in comes first, because Company.Firm and Company.Session, used by every
            // query below, belong to the signed-in company.
            Login login = Company.SignIn();
            // The tax codes are named as the form rebuilds them ("GST" and the rate), so other test
            // classes lay codes of the same names: these are laid again when another took them away.
            if (Db.Query(Con(), "select S_No from APOS_Tax_Structure where S_No='92'").Rows.Count == 0)
            {
                // S_No 92 is the last of the three codes laid, so when it is missing the whole set
                // is replaced, not just the missing row.
                SqlConnection con = Con();
                // Deleting by code first keeps codes of the same names, laid by other classes
                // under other S_No values, from standing twice.
                Db.Execute(con, "delete from APOS_Tax_Structure where Tax_Structure_Code in ('NT','SGST9','GST18')");
                Db.Insert(con, "APOS_Tax_Structure", "S_No", "90", "Tax_Structure_Code", "NT", "Factor", 0m, "TaxOn", "On Value", "STax", "Extra", "Cummulative_Type", "Percentage", "Tax_Type", "N-NonTaxable", "Tax_Serial_No", "0");
                Db.Insert(con, "APOS_Tax_Structure", "S_No", "91", "Tax_Structure_Code", "SGST9", "Factor", 9m, "TaxOn", "On Value", "STax", "Extra", "Cummulative_Type", "Percentage", "Tax_Type", "T-Taxable", "Tax_Serial_No", "0");
                // GST18 has a Factor of 9 on the tax of serial 91 (SGST9). Bills treat it as two
                // halves of 9 % each, as the ST_Value and VT_Value of SaveBill show.
                Db.Insert(con, "APOS_Tax_Structure", "S_No", "92", "Tax_Structure_Code", "GST18", "Factor", 9m, "TaxOn", "On Tax", "STax", "Extra", "Cummulative_Type", "Percentage", "Tax_Type", "T-Taxable", "Tax_Serial_No", "91");
            }
            if (!seeded)
            {
                SqlConnection con = Con();
                // Settlement C here matches the C settlement master row and the Sett_Mode of every
                // saved bill.
                Ins(con, "APOS_SaleInfo", "POS_Code", Pos, "Default_SettlementMode", "C", "Copies", 1, "Bill_Printing", "Y", "Bill_Type", "GA4-B1", "ED", "False");
                Ins(con, "APOS_LocationAssign", "POS_Code", Pos, "Location", Loc);
                Ins(con, "APOS_DefaultLocation", "Location", Loc, "Default_Set", "True");
                Db.Insert(con, "APOS_Settlement_Master", "Settlement_Code", "C", "Settlement_Mode", "C - CASH PAYMENT");
                // BC1 is a plain customer. BC2 below is a card holder (identifier CARD2) starting
                // with 50 points and a card value of 0, which the points and loyalty tests change.
                Db.Insert(con, "APOS_Customer", "Cust_Code", "BC1", "Title", "Mr", "Cust_Name", "Mohan", "Cust_StateType", "INTRA", "Cust_MobileNo", "9811111111", "DueDays", 0, "Value", 0m, "Point", 0m);
                Db.Insert(con, "APOS_Customer", "Cust_Code", "BC2", "Title", "Ms", "Cust_Name", "Leela", "Cust_StateType", "INTRA", "Cust_Identifier", "CARD2", "AD", "1", "DueDays", 0, "Value", 0m, "Point", 50m);
                // Three items: BI1 at 100 taxed as GST18, and BI2 at 50 and BI3 at 30 both
                // untaxed. Each gets a master row, 100 in stock at Loc, and today's first rate.
                foreach (var item in new[] { new object[] { "BI1", "Steel Glass", 100m, "GST18" }, new object[] { "BI2", "Cotton Towel", 50m, "NT" }, new object[] { "BI3", "Clay Pot", 30m, "NT" } })
                {
                    Ins(con, "APOS_Item_Master", "Item_Code", item[0], "Description", item[1], "Rate", item[2], "Tax", item[3], "Active", "Y", "POS_Code", Pos, "UOM", "PCS", "Purchase_Tax", "NT");
                    Ins(con, "APOS_PurchaseMaster", "Item_Code", item[0], "Item_Description", item[1], "Location", Loc, "QOH", 100m, "FQOH", 0m, "Free_Qty", 0m, "MRP", 120m,
                        "Purchase_Cost", 60m, "IType", "I", "Disc_Type", "P - Percentage", "OpnRate", "N", "SerialNo", "False", "Expire", "N", "Active", "Y");
                    Ins(con, "APOS_TempRate", "Item_Code", item[0], "Item_Description", item[1], "MRP", 120m, "POS_Code", Pos, "Location", Loc, "QOH", 100m, "Rate_F", item[2], "Rate_S", 0m, "Rate_T", 0m, "ModifyDate", DateTime.Today);
                }
                // Only reached when every insert above has succeeded.
                seeded = true;
            }
            return login;
        }

        /// <summary>A bill of today: 2 x BI1 at 100 + 18 % (236.00) and 1 x BI2 at 50 untaxed: 286.00.</summary>
        static void SaveBill(string bill, string cust = "BC1")
        {
            // Bill numbers are unique per test, so the rows laid here never clash with another
            // test's bill.
            SqlConnection con = Con();
            // half is the tax of one half (the ST and VT values). VAT is twice it, and the line
            // counts as taxable only when half is above 0. For BI1, qty 2, rate 100, half 18:
            // SubTotal 200, VAT 36, Taxable 200, NetAmount 236. For BI2, qty 1, rate 50, half 0:
            // NonTax 50, NetAmount 50.
            object[] Line(string sno, string item, string name, decimal qty, decimal rate, decimal half, string tax) => new object[] {
                "S_No", sno, "Bill_No", bill, "Item_Code", item, "Item_Description", name, "Rate", rate, "Item_Rate", rate, "Quantity", qty, "SubTotal", qty * rate,
                "Discount_Percentage", 0m, "Discount", 0m, "VAT_Percentage", half * 2 > 0 ? 18m : 0m, "VAT", half * 2, "Taxable_Amt", half > 0 ? qty * rate : 0m, "NonTax_Amt", half > 0 ? 0m : qty * rate,
                "NetAmount", qty * rate + 2 * half, "Tax_Code", tax, "Type", "Billed", "ST", half > 0 ? "9" : "NT", "ST_Value", half, "VT", half > 0 ? "9" : "NT", "VT_Value", half, "MRP", 120m, "ITYPE", "I",
                "CessPer", 0m, "CessAmt", 0m, "TRDDISCPER", 0m, "TRDDISCAMT", 0m, "PDISCPER", 0m, "PDISCAMT", 0m, "COUDISCPER", 0m, "COUDISCAMT", 0m, "SalePerson", "", "SPCommPer", 0m, "SPCommAmt", 0m,
                "Pur_Cost", 60m, "APur_Cost", 60m, "Pur_GST", "NT", "SUOM", "PCS", "MUOM", "PCS", "UC", 0m, "UnitType", "MU", "Cust_Code", cust, "Bill_Status", "Paid", "Sett_Type", "Bill",
                "POS_Code", Pos, "DPOS", Pos, "Location", Loc, "Date", DateTime.Today, "Session", Company.Session };
            Ins(con, "APOS_Billing", Line("1", "BI1", "Steel Glass", 2, 100, 18, "GST18"));
            Ins(con, "APOS_Billing", Line("2", "BI2", "Cotton Towel", 1, 50, 0, "NT"));
            // The header repeats the sums of the two lines: SubTotal 250 = 200 + 50, VAT 36,
            // Amount 286, paid fully in cash. Loyality_Card starts at 0, and OpenWithoutLoyalty
            // later blanks it.
            Ins(con, "APOS_BillPrint", "Bill_No", bill, "Cust_Code", cust, "SubTotal", 250m, "Taxable_Amt", 200m, "NonTax_Amt", 50m, "VAT", 36m, "Amount", 286m, "Cash", 286m,
                "Bill_Status", "Paid", "Sett_Type", "Bill", "Sett_Mode", "C", "Point", 0m, "Point_Discount", "0", "PointAmt_Discount", 0m, "RefPoint", 0m, "CouAmt", 0m, "CNAmt", 0m, "Loyality_Card", 0m, "OADType", "P", "Special_Discount", "0", "Special_DiscAmt", 0m, "RCM", false, "CalPointAct", false, "RefPointAct", false, "ConsActive", false,
                "Advance_Amt", 0m, "Balance_Amt", 0m, "BInvoiceType", "B2CS", "CBillType", "Default", "OrderType", "M-Customer", "POS_Code", Pos, "DPOS", Pos, "Location", Loc, "Date", DateTime.Today, "Session", Company.Session);
        }

        /// <summary>Opens Billing > Bill Modify and picks the POS and the bill, as the cashier does.</summary>
        static BillModify Open(Login login, string bill, string cust = "BC1")
        {
            // The bill must be in the tables before Pick sets the POS, because the bill list is
            // filled when the POS is chosen.
            SaveBill(bill, cust);
            return Pick(login, bill);
        }

        static BillModify Pick(Login login, string bill)
        {
            // Opening the menu again adds a new child window, so the last BillModify among the MDI
            // children is the one just opened.
            Company.Open(login, "Billing", "Bill Modify");
            BillModify form = login.MdiChildren.OfType<BillModify>().Last();
            // Setting the POS text lets the form's handlers fill cmbBillNo. Ui.Pump then lets
            // those handlers run before the list is searched.
            Ui.Find<ComboBox>(form, "cmbPOS").Text = Pos;
            Ui.Pump(50);
            ComboBox bills = Ui.Find<ComboBox>(form, "cmbBillNo");
            // FindStringExact returns -1 for a bill that is not listed, and index -1 leaves
            // nothing selected, so no bill is loaded.
            bills.SelectedIndex = bills.FindStringExact(bill);
            Ui.Pump(50);
            return form;
        }

        /// <summary>
        /// Reads the Text of any named control, such as a text box, label or combo box.
        /// </summary>
        static string Text(Control form, string name) => Ui.Find<Control>(form, name).Text;

        /// <summary>
        /// Row makes the given grid row current, queues the answer for the dialog that its header
        /// click raises, and calls the click handler directly. In these tests Yes takes the line
        /// back into the entry boxes and No deletes it.
        /// </summary>
        static void Row(BillModify form, int row, DialogResult answer)
        {
            DataGridView grid = Ui.Find<DataGridView>(form, "dgvBILL");
            grid.CurrentCell = grid.Rows[row].Cells["S_No"];
            Ui.Answer(answer);
            Ui.Call(form, "dgvBILL_RowHeaderMouseClick", grid, new DataGridViewCellMouseEventArgs(-1, row, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
            Ui.Pump(50);
            if (answer == DialogResult.Yes)
            {
                Ui.Call(form, "txtCode_Leave", form, EventArgs.Empty);   // focus moves on from the code, as the handler makes it
            }
        }

        /// <summary>
        /// Item enters one line as a cashier does: type the code, leave the box so the item is
        /// looked up, set the quantity, then press Next.
        /// </summary>
        static void Item(BillModify form, string code, decimal qty)
        {
            Ui.Find<TextBox>(form, "txtCode").Text = code;
            Ui.Call(form, "txtCode_Leave", form, EventArgs.Empty);
            Ui.Find<NumericUpDown>(form, "numericUpDown3").Value = qty;
            Ui.Find<Button>(form, "btnNext").PerformClick();
            Ui.Pump(50);
        }

        /// <summary>
        /// Table and column names are joined into the SQL text and only the bill number is a
        /// parameter, so callers pass fixed names. The rows are ordered by the first column listed.
        /// </summary>
        static DataTable Saved(string bill, string table, string columns) => Db.Query(Con(), "select " + columns + " from " + table + " where Bill_No=@b order by 1", "@b", bill);

        [Fact]
        public void OpenedBillShowsItsLinesCustomerAndTotals()
        {
            Ui.Run(() =>
            {
                BillModify form = Open(Start(), "BM1");
                // The two saved lines load as two grid rows.
                Assert.Equal(2, Ui.Find<DataGridView>(form, "dgvBILL").Rows.Count);
                Assert.Equal(new[] { "BM1", "Mohan", "250.00", "36.00", "286.00", "3" },
                    new[] { "txtBillNo", "txtCName", "txtSTotal", "txtVAT", "txtNAmount", "txtSNo" }.Select(n => Text(form, n)));
            });
        }

        [Fact]
        public void AddedChangedAndDeletedLinesRecomputeTheTotals()
        {
            Ui.Run(() =>
            {
                BillModify form = Open(Start(), "BM2");
                DataGridView grid = Ui.Find<DataGridView>(form, "dgvBILL");
                // Adding to an item the bill already has merges into its line: 1 + 3 = 4 towels.
                // The net becomes 236 + 4 × 50 = 436.
                Item(form, "BI2", 3);   // a line of an item the bill has: its quantity grows to 4
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal("436.00", Text(form, "txtNAmount"));
                Row(form, 0, DialogResult.Yes);   // BI1 back into the entry boxes: 1 instead of 2
                Assert.Equal("BI1", Text(form, "txtCode"));
                KeyPressEventArgs key = new KeyPressEventArgs('x');   // a letter typed in the description of BI1
                Ui.Call(form, "txtDescription_KeyPress", form, key);
                // Handled set to true means the form swallows the typed letter instead of letting
                // it into the box.
                Assert.True(key.Handled);
                Ui.Find<NumericUpDown>(form, "numericUpDown3").Value = 1;
                Ui.Find<Button>(form, "btnNext").PerformClick();
                Ui.Pump(50);
                // BI1 re-entered as 1 × 100 + 18 % = 118, plus 4 towels at 200, gives 318. The
                // taxable amount falls to 100 and the VAT to 18.
                Assert.Equal(new[] { "318.00", "100.00", "18.00" }, new[] { "txtNAmount", "txtTaxAmt", "txtVAT" }.Select(n => Text(form, n)));
                Row(form, 1, DialogResult.No);    // BI2 deleted
                Assert.Equal(1, grid.Rows.Count);
                // Without the towels only the single BI1 line is left: 118.
                Assert.Equal("118.00", Text(form, "txtNAmount"));
            });
        }

        [Fact]
        public void BillDiscountIsSpreadOverTheLinesWithOverallDiscountOn()
        {
            Ui.Run(() =>
            {
                // The attribute row is matched to this machine's name, which turns the overall
                // discount on only here. The finally block removes it so other tests run without
                // it.
                Ins(Con(), "APOS_Attributes", "Attributes", "Overall Discount", "Active", "True", "Machine_Name", Environment.MachineName);
                try
                {
                    BillModify form = Open(Start(), "BM6");
                    Ui.Find<RadioButton>(form, "rbtnP").Checked = true;
                    Ui.Find<TextBox>(form, "txtDiscPer").Text = "10";
                    Ui.Call(form, "txtDiscPer_Leave", form, EventArgs.Empty);
                    DataGridView grid = Ui.Find<DataGridView>(form, "dgvBILL");
                    // BI1's share is 10 % of 200 = 20, so its net is 200 - 20 + 36 = 216. BI2's
                    // share is 10 % of 50 = 5, so its net is 45.
                    Assert.Equal("25.00", Text(form, "txtDiscAmt"));   // 10 % of 250.00; each line gives 10 %, its tax stays on the full value
                    Assert.Equal(new[] { "20.00 216.00", "5.00 45.00" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["TRDDISC_Value"].FormattedValue + " " + r.Cells["Net_Amount"].FormattedValue));
                    // The discount is taken after tax, so taxable stays 200 and VAT 36, while the
                    // net falls by 25 to 261.
                    Assert.Equal(new[] { "200.00", "36.00", "261.00" }, new[] { "txtTaxAmt", "txtVAT", "txtNAmount" }.Select(n => Text(form, n)));
                    Ui.Find<RadioButton>(form, "rbtnA").Checked = true;
                    Ui.Find<TextBox>(form, "txtDiscAmt").Text = "300";   // more than the bill's 250.00: no discount is given
                    Ui.Call(form, "txtDiscAmt_Leave", form, EventArgs.Empty);
                    // Both discount boxes return to 0 and the net returns to the full 286.
                    Assert.Equal(new[] { "0", "0", "286.00" }, new[] { "txtDiscAmt", "txtDiscPer", "txtNAmount" }.Select(n => Text(form, n)));
                }
                finally
                {
                    Db.Execute(Con(), "delete from APOS_Attributes where Attributes='Overall Discount'");
                }
            });
        }

        [Fact]
        public void SaveStoresTheModifiedBillAfterItsReasonIsGiven()
        {
            Ui.Run(() =>
            {
                Login login = Start();
                // Start is called first so that Open finds the POS, items and customer already
                // laid.
                BillModify form = Open(login, "BM3");
                Item(form, "BI2", 3);
                Item(form, "BI3", 1);   // an item the bill had not: a new line
                Ui.Find<Button>(form, "btnnextbill").PerformClick();   // the totals are taken and Save is enabled
                Assert.True(Ui.Find<Button>(form, "btnSave").Enabled);
                Ui.Find<Button>(form, "btnSave").PerformClick();
                // The save without a reason leaves the header Amount at the 286 it was saved with.
                Assert.Equal(286m, Saved("BM3", "APOS_BillPrint", "Amount").Rows[0][0]);   // no reason: nothing saved
                // Clearing the messages means the check below sees only what the second save
                // reports.
                Ui.Messages.Clear();
                Ui.Find<Control>(form, "cmbReason").Text = "Customer took three more towels and a pot";
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Ui.Pump(50);
                Assert.Contains(": BILL MODIFIED SUCCESSFULLY", Ui.Messages);
                DataRow bill = Saved("BM3", "APOS_BillPrint", "Amount,SubTotal,NonTax_Amt,BillModify_Person").Rows[0];
                // The new lines are BI1 236, BI2 4 × 50 = 200 and BI3 30, giving an Amount of 466.
                // The SubTotal is 200 + 200 + 30 = 430, and NonTax is 200 + 30 = 230. The user
                // signed in is stored as the one who modified the bill.
                Assert.Equal(new object[] { 466m, 430m, 230m, Company.User }, bill.ItemArray);
                Assert.Equal(new[] { "BI1 2.000 236.00", "BI2 4.000 200.00", "BI3 1.000 30.00" }, Saved("BM3", "APOS_Billing", "Item_Code,Quantity,NetAmount").Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));
                Assert.Equal(2, Saved("BM3", "APOS_BillModify", "Item_Code").Rows.Count);   // the lines as they were
                // The operational log is read through Db.Login rather than the firm's session
                // connection.
                Assert.Equal("MODIFY", Db.Query(Db.Login(), "select Operation from APOS_OperationalLog where Reference_No='BM3'").Rows[0][0]);
            });
        }

        [Fact]
        public void SchemeItemAddsItsFreeLineWhichIsSaved()
        {
            // Under the scheme, every 2 of BI1 or BI3 bought brings 1 BI2 free.
            WithScheme("BMSCH", "BM8", form =>
            {
                Item(form, "BI1", 3);   // the bill's line grows to 5: two whole sets
                Item(form, "BI3", 2);   // a new line: one set
                // Each free row names in Free_With the item that earned it, and it follows that
                // item's line in the grid.
                Assert.Equal(new[] { "BI1 5 Billed ", "BI2 1.000 Billed ", "BI2 2 Free BI1", "BI3 2 Billed ", "BI2 1 Free BI3" }, Ui.Find<DataGridView>(form, "dgvBILL").Rows.Cast<DataGridViewRow>()
                    .Select(r => string.Join(" ", new[] { "Item_Code", "Item_Qty", "Item_Type", "Free_With" }.Select(c => r.Cells[c].FormattedValue))));
                // 5 × 118 = 590 for BI1, 50 for the towel and 2 × 30 = 60 for the pots make 700.
                // The free lines add nothing.
                Assert.Equal("700.00", Text(form, "txtNAmount"));
                Ui.Find<Control>(form, "cmbReason").Text = "Two more glasses and two pots";
                Ui.Find<Button>(form, "btnnextbill").PerformClick();
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Ui.Pump(50);
                Assert.Equal(700m, Saved("BM8", "APOS_BillPrint", "Amount").Rows[0][0]);
                // The free towel lines are stored as lines of type Free with a net of 0.00 beside
                // the billed lines.
                Assert.Equal(new[] { "BI1 5.000 Billed 590.00", "BI2 1.000 Billed 50.00", "BI2 2.000 Free 0.00", "BI2 1.000 Free 0.00", "BI3 2.000 Billed 60.00" },
                    Saved("BM8", "APOS_Billing", "Item_Code,Quantity,Type,NetAmount").Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));
            });
        }

        /// <summary>Opens the bill with a buy-2-get-1-towel scheme on BI1 and BI3 for the day, and drops the scheme afterwards.</summary>
        static void WithScheme(string scheme, string bill, Action<BillModify> body)
        {
            Ui.Run(() =>
            {
                Login login = Start();
                SqlConnection con = Con();
                // Gives the free item free stock of 20, so the scheme has towels to hand out.
                Db.Execute(con, "update APOS_PurchaseMaster set Free_Qty=20 where Item_Code='BI2'");
                // The scheme is laid after Start, for this POS, before the window opens.
                SaleBillingTests.Scheme(con, scheme, Pos, "BI1", "BI2", "BI3", "BI2");   // buy 2, get 1 towel free
                try
                {
                    BillModify form = Open(login, bill);
                    Ui.Call(form, "DISCCHECK");   // the day's scheme is read for the POS that the window opens with
                    body(form);
                }
                finally
                {
                    // Dropped even when the body fails, so the scheme does not reach the next
                    // test's bills.
                    SaleBillingTests.DropScheme(con, scheme);
                }
            });
        }

        [Fact]
        public void SaveGivesTheCardHolderPointsOnTheNewAmount()
        {
            Ui.Run(() =>
            {
                Login login = Start();
                // A NULL DueDays for BC2 lets the points test run with no due days set.
                Db.Execute(Con(), "update APOS_Customer set DueDays=NULL where Cust_Code='BC2'");
                BillModify form = Open(login, "BM7", "BC2");   // a card holder with 50 points and no due days
                // The label shows the 50 points BC2 was seeded with.
                Assert.Equal("50.00", Text(form, "lblCardPoint"));
                Ui.Find<CheckBox>(form, "chkCalPoint").Checked = true;
                Ui.Find<RadioButton>(form, "rbtnpercent").Checked = true;
                Ui.Find<TextBox>(form, "txtPoint").Text = "2";   // 2 % of the bill
                Ui.Find<Control>(form, "cmbReason").Text = "Points on the bill";
                Ui.Find<Button>(form, "btnnextbill").PerformClick();
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Ui.Pump(50);
                // 2 % of 286.00 = 5.72 points on the bill.
                Assert.Equal(5.72m, Saved("BM7", "APOS_BillPrint", "Point").Rows[0][0]);   // 2 % of 286.00
                // The customer's total is 50 + 5.72 = 55.72.
                Assert.Equal(55.72m, Db.Query(Con(), "select Point from APOS_Customer where Cust_Code='BC2'").Rows[0][0]);
            });
        }

        [Fact]
        public void VoidCancelsTheBillOnceItsReasonIsGiven()
        {
            Ui.Run(() =>
            {
                BillModify form = Open(Start(), "BM5");
                Ui.Find<Button>(form, "btnVOIDBILL").PerformClick();
                // Voiding without a reason leaves the header at Paid.
                Assert.Equal("Paid", Saved("BM5", "APOS_BillPrint", "Bill_Status").Rows[0][0]);   // no reason: refused
                Ui.Find<Control>(form, "cmbReason").Text = "Wrong customer";
                // The queued OK confirms the void.
                Ui.Answer(DialogResult.OK);
                Ui.Find<Button>(form, "btnVOIDBILL").PerformClick();
                Ui.Pump(50);
                Assert.Equal("Cancelled", Saved("BM5", "APOS_BillPrint", "Bill_Status").Rows[0][0]);
                Assert.All(Saved("BM5", "APOS_Billing", "Bill_Status").Rows.Cast<DataRow>(), r => Assert.Equal("Cancelled", r[0]));
                // Clearing the POS and setting it again makes the form refill the bill list, which
                // no longer offers the cancelled bill.
                Ui.Find<ComboBox>(form, "cmbPOS").Text = "";
                Ui.Find<ComboBox>(form, "cmbPOS").Text = Pos;
                Assert.Equal(-1, Ui.Find<ComboBox>(form, "cmbBillNo").FindStringExact("BM5"));   // no longer offered
            });
        }
        [Fact]
        public void SaveAndPrintStoresTheBillAndWritesItsPaymentQr()
        {
            Ui.Run(() =>
            {
                // A default bank row with a UPI id lets the save-and-print step write a payment
                // QR.
                Db.Insert(Con(), "AUTO_Bank", "Bank_Name", "State Bank", "AccountName", "Test Traders", "UPI", "testtraders@upi", "DefQR", "UPI QR", "DefBank", true);
                // The QR file is expected in the working folder, named from the POS, the bill and
                // the session.
                string qr = Path.Combine(Directory.GetCurrentDirectory(), Pos + "-BM4-" + Company.Session + "PQR.jpg");
                try
                {
                    BillModify form = Open(Start(), "BM4");
                    // Deleting the towel line leaves only BI1 at 236.
                    Row(form, 1, DialogResult.No);   // the towel goes: 236.00 is left
                    Ui.Find<Control>(form, "cmbReason").Text = "Towel returned";
                    Ui.Find<Button>(form, "btnnextbill").PerformClick();
                    Ui.Find<Button>(form, "btnSavePrint").PerformClick();
                    Ui.Pump(50);
                    Assert.Equal(236m, Saved("BM4", "APOS_BillPrint", "Amount").Rows[0][0]);
                    Assert.Equal(new[] { "BI1" }, Saved("BM4", "APOS_Billing", "Item_Code").Rows.Cast<DataRow>().Select(r => r[0]));
                    Assert.True(File.Exists(qr));   // the UPI payment QR of the new amount, which the bill prints
                }
                finally
                {
                    // The bank rows and the QR file are removed even when an assert fails, so the
                    // next run starts without them.
                    Db.Execute(Con(), "delete from AUTO_Bank");
                    File.Delete(qr);
                }
            });
        }

        [Fact]
        public void MismatchCheckOpensOnlyWithTheSecurityAssistAndGeneratesANewOne()
        {
            Ui.Run(() =>
            {
                SqlConnection con = Con();
                Login login = Start();
                // One encrypted assist is left in the table, so the window checks only against it.
                Db.Execute(con, "delete from PCS_SECURITYASSIST");
                Db.Insert(con, "PCS_SECURITYASSIST", "SECURITYASSIST", SECURITYASSIST.Encrypt("assist@1"));
                Company.Open(login, "Billing", "Bill Mismatch");
                Form form = login.OwnedForms.OfType<BILLMISMATCH>().Single();
                Company.Fill(form, "txtSECURITYASSIST", "assist@2");
                Ui.Find<Button>(form, "btnAUTHORIZE").PerformClick();
                Assert.Contains(": SECURITY ASSIST WRONG...PLEASE ENTER CORRECT ONE", Ui.Messages);
                // After a wrong assist the Check button stays disabled.
                Assert.False(Ui.Find<Button>(form, "btnCHECK").Enabled);
                Company.Fill(form, "txtSECURITYASSIST", "assist@1");
                Ui.Answer(DialogResult.OK);   // and generate a new one
                Ui.Find<Button>(form, "btnAUTHORIZE").PerformClick();
                Assert.True(Ui.Find<Button>(form, "btnCHECK").Enabled);
                Company.Fill(form, "txtSECURITYASSISTGEN", "assist@3");
                Ui.Find<Button>(form, "btnGENERATE").PerformClick();
                // The generated assist is stored encrypted and decrypts back to what was typed.
                Assert.Equal("assist@3", SECURITYASSIST.Decrypt((string)Db.Query(con, "select SECURITYASSIST from PCS_SECURITYASSIST").Rows[0][0]));
            });
        }

        [Fact]
        public void MismatchCheckSetsTheLinesTotalsBesideTheBillsTotals()
        {
            Ui.Run(() =>
            {
                Login login = Start();
                Db.Execute(Con(), "delete from PCS_SECURITYASSIST");
                Db.Insert(Con(), "PCS_SECURITYASSIST", "SECURITYASSIST", SECURITYASSIST.Encrypt("assist@1"));
                Company.Open(login, "Billing", "Bill Mismatch");
                Form form = login.OwnedForms.OfType<BILLMISMATCH>().Single();
                // The rows below use the window's own POS and default location, so that Check
                // finds them.
                string pos = Text(form, "cmbPOS"), loc = Ui.Field<string>(form, "defloc");
                // A fixed past day, with a range of one day either side, keeps the bills of other
                // tests out of the totals.
                DateTime day = new DateTime(2001, 1, 5);   // a day of its own: lines of 100.00 + 18.00 under a bill of 120.00
                Ins(Con(), "APOS_Billing", "Bill_No", "MM1", "Item_Code", "BI1", "Taxable_Amt", 100m, "NonTax_Amt", 0m, "NetAmount", 118m, "Bill_Status", "Paid", "POS_Code", pos, "Location", loc, "Date", day, "Session", Company.Session);
                Ins(Con(), "APOS_BillPrint", "Bill_No", "MM1", "Taxable_Amt", 100m, "NonTax_Amt", 0m, "Round_Value", 0m, "Amount", 120m, "Bill_Status", "Paid", "POS_Code", pos, "Location", loc, "Date", day, "Session", Company.Session);
                Company.Fill(form, "txtSECURITYASSIST", "assist@1");
                // Cancel answers the prompt that, in the test before, OK used to open the
                // generation of a new assist.
                Ui.Answer(DialogResult.Cancel);
                Ui.Find<Button>(form, "btnAUTHORIZE").PerformClick();
                Ui.Find<DateTimePicker>(form, "dateFROM").Value = day.AddDays(-1);
                Ui.Find<DateTimePicker>(form, "dateTO").Value = day.AddDays(1);
                Ui.Find<Button>(form, "btnCHECK").PerformClick();
                // Line totals sit beside header totals: 1 bill each, a taxable amount of 100 each,
                // and 118 from the lines against 120 on the header.
                Assert.Equal(new[] { "1", "1", "100", "100", "118", "120" },
                    new[] { "txtTBILLB", "txtTBILLBP", "txtTAXAMTB", "txtTAXAMTBP", "txtAMOUNTB", "txtAMOUNTBP" }.Select(n => Text(form, n)));
                // The POS needs a location of its own so that Check reads its header at that
                // location.
                Ins(Con(), "APOS_LocationAssign", "POS_Code", "MMPOS", "Location", "MMLOC");   // another POS, at a location of its own
                Ins(Con(), "APOS_BillPrint", "Bill_No", "MM2", "Taxable_Amt", 50m, "NonTax_Amt", 0m, "Round_Value", 0m, "Amount", 59m, "Bill_Status", "Paid", "POS_Code", "MMPOS", "Location", "MMLOC", "Date", day, "Session", Company.Session);
                Ui.Find<ComboBox>(form, "cmbPOS").Text = "MMPOS";
                Ui.Find<Button>(form, "btnCHECK").PerformClick();
                // The second POS has only a header, so the header side shows 1 bill and 59.
                Assert.Equal(new[] { "1", "59" }, new[] { "txtTBILLBP", "txtAMOUNTBP" }.Select(n => Text(form, n)));
            });
        }

        [Fact]
        public void LoyaltyCardPaysNoMoreThanItsValueWithTheCharges()
        {
            Ui.Run(() =>
            {
                Login login = Start();
                SqlConnection con = Con();
                // Turns on the service charge fields for this machine, which makes the freight box
                // count toward the bill.
                Ins(con, "APOS_Attributes", "Attributes", "Show POS Service Charge", "Active", "True", "Machine_Name", Environment.MachineName);
                Db.Insert(con, "APOS_Settlement_Master", "Settlement_Code", "L", "Settlement_Mode", "L - LOYALITY CARD");
                // BC2's card value becomes 290 here, which is less than the 296 due.
                Db.Execute(con, "update APOS_Customer set Value=290 where Cust_Code='BC2'");
                try
                {
                    BillModify form = Open(login, "BM9", "BC2");
                    // Fill takes field and value pairs: settlement L, freight 10 and a reason.
                    Company.Fill(form, "cmbSMode", "L", "txtFreight", "10", "cmbReason", "Paid by card");   // 286.00 and 10.00 freight: more than the card's 290.00
                    Ui.Find<Button>(form, "btnnextbill").PerformClick();
                    Ui.Messages.Clear();
                    Ui.Find<Button>(form, "btnSave").PerformClick();
                    Ui.Pump(50);
                    Assert.Contains(": You can't pay using Loyality Card, because haven't enough balance", Ui.Messages);
                    Assert.DoesNotContain(": BILL MODIFIED SUCCESSFULLY", Ui.Messages);
                    // The refused save leaves the card value untouched.
                    Assert.Equal(290m, Db.Query(con, "select Value from APOS_Customer where Cust_Code='BC2'").Rows[0][0]);
                }
                finally
                {
                    Db.Execute(con, "delete from APOS_Attributes where Attributes='Show POS Service Charge'");
                }
            });
        }

        /// <summary>Opens a bill whose loyalty payment was left empty: the void and the save convert it late, after their first updates.</summary>
        static BillModify OpenWithoutLoyalty(Login login, string bill)
        {
            SaveBill(bill);
            // Blanking Loyality_Card makes the later conversion fail part-way through a void or a
            // save.
            Db.Execute(Con(), "update APOS_BillPrint set Loyality_Card=NULL where Bill_No=@b", "@b", bill);
            BillModify form = Pick(login, bill);
            // Clearing the messages keeps the open's messages out of the checks that follow.
            Ui.Messages.Clear();
            return form;
        }

        /// <summary>
        /// Item=quantity pairs at Loc in code order, joined into one string for a before-and-after
        /// comparison.
        /// </summary>
        static string Stock() => string.Join(" ", Db.Query(Con(), "select Item_Code,QOH from APOS_PurchaseMaster where Location=@l order by 1", "@l", Loc).Rows.Cast<DataRow>().Select(r => r[0] + "=" + r[1]));

        [Fact]
        public void VoidThatFailsPartWayLeavesTheBillAndTheStockAsTheyWere()
        {
            Ui.Run(() =>
            {
                BillModify form = OpenWithoutLoyalty(Start(), "BM10");
                string stock = Stock();
                Ui.Find<Control>(form, "cmbReason").Text = "Wrong customer";
                Ui.Find<Button>(form, "btnVOIDBILL").PerformClick();
                Ui.Pump(50);
                // The failure is reported with the ERROR prefix, and no success message follows.
                Assert.Contains(Ui.Messages, m => m.StartsWith("ERROR: "));
                Assert.DoesNotContain(": Bill Cancelled Successfully", Ui.Messages);
                // Neither the header nor the lines keep the cancellation.
                Assert.Equal("Paid", Saved("BM10", "APOS_BillPrint", "Bill_Status").Rows[0][0]);
                Assert.All(Saved("BM10", "APOS_Billing", "Bill_Status").Rows.Cast<DataRow>(), r => Assert.Equal("Paid", r[0]));
                Assert.Equal(stock, Stock());   // not given back, so that a second try does not give it back twice
            });
        }

        [Fact]
        public void SaveThatFailsPartWayLeavesTheBillAsItWasAndSaysSo()
        {
            Ui.Run(() =>
            {
                BillModify form = OpenWithoutLoyalty(Start(), "BM11");
                // The lines are recorded as item=quantity pairs before the edit, to compare them
                // after the failed save.
                string stock = Stock(), lines = string.Join(" ", Saved("BM11", "APOS_Billing", "Item_Code,Quantity").Rows.Cast<DataRow>().Select(r => r[0] + "=" + r[1]));
                Item(form, "BI2", 3);
                Ui.Find<Control>(form, "cmbReason").Text = "Three more towels";
                Ui.Find<Button>(form, "btnnextbill").PerformClick();
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Ui.Pump(50);
                Assert.DoesNotContain(": BILL MODIFIED SUCCESSFULLY", Ui.Messages);
                // The failed save reports an ERROR 6728 message, not the success message.
                Assert.Contains(Ui.Messages, m => m.StartsWith("ERROR 6728: "));
                Assert.Equal(lines, string.Join(" ", Saved("BM11", "APOS_Billing", "Item_Code,Quantity").Rows.Cast<DataRow>().Select(r => r[0] + "=" + r[1])));
                Assert.Equal(286m, Saved("BM11", "APOS_BillPrint", "Amount").Rows[0][0]);
                // No copy of the old lines is kept and no log row is written, so the bill shows no
                // trace of the failed modify.
                Assert.Empty(Saved("BM11", "APOS_BillModify", "Item_Code").Rows);
                Assert.Equal(stock, Stock());
                Assert.Empty(Db.Query(Db.Login(), "select Operation from APOS_OperationalLog where Reference_No='BM11'").Rows);
            });
        }

        [Fact]
        public void SchemeCountsOnlyWholeSetsOfAFractionalQuantity()
        {
            WithScheme("BMFSCH", "BMFS", form =>
            {
                DataGridView grid = Ui.Find<DataGridView>(form, "dgvBILL");
                // 1.6 × 30 = 48 is added to the SubTotal of 250, giving 298. The code box is
                // emptied once the line is accepted.
                Item(form, "BI3", 1.6m);   // a new line short of one set (1.6 is no set of 2): no free line, and the line is taken
                Assert.Equal(new[] { "", "298.00" }, new[] { "txtCode", "txtSTotal" }.Select(n => Text(form, n)));
                // 3.6 × 100 = 360, plus 50 and 48, gives 458. Only whole sets count, so 3.6 gives
                // one free towel.
                Item(form, "BI1", 1.6m);   // the bill's line grows to 3.6: one whole set, a free line is added
                Assert.Equal(new[] { "", "458.00" }, new[] { "txtCode", "txtSTotal" }.Select(n => Text(form, n)));
                Item(form, "BI1", 2);      // 5.6: two whole sets, the free line grows to 2
                // 5.6 × 100 = 560, plus 50 and 48, gives 658. Two whole sets give two free towels.
                Assert.Equal(new[] { "", "658.00" }, new[] { "txtCode", "txtSTotal" }.Select(n => Text(form, n)));
                // The only free line is the one earned by BI1, because the 1.6 of BI3 made no
                // whole set.
                Assert.Equal(new[] { "BI2 2 Free BI1" }, grid.Rows.Cast<DataGridViewRow>().Where(r => r.Cells["Item_Type"].FormattedValue.ToString() == "Free")
                    .Select(r => string.Join(" ", new[] { "Item_Code", "Item_Qty", "Item_Type", "Free_With" }.Select(c => r.Cells[c].FormattedValue))));
            });
        }
    }
}
