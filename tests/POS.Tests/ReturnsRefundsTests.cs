/*
 * Drives the Returns menu screens end to end through their own controls and event handlers, then
 * checks what the screens write to the database. Till seeds a till, a customer, tax structures,
 * number series and stock in one pass, and Bill writes sales in the shape the billing screen
 * saves. The helpers SaleReturn, Invoice, Item, Note, Saved and Refund open a screen and feed it
 * as a cashier would. Every test runs inside Ui.Run, checks Ui.Messages, and queues dialog answers
 * with Ui.Answer before the click that asks. Tests that change shared settings (a settlement
 * commission, round-off rules, the refund series, a scheme) restore them in finally blocks.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using ClosedXML.Excel;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace POS.Tests
{
    /// <summary>
    /// The Returns menu on a till of its own (SRP1 at location SRLOC) with a customer (SRC1), two items
    /// taxed at 5 % inclusive (SRI1 at 105, SRI2 at 21) and bills of both items made here as the billing
    /// screen saves them.
    /// </summary>
    public class ReturnsRefundsTests
    {
        /// <summary>
        /// Pos is the till every seeded row belongs to and Loc the stock location assigned to it;
        /// the monthly report test seeds a separate till, SRM.
        /// </summary>
        const string Pos = "SRP1", Loc = "SRLOC";

        static SqlConnection Con => Db.Session(Company.Firm, Company.Session);

        /// <summary>
        /// Passes when any recorded message contains the text, so a test can match part of a longer
        /// message.
        /// </summary>
        static void Said(string text) => Assert.Contains(Ui.Messages, m => m.Contains(text));

        static DataTable Rows(string sql, params object[] nameValues) => Db.Query(Con, sql, nameValues);

        /// <summary>
        /// Joins every row's values in row order, so two rows of (code, quantity) compare against
        /// one array such as { "SRI1", 1m, "SRI2", 3m }.
        /// </summary>
        static object[] Flat(DataTable t) => t.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray).ToArray();

        /// <summary>
        /// Reads the stock on hand from the first matching row; an item with no row makes Rows[0]
        /// throw.
        /// </summary>
        static decimal Qoh(string item) => (decimal)Rows("select QOH from APOS_PurchaseMaster where Item_Code=@I", "@I", item).Rows[0][0];

        static void Till()
        {
            // The till row is the marker for the whole seed: all of it is inserted in the one pass
            // below, so a till that exists means the rest does too.
            if (Rows("select POS_Code from APOS_SaleInfo where POS_Code=@P", "@P", Pos).Rows.Count > 0)
            {
                return;
            }
            Db.Insert(Con, "APOS_SaleInfo", "POS_Code", Pos, "Firm", Company.Firm, "SBS", "N", "Default_SettlementMode", "Cash", "Company_Name", Company.Firm);
            Db.Insert(Con, "APOS_LocationAssign", "POS_Code", Pos, "Location", Loc, "Firm", Company.Firm);
            Db.Insert(Con, "APOS_Customer", "Cust_Code", "SRC1", "Cust_Name", "Ravi", "Cust_MobileNo", "9000000001", "Cust_Credit", 0m);
            // Two 5 % inclusive structures: SRGST5 taxes the value and SRGST5D the discounted
            // value; Bill picks the second when it is given a discount.
            foreach (string tax in new[] { "On Value", "On Discounted Value" })
            {
                Db.Insert(Con, "APOS_Tax_Structure", "Tax_Structure_Code", tax == "On Value" ? "SRGST5" : "SRGST5D", "TaxOn", tax, "Factor", 5m, "STax", "Inclusive",
                    "Cummulative_Type", "Percentage", "Tax_Type", "T-Taxable", "Status", "A-Active", "Tax_Serial_No", "0");
            }
            // The first letter of each kind names the series, so C-Credit gives series CN starting
            // at CN1 and R-Refund gives RN starting at RN1; a refund made while the series still
            // stands there is numbered RN1, as BillRefundGivesBackOneItemOfABill expects.
            foreach (string kind in new[] { "C-Credit", "R-Refund" })
            {
                Db.Insert(Con, "APOS_Series_Master", "OrderBill", kind, "Series_No", kind.Substring(0, 1) + "N", "Current_No", kind.Substring(0, 1) + "N1", "POS_Code", Pos,
                    "SBS", "N", "Type", "0", "Manual", "N", "Session", Company.Session, "Firm", Company.Firm);
            }
            // Each item starts with rate and MRP equal and a stock of 10 in both the purchase
            // master and the temp rate table, the two stocks the whole-bill refund compares.
            foreach (var item in new[] { new object[] { "SRI1", 105m }, new object[] { "SRI2", 21m } })
            {
                Db.Insert(Con, "APOS_Item_Master", "Item_Code", item[0], "Description", "Item " + item[0], "Rate", item[1], "MRP", item[1], "UOM", "PCS", "IMActAltUOM", false,
                    "IMUnitConversion", 1m, "Tax", "SRGST5", "Active", "Y", "Expire", "N", "POS_Code", Pos, "Firm", Company.Firm);
                Db.Insert(Con, "APOS_PurchaseMaster", "Item_Code", item[0], "Item_Description", "Item " + item[0], "QOH", 10m, "FQOH", 10m, "Free_Qty", 0m, "MRP", item[1],
                    "UOM", "PCS", "IType", "I", "CessPer", 0m, "Disc_Type", "P - Percentage", "Expire", "N", "Purchase_Cost", 10m, "ReOrder_Level", 0m, "Location", Loc, "Firm", Company.Firm);
                Db.Insert(Con, "APOS_TempRate", "Item_Code", item[0], "MRP", item[1], "Rate_F", item[1], "QOH", 10m, "Pur_Cost", 10m, "POS_Code", Pos, "Location", Loc, "Firm", Company.Firm);
            }
        }

        /// <summary>A bill of 2 × SRI1 and 3 × SRI2 (273.00) to customer SRC1, dated today; with a discount its lines are taxed on the discounted value.</summary>
        static void Bill(string no, decimal discount = 0)
        {
            Till();
            // The key columns are shared by the header and every line, so they agree on bill
            // number, date, till, location and session.
            object[] keys = { "Bill_No", no, "Date", DateTime.Today, "Sett_Type", "Bill", "POS_Code", Pos, "DPOS", Pos, "Location", Loc, "Session", Company.Session, "Firm", Company.Firm };
            // Amount 273 = 2 × 105 + 3 × 21.
            Db.Insert(Con, "APOS_BillPrint", keys.Concat(new object[] { "Bill_Status", "Paid", "Amount", 273m, "Cust_Code", "SRC1" }).ToArray());
            int sno = 1;
            foreach (var line in new[] { new object[] { "SRI1", 105m, 2m }, new object[] { "SRI2", 21m, 3m } })
            {
                // Prices include tax: SRI1's net 210 gives taxable Math.Round(210 / 1.05, 2) = 200
                // and VAT 10, and SRI2's 63 gives 60 and 3. The discount is stored only as a
                // percentage; the amounts are the same with or without it.
                decimal net = (decimal)line[1] * (decimal)line[2];
                Db.Insert(Con, "APOS_Billing", keys.Concat(new object[] { "S_No", (sno++).ToString(), "Item_Code", line[0], "Item_Description", "Item " + line[0],
                    "Item_Rate", line[1], "Rate", line[1], "MRP", line[1], "Quantity", line[2], "SubTotal", net, "NetAmount", net, "Discount_Percentage", discount, "Discount", 0m,
                    "Tax_Code", discount > 0 ? "SRGST5D" : "SRGST5", "VAT_Percentage", 5m, "Taxable_Amt", Math.Round(net / 1.05m, 2), "VAT", net - Math.Round(net / 1.05m, 2), "NonTax_Amt", 0m,
                    "Type", "Billed", "Bill_Status", "Paid", "SUOM", "PCS", "MUOM", "PCS", "UC", 1m, "UnitType", "MU", "Cust_Code", "SRC1", "ITYPE", "I", "CessPer", 0m, "CessAmt", 0m, "VT", "NT", "VT_Value", 0m, "ST", "NT", "ST_Value", 0m }).ToArray());
            }
        }

        static Form SaleReturn(Login login)
        {
            // Cleared first so later assertions see only the messages raised from this screen on.
            Ui.Messages.Clear();
            Company.Open(login, "Returns", "Sale Return");
            // Single fails unless exactly one Sale Return window is open among the MDI children.
            Form form = login.MdiChildren.Single(f => f is SALERETURN);
            ComboBox pos = Ui.Find<ComboBox>(form, "cmbPOS");
            pos.SelectedIndex = pos.FindStringExact(Pos);
            Ui.Pump(50);
            return form;
        }

        static void Invoice(Form form, string bill)
        {
            Ui.Find<TextBox>(form, "txtOINVOICE").Text = bill;
            // Setting Text does not raise Leave, so the handler that loads the invoice is called
            // directly; the first test shows it fills txtCustomer with the bill's customer.
            Ui.Call(form, "txtOINVOICE_Leave", form, EventArgs.Empty);
        }

        /// <summary>Types the item code, leaves the box (the item is filled in), sets the quantity and presses Add.</summary>
        static void Item(Form form, string code, int qty)
        {
            Ui.Find<TextBox>(form, "txtCode").Text = code;
            // Calling Leave fills in the item before the quantity is set and Add is pressed.
            Ui.Call(form, "txtCode_Leave", form, EventArgs.Empty);
            Ui.Find<NumericUpDown>(form, "numericUpDown1").Value = qty;
            Ui.Find<Button>(form, "btnADD").PerformClick();
            Ui.Pump(50);
        }

        /// <summary>
        /// Writes "100" into the private field tn of the form by reflection. In the first test the
        /// save is refused with "You can't create more than" until this is done.
        /// </summary>
        static void Plan(Form form) => typeof(SALERETURN).GetField("tn", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(form, "100");

        [Fact]
        public void SaleReturnAgainstABillSavesItsCreditNote()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                Bill("SRB1");
                // The stock before the return plus the 1 SRI1 and 2 SRI2 that come back; the saved
                // note must leave exactly these values.
                decimal[] stock = { Qoh("SRI1") + 1, Qoh("SRI2") + 2 };
                Form form = SaleReturn(login);
                Invoice(form, "SRB1");
                Assert.Equal("SRC1", Ui.Find<TextBox>(form, "txtCustomer").Text);
                Item(form, "SRI1", 1);
                Item(form, "SRI2", 2);
                // Adding both lines must raise no message at all; the messages are joined so a
                // failure shows them.
                Assert.Equal("", string.Join("|", Ui.Messages));
                Assert.Equal(2, Ui.Find<DataGridView>(form, "dgvCREDIT").Rows.Count);
                // 1 × 105 + 2 × 21 = 147.00.
                Assert.Equal("147.00", Ui.Find<TextBox>(form, "txtNAmount").Text);
                Ui.Find<Button>(form, "btnSave").PerformClick();
                // This first save is refused; Plan below lets the second one through.
                Ui.Find<Button>(form, "btnSaveBill").PerformClick();
                Said("You can't create more than");
                Ui.Messages.Clear();
                Plan(form);
                Ui.Find<Button>(form, "btnSaveBill").PerformClick();
                Assert.Equal(": SALE RETURN SAVED SUCCESSFULLY", string.Join("|", Ui.Messages));
                DataRow note = Rows("select Bill_No,Amount,Taxable_Amt,VAT,Round_Value,OInvoice,Cust_Code,DPOS,Bill_Status,AdjOut from APOS_CreditPrint where OInvoice='SRB1'").Rows[0];
                string no = note[0].ToString();
                // Inclusive 5 % on 147 gives taxable 140 and VAT 7, the sums of the lines checked
                // below; the note starts Pending, with no rounding and no AdjOut.
                Assert.Equal(new object[] { 147m, 140m, 7m, 0m, "SRB1", "SRC1", Pos, "Pending", 0m }, note.ItemArray.Skip(1));
                Assert.StartsWith("CN", no);
                DataTable lines = Rows("select Item_Code,Quantity,NetAmount,Taxable_Amt,VAT from APOS_Credit where Bill_No=@N order by S_No", "@N", no);
                // Each line keeps its invoice line's split: 105 is 100 + 5 and 42 is 40 + 2.
                Assert.Equal(new object[] { "SRI1", 1m, 105m, 100m, 5m, "SRI2", 2m, 42m, 40m, 2m }, Flat(lines));
                Assert.Equal(stock, new[] { Qoh("SRI1"), Qoh("SRI2") });

                // The credit note's print preview, in the CNTYPE format.
                Ui.Find<TextBox>(form, "txtBillNo").Text = no;
                ((ToolStrip)Ui.Find<Control>(form, "toolStrip1")).Items["toolStripPrint"].PerformClick();
                Ui.Pump();
                // The report behind the viewer on the single SALERETURNFORM window that the print
                // opened.
                var doc = (CrystalDecisions.CrystalReports.Engine.ReportDocument)Ui.Find<CrystalDecisions.Windows.Forms.CrystalReportViewer>(
                    Application.OpenForms.OfType<Report.SALERETURNFORM>().Single(), "crystalReportViewer1").ReportSource;
                string file = Path.GetTempFileName();
                doc.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, file);
                // The exported file is read back as text lines. The first names the report
                // GA4-C1.rpt, and two lines begin with the note number, as many as the note has
                // items.
                string[] lines2 = File.ReadAllLines(file);
                Assert.StartsWith("REPORT\tGA4-C1.rpt", lines2[0]);
                Assert.Equal(2, lines2.Count(l => l.StartsWith(no + "\t")));
            });
        }

        /// <summary>A credit note for 1 × SRI1 and 2 × SRI2 of that bill, saved through the screen; its number.</summary>
        static string Note(Login login, string bill)
        {
            // Each call writes a new bill, so every caller passes its own bill number (SRB2,
            // SRB4).
            Bill(bill);
            Form form = SaleReturn(login);
            Invoice(form, bill);
            Item(form, "SRI1", 1);
            Item(form, "SRI2", 2);
            Ui.Find<Button>(form, "btnSave").PerformClick();
            // Plan comes before the final save, as in the first test, where the save is refused
            // without it.
            Plan(form);
            Ui.Find<Button>(form, "btnSaveBill").PerformClick();
            form.Close();
            // Only the first note for the bill is read, so each bill is meant to carry a single
            // note.
            return Rows("select Bill_No from APOS_CreditPrint where OInvoice=@B", "@B", bill).Rows[0][0].ToString();
        }

        /// <summary>The sale return screen on a saved credit note for that operation (Modify or Cancel).</summary>
        static Form Saved(Login login, string operation, string note)
        {
            Form form = SaleReturn(login);
            // The operation is chosen before the number's Leave handler runs, and that handler
            // loads the saved note into the screen.
            Ui.Find<ComboBox>(form, "cmbOperation").Text = operation;
            Ui.Find<TextBox>(form, "txtBillNo").Text = note;
            Ui.Call(form, "txtBillNo_Leave", form, EventArgs.Empty);
            // Messages from loading the note are dropped so the caller sees only those of its own
            // actions.
            Ui.Messages.Clear();
            return form;
        }

        [Fact]
        public void SaleReturnIsModifiedAndCancelled()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                // The expected stock once the note exists: the 2 SRI2 it returns come back in.
                decimal ri2 = Qoh("SRI2") + 2;
                string no = Note(login, "SRB2");
                Assert.Equal(ri2, Qoh("SRI2"));

                // Modify: the SRI2 line's header, Yes (modify), 3 instead of 2.
                Form form = Saved(login, "Modify", no);
                DataGridView grid = Ui.Find<DataGridView>(form, "dgvCREDIT");
                Assert.Equal(2, grid.Rows.Count);
                // Row 1 is SRI2's line. The row header click asks a question, answered Yes to
                // change the line; ReturnQuantityIsWhatTheInvoiceHasLeft answers No and the line
                // is deleted.
                grid.CurrentCell = grid[1, 1];
                Ui.Answer(DialogResult.Yes);
                Ui.Call(form, "dataGridView2_RowHeaderMouseClick", grid, new DataGridViewCellMouseEventArgs(-1, 1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                // Leave refills the item from txtCode before the new quantity 3 is added.
                Ui.Call(form, "txtCode_Leave", form, EventArgs.Empty);
                Ui.Find<NumericUpDown>(form, "numericUpDown1").Value = 3;
                Ui.Find<Button>(form, "btnADD").PerformClick();
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Ui.Find<Button>(form, "btnSaveBill").PerformClick();
                // The first recorded message is skipped; the only other one must be the modify
                // confirmation.
                Assert.Equal(": SALE RETURN MODIFIED SUCCESSFULLY", string.Join("|", Ui.Messages.Skip(1)));
                Assert.Equal(new object[] { "SRI1", 1m, "SRI2", 3m }, Flat(Rows("select Item_Code,Quantity from APOS_Credit where Bill_No=@N order by S_No", "@N", no)));
                // 1 × 105 + 3 × 21 = 168.
                Assert.Equal(168m, Rows("select Amount from APOS_CreditPrint where Bill_No=@N", "@N", no).Rows[0][0]);
                // One more SRI2 has come back: 3 returned now instead of 2.
                Assert.Equal(ri2 + 1, Qoh("SRI2"));
                form.Close();

                // Cancel: the note and its lines are marked cancelled and the returned stock goes out again.
                form = Saved(login, "Cancel", no);
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Ui.Find<Button>(form, "btnSaveBill").PerformClick();
                Said("SALE RETURN CANCELLED SUCCESSFFULLY");
                // The header and both lines, three rows, must all read Cancelled.
                Assert.Equal(new object[] { "Cancelled", "Cancelled", "Cancelled" }, Flat(Rows("select Bill_Status from APOS_CreditPrint where Bill_No=@N union all select Bill_Status from APOS_Credit where Bill_No=@N", "@N", no)));
                // Cancelling takes all 3 returned SRI2 out again: ri2 + 1 − 3 = ri2 − 2, the stock
                // before the note was saved.
                Assert.Equal(ri2 - 2, Qoh("SRI2"));
                // The log is read on the login connection, newest entry first.
                Assert.Equal("CANCEL", Db.Query(Db.Login(), "select Operation from APOS_OperationalLog where Reference_No=@N order by Log_Date desc", "@N", no).Rows[0][0]);
            });
        }

        [Fact]
        public void ReturnFormAddsLinesAndTotalsThem()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                // Seeds the items and tax structures that the lines filled in below name.
                Till();
                Ui.Messages.Clear();
                Company.Open(login, "Returns", "Return");
                // This screen is an owned form of the login window, not an MDI child like Sale
                // Return.
                Form form = login.OwnedForms.Single(f => f is ReturnForm);
                Button add = Ui.Find<Button>(form, "btnAdd");
                // Add with nothing filled in sets a tooltip titled Empty and adds no line.
                add.PerformClick();
                Assert.Equal("Empty", Ui.Field<ToolTip>(form, "tooltip").ToolTipTitle);
                Company.Fill(form, "txtCode", "SRI1", "txtIDesc", "Item SRI1", "txtRate", "105", "txtMRP", "105", "cmbTax", "SRGST5");
                // A quantity of 0 is refused with a message and adds nothing; the grid ends with
                // only the two good lines.
                Ui.Find<NumericUpDown>(form, "numericUpDown1").Value = 0;
                add.PerformClick();
                Assert.Equal(": Quantity Should be greater than 0", string.Join("|", Ui.Messages));
                Ui.Find<NumericUpDown>(form, "numericUpDown1").Value = 2;
                add.PerformClick();
                Company.Fill(form, "txtCode", "SRI2", "txtIDesc", "Item SRI2", "txtRate", "21", "txtMRP", "21", "cmbTax", "SRGST5");
                Ui.Find<NumericUpDown>(form, "numericUpDown1").Value = 3;
                add.PerformClick();
                Assert.Equal(2, Ui.Find<DataGridView>(form, "dgvRETURN").Rows.Count);
                // Quantity 2 + 3 = 5; taxable 200 + 60 = 260; tax 10 + 3 = 13; total 273; txtSNo
                // holds 3, the serial for the next line.
                Assert.Equal(new[] { "5.00", "260.00", "13.00", "273.00", "3" },
                    new[] { "txtTQty", "txtTAXAMT", "txtTTax", "txtBTotal", "txtSNo" }.Select(n => Ui.Find<TextBox>(form, n).Text).ToArray());
            });
        }

        [Fact]
        public void BillRefundGivesBackOneItemOfABill()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                Bill("SRB3");
                Bill("SRB9");
                // SRB9's SRI2 line becomes a free line and the header's totals are rewritten.
                Db.Execute(Con, "update APOS_Billing set Type='Free' where Bill_No='SRB9' and Item_Code='SRI2'");
                Db.Execute(Con, "update APOS_BillPrint set SubTotal=260,Discount=0,VAT=13,Taxable_Amt=260,Round_Value=0 where Bill_No='SRB9'");
                decimal ri1 = Qoh("SRI1");
                // An item refund on SRB3; the bill grid shows that bill's two lines.
                Form form = Refund(login, "SRB3", false);
                ComboBox bills = Ui.Find<ComboBox>(form, "cmbBillNo");
                Assert.Equal(2, Ui.Find<DataGridView>(form, "dgvBILL").Rows.Count);
                // F1 opens the ListofUser item list as an owned form; selecting SRI1 there fills
                // code, description and rate on the refund screen.
                Ui.Call(form, "Bill_Refund_KeyDown", form, new KeyEventArgs(Keys.F1));
                ListofUser list = form.OwnedForms.OfType<ListofUser>().Single();
                Ui.Find<TextBox>(list, "txtSearch").Text = "SRI1";
                Ui.Find<Button>(list, "btnSelect").PerformClick();
                Assert.Equal(new[] { "SRI1", "Item SRI1", "105.00" }, new[] { "txtCode", "txtDescription", "txtRate" }.Select(n => Ui.Find<TextBox>(form, n).Text).ToArray());
                Ui.Find<NumericUpDown>(form, "numericUpDown3").Value = 1;
                Ui.Find<Button>(form, "btnAdd").PerformClick();
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Ui.Find<Button>(form, "btnDBill").PerformClick();
                // Cancel is queued for the print question that the final save asks, so nothing
                // prints; that question must be the only message.
                Ui.Answer(DialogResult.Cancel);
                Ui.Find<Button>(form, "btnSaveBill").PerformClick();
                Assert.Equal("PRINT INFORMATION: DO YOU WANT TO PRINT REFUND BILL ?", string.Join("|", Ui.Messages));
                // The bill itself is reduced: SRI1 goes from 2 to 1 and SRI2 stays at 3.
                Assert.Equal(new object[] { "SRI1", 1m, "SRI2", 3m }, Flat(Rows("select Item_Code,Quantity from APOS_Billing where Bill_No='SRB3' and Sett_Type='Bill' order by S_No")));
                DataRow refund = Rows("select Bill_No,Amount,Bill_Status,RBillNo from APOS_BillPrint where RBillNo='SRB3' and Sett_Type='Refund'").Rows[0];
                // The refund is a separate bill numbered from the R-Refund series. It holds the
                // negative of 1 × 105 and points back to SRB3 through RBillNo.
                Assert.Equal(new object[] { "RN1", -105m, "Paid", "SRB3" }, refund.ItemArray);
                Assert.Equal(new object[] { "SRI1", 1m }, Flat(Rows("select Item_Code,Quantity from APOS_Billing where Bill_No='RN1' and Sett_Type='Refund'")));
                Assert.Equal(ri1 + 1, Qoh("SRI1"));
                // The day book's credit note carries what was refunded, not what is left of the bill.
                Assert.Equal(-105m, Rows("select CNAmt from APOS_DayBook_Management where CNNo='SRB3' and DayBook_Head='Refund'").Rows[0][0]);

                // The whole of SRB9 back: its free line of SRI2 leaves the stock of SRI2 as it was.
                ri1 = Qoh("SRI1");
                // SRI2's stock in the purchase master and in the temp rate table, both of which
                // must stay the same.
                object[] ri2 = Flat(Rows("select P.QOH,T.QOH from APOS_PurchaseMaster P join APOS_TempRate T on T.Item_Code=P.Item_Code where P.Item_Code='SRI2'"));
                Ui.Find<RadioButton>(form, "rbtnBillRefund").Checked = true;
                bills.SelectedIndex = bills.FindStringExact("SRB9");
                Ui.Pump(50);
                Ui.Find<Button>(form, "btnRefund").PerformClick();
                Ui.Answer(DialogResult.Cancel);
                Ui.Find<Button>(form, "btnSaveBill").PerformClick();
                // SRB9's two SRI1 come back; its three free SRI2 change neither stock.
                Assert.Equal(ri1 + 2, Qoh("SRI1"));
                Assert.Equal(ri2, Flat(Rows("select P.QOH,T.QOH from APOS_PurchaseMaster P join APOS_TempRate T on T.Item_Code=P.Item_Code where P.Item_Code='SRI2'")));
            });
        }

        /// <summary>Closes the modal windows of Windows Forms itself (print preview, print dialog) once shown; true when one was.</summary>
        static Func<bool> CloseWhenShown()
        {
            bool shown = false;
            // A Windows Forms timer ticks on the UI thread, and it keeps ticking while a modal
            // dialog runs its own message loop, so it can close the dialog that the click below is
            // blocked in.
            Timer timer = new Timer { Interval = 1500 };
            timer.Tick += (s, e) =>
            {
                // Only modal forms whose type comes from System.Windows.Forms itself are closed,
                // leaving message boxes alone. ToList copies the list first, because closing a
                // form removes it from Application.OpenForms during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.GetType().Namespace == "System.Windows.Forms" && !f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    shown = true;
                    f.Close();
                }
            };
            timer.Start();
            // The returned function stops the timer first and then reports whether any dialog was
            // closed.
            return () => { timer.Stop(); return shown; };
        }

        [Fact]
        public void MonthlyCreditNoteListsTheYearPrintsAndExports()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                // The SRM till and its three credit notes are seeded only once.
                if (Rows("select POS_Code from APOS_SaleInfo where POS_Code='SRM'").Rows.Count == 0)
                {
                    Db.Insert(Con, "APOS_SaleInfo", "POS_Code", "SRM", "Firm", Company.Firm);
                    // Two pending notes (105 and 42) and one cancelled note (99), all dated today;
                    // Taxable_Amt is amount / 1.05, which is 100 and 40 for the pending ones.
                    foreach (var n in new[] { new object[] { "SRM1", 105m, "Pending" }, new object[] { "SRM2", 42m, "Pending" }, new object[] { "SRM3", 99m, "Cancelled" } })
                    {
                        Db.Insert(Con, "APOS_CreditPrint", "Bill_No", n[0], "Amount", n[1], "Taxable_Amt", (decimal)n[1] / 1.05m, "Bill_Status", n[2], "Date", DateTime.Today,
                            "POS_Code", "SRM", "DPOS", "SRM", "Session", Company.Session, "Firm", Company.Firm);
                    }
                }
                Ui.Messages.Clear();
                Company.Open(login, "Returns", "Monthly Credit Note");
                Form form = login.OwnedForms.OfType<MonthlyCreditNote>().Single();
                ComboBox pos = Ui.Find<ComboBox>(form, "cmbPOS");
                pos.SelectedIndex = pos.FindStringExact("SRM");
                Ui.Find<Button>(form, "btnGET").PerformClick();
                DataGridView grid = Ui.Find<DataGridView>(form, "dgvMONTHLYCN");
                // Fourteen rows, with row 13 holding the total.
                Assert.Equal(14, grid.Rows.Count);
                // Rows run from April to March: April gives (4 + 8) % 12 = 0 and March gives (3 +
                // 8) % 12 = 11.
                int month = (DateTime.Today.Month + 8) % 12;
                // The cancelled note is left out: 2 notes, taxable 100 + 40 = 140, and amount 105
                // + 42 = 147 in column 9.
                Assert.Equal(new[] { DateTime.Today.ToString("MMMM"), "2", "140.00", "147.00" }, new[] { 0, 1, 2, 9 }.Select(c => grid.Rows[month].Cells[c].Value.ToString()));
                Assert.Equal(new[] { "Total", "2", "147.00" }, new[] { 0, 1, 9 }.Select(c => grid.Rows[13].Cells[c].Value.ToString()));

                // The preview window opens (without a printer Mono leaves it blank); the page the
                // preview and the print draw is drawn here onto a bitmap.
                Func<bool> preview = CloseWhenShown();
                Ui.Find<Button>(form, "btnPRINTPREVIEW").PerformClick();
                Assert.True(preview());
                using (System.Drawing.Bitmap page = new System.Drawing.Bitmap(850, 1100))
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(page))
                {
                    // A Letter-sized page of 850 × 1100 with a 50 margin on every side: bounds 50,
                    // 50, 750, 1000.
                    var e = new System.Drawing.Printing.PrintPageEventArgs(g, new System.Drawing.Rectangle(50, 50, 750, 1000), new System.Drawing.Rectangle(0, 0, 850, 1100), null);
                    // The PrintPage handler is called directly. The whole report must fit on one
                    // page, and the handler must leave its counter numberOfItemsPrintedSoFar at 0.
                    Ui.Call(form, "printMCN_PrintPage", form, e);
                    Assert.False(e.HasMorePages);
                    Assert.Equal(0, Ui.Field<int>(form, "numberOfItemsPrintedSoFar"));
                }
                // The print dialog, or (on a machine without printers, as here) Mono's refusal.
                Func<bool> print = CloseWhenShown();
                Ui.Find<Button>(form, "btnPRINT").PerformClick();
                // Passes if a dialog was closed or if Mono's refusal is the only message; the
                // messages become the failure text.
                Assert.True(print() || Ui.Messages.SequenceEqual(new[] { "Error: No printers are installed." }), string.Join("|", Ui.Messages));

                DateTime start = DateTime.Now;
                Ui.Find<Button>(form, "btnEXPORTTOEXCEL").PerformClick();
                // The export's workbook is the single Book_*.xlsx in the temp folder written from
                // one second before the click onward; Single fails on none or on several.
                string book = Directory.GetFiles(Path.GetTempPath(), "Book_*.xlsx").Single(f => File.GetLastWriteTime(f) >= start.AddSeconds(-1));
                using (XLWorkbook wb = new XLWorkbook(book))
                {
                    Assert.Equal("CREDIT NOTE", wb.Worksheet(1).Cell("A3").GetString());
                    Assert.Equal("Total", wb.Worksheet(1).Cell("A22").GetString());
                    // J is the tenth column, matching grid column 9, so J22 holds the total amount
                    // 147.
                    Assert.Equal(147d, wb.Worksheet(1).Cell("J22").GetDouble());
                }
            });
        }

        [Fact]
        public void ReturnQuantityIsWhatTheInvoiceHasLeft()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                // After this note, SRB4 has 1 of 2 SRI1 and 1 of 3 SRI2 left to return.
                Note(login, "SRB4");
                Form form = SaleReturn(login);
                Invoice(form, "SRB4");
                // Two SRI1 exceed the one left and are refused.
                Item(form, "SRI1", 2);
                Said("CREDIT NOTE ITEM QUANTITY SHOULDN'T NOT BE GREATER THAN BILLED QUANTITY");
                Ui.Messages.Clear();
                Item(form, "SRI1", 1);
                Assert.Empty(Ui.Messages);
                // A second single SRI1 is refused too: the line already in the grid counts against
                // what is left.
                Item(form, "SRI1", 1);
                Said("CREDIT NOTE ITEM QUANTITY SHOULDN'T NOT BE GREATER THAN BILLED QUANTITY");
                Ui.Messages.Clear();
                Item(form, "SRI2", 1);
                DataGridView grid = Ui.Find<DataGridView>(form, "dgvCREDIT");
                // Grid columns 1 and 4 hold the item code and the quantity.
                Assert.Equal(new[] { "SRI1", "1", "SRI2", "1" }, grid.Rows.Cast<DataGridViewRow>().SelectMany(r => new[] { r.Cells[1].Value.ToString(), r.Cells[4].Value.ToString() }));

                // SRI2's line goes, though its item-fixed discount names no free item.
                if (Rows("select Code from APOS_Discount_Master where Discount_Code='SRD1'").Rows.Count == 0)
                {
                    Db.Insert(Con, "APOS_Discount_Master", "Discount_Code", "SRD1", "Applicable_On", "ItemFixed", "Code", "SRI2", "Billed", 0, "POS_Code", Pos, "Firm", Company.Firm);
                }
                grid.CurrentCell = grid[1, 1];
                // No is queued for the row header's question, which deletes the selected line.
                Ui.Answer(DialogResult.No);
                Ui.Call(form, "dataGridView2_RowHeaderMouseClick", grid, new DataGridViewCellMouseEventArgs(-1, 1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                Assert.Equal(new[] { "SRI1" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()));
            });
        }

        [Fact]
        public void CreditNoteAmountsFollowTheInvoiceLine()
        {
            Ui.Run(() =>
            {
                // 20 % off SRI1's 105 leaves 84.00, of which 5 % tax on the discounted value is 4.00.
                Login login = Company.SignIn();
                // The 20 % is stored as Discount_Percentage on SRB5's lines, which are given tax
                // code SRGST5D.
                Bill("SRB5", 20m);
                // The till's settlement mode (Cash) carries a 2 % commission.
                Db.Insert(Con, "APOS_Settlement_Master", "Settlement_Code", "Cash", "Settlement_Mode", "C - CASH PAYMENT", "Commision", 2m);
                try
                {
                    Form form = SaleReturn(login);
                    Invoice(form, "SRB5");
                    Item(form, "SRI1", 1);
                    DataGridViewRow line = Ui.Find<DataGridView>(form, "dgvCREDIT").Rows[0];
                    // SRI1's line: column 12 is the 20 % discount, column 14 is 105 × 20 % = 21,
                    // column 16 is taxable 84 / 1.05 = 80, column 15 is tax 4, and column 9 is net
                    // 84.
                    Assert.Equal(new[] { "20.00", "21.00", "80.00", "4.00", "84.00" }, new[] { 12, 14, 16, 15, 9 }.Select(c => Convert.ToDecimal(line.Cells[c].Value).ToString("0.00")));
                    // The screen's totals equal the one line.
                    Assert.Equal(new[] { "84.00", "80.00", "4.00" }, new[] { "txtNAmount", "txtTaxAmt", "txtVAT" }.Select(n => Ui.Find<TextBox>(form, n).Text));

                    // An overall 10 % off: 84.00 - 8.40 = 75.60, and the commission on that, 1.51.
                    Ui.Find<Button>(form, "btnSave").PerformClick();
                    Ui.Find<Button>(form, "btnODisc").PerformClick();
                    Assert.True(Ui.Find<GroupBox>(form, "groupBox1").Visible);
                    Ui.Find<TextBox>(form, "txtAllDiscount").Text = "10";
                    Ui.Call(form, "txtAllDiscount_Leave", form, EventArgs.Empty);
                    // txtNAmount shows 75.60 + 1.51 = 77.11.
                    Assert.Equal(new[] { "8.40", "77.11" }, new[] { "txtAmountDisc", "txtNAmount" }.Select(n => Ui.Find<TextBox>(form, n).Text));
                }
                finally
                {
                    // Removed even when an assertion fails, so no other test sees a Cash
                    // commission.
                    Db.Execute(Con, "delete from APOS_Settlement_Master where Settlement_Code='Cash'");
                }
            });
        }

        /// <summary>Opens Bill Refund on the till with the bill picked.</summary>
        static Form Refund(Login login, string bill, bool whole)
        {
            Ui.Messages.Clear();
            Company.Open(login, "Returns", "Bill Refund");
            Form form = login.MdiChildren.Single(f => f is BillRefund);
            ComboBox pos = Ui.Find<ComboBox>(form, "cmbPOS"), bills = Ui.Find<ComboBox>(form, "cmbBillNo");
            pos.SelectedIndex = pos.FindStringExact(Pos);
            Ui.Pump(50);
            // whole picks the bill refund, otherwise the item refund.
            Ui.Find<RadioButton>(form, whole ? "rbtnBillRefund" : "rbtnItemRefund").Checked = true;
            bills.SelectedIndex = bills.FindStringExact(bill);
            // Mono raises no TextChanged when the first bill of a list that a change of till bound again is picked; Windows runs this handler on every pick.
            Ui.Call(form, "cmbBillNo_TextChanged", bills, EventArgs.Empty);
            Ui.Pump(50);
            // Refund loads the picked bill into the screen for the chosen kind.
            Ui.Find<Button>(form, "btnRefund").PerformClick();
            return form;
        }

        [Fact]
        public void BillRefundRoundsWhatIsLeftOfTheBillAsTheRoundOffModeSays()
        {
            Ui.Run(() =>
            {
                // SRI2's line nets 63.45, so one SRI1 back leaves 105 + 63.45 = 168.45, which "Low" below 50 paise rounds down.
                Login login = Company.SignIn();
                Bill("SRB6");
                // Only the line changes; the header keeps its own totals.
                Db.Execute(Con, "update APOS_Billing set SubTotal=63.45,NetAmount=63.45 where Bill_No='SRB6' and Item_Code='SRI2'");
                // While the test runs, the table holds one round-off rule; it is emptied again in
                // finally.
                Db.Execute(Con, "delete from APOS_RoundOff");
                Db.Insert(Con, "APOS_RoundOff", "RoundOffValue", 50m, "Value_Type", "Low");
                // The refund takes a number of its own, and the series goes back after it for the other tests.
                object series = Rows("select Current_No from APOS_Series_Master where OrderBill='R-Refund' and POS_Code=@P", "@P", Pos).Rows[0][0];
                // Moving the series to RN61 keeps this refund away from RN1.
                Db.Execute(Con, "update APOS_Series_Master set Current_No='RN61' where OrderBill='R-Refund' and POS_Code=@P", "@P", Pos);
                try
                {
                    Form form = Refund(login, "SRB6", false);
                    Ui.Call(form, "Bill_Refund_KeyDown", form, new KeyEventArgs(Keys.F1));
                    ListofUser list = form.OwnedForms.OfType<ListofUser>().Single();
                    Ui.Find<TextBox>(list, "txtSearch").Text = "SRI1";
                    Ui.Find<Button>(list, "btnSelect").PerformClick();
                    Ui.Find<NumericUpDown>(form, "numericUpDown3").Value = 1;
                    Ui.Find<Button>(form, "btnAdd").PerformClick();
                    Ui.Find<Button>(form, "btnSave").PerformClick();
                    Ui.Find<Button>(form, "btnDBill").PerformClick();
                    Ui.Answer(DialogResult.Cancel);
                    Ui.Find<Button>(form, "btnSaveBill").PerformClick();
                    // 168.45 rounds down to 168, and Round_Value is the rounded amount minus the
                    // unrounded one, −0.45.
                    Assert.Equal(new object[] { 168m, -0.45m }, Rows("select Amount,Round_Value from APOS_BillPrint where Bill_No='SRB6' and Sett_Type='Bill'").Rows[0].ItemArray);
                }
                finally
                {
                    Db.Execute(Con, "delete from APOS_RoundOff");
                    Db.Execute(Con, "update APOS_Series_Master set Current_No=@N where OrderBill='R-Refund' and POS_Code=@P", "@N", series, "@P", Pos);
                }
            });
        }

        [Fact]
        public void AWholeBillRefundThatFailsLeavesTheStockTheLinesAndTheSeriesAsTheyWere()
        {
            Ui.Run(() =>
            {
                // SRB7's header has no SubTotal, Discount, VAT or Taxable_Amt, so the refund bill's header
                // fails to save after the stock and the refund lines are written.
                Login login = Company.SignIn();
                Bill("SRB7");
                // The four values a failed save must leave alone: both stocks, the count of refund
                // lines, and the refund series' current number.
                Func<object[]> state = () => new object[] { Qoh("SRI1"), Qoh("SRI2"), Rows("select count(*) from APOS_Billing where Sett_Type='Refund'").Rows[0][0],
                    Rows("select Current_No from APOS_Series_Master where OrderBill='R-Refund' and POS_Code=@P", "@P", Pos).Rows[0][0] };
                object[] before = state();
                Form form = Refund(login, "SRB7", true);
                Ui.Find<Button>(form, "btnSaveBill").PerformClick();
                // The save must stop with either of these two errors.
                Assert.Contains(Ui.Messages, m => m.StartsWith("Error 2196") || m.StartsWith("Error 2200"));
                // Stock, refund lines and series must equal their values from before the attempt.
                Assert.Equal(before, state());
            });
        }

        [Fact]
        public void AReturnedSchemeLineShortOfASetKeepsNoFreeLine()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                Bill("SRBF");
                SaleBillingTests.Scheme(Con, "SRFSCH", Pos, "SRI1", "SRI2");   // two of SRI1 bring one SRI2 free
                Db.Execute(Con, "update APOS_Discount_Master set Applicable_On='ItemFixed' where Discount_Code='SRFSCH'");
                // SRI2's item-master QOH and Free_Qty are saved, then set to 10 while the scheme
                // is tested, and put back in finally.
                object[] free = Flat(Rows("select QOH,Free_Qty from APOS_Item_Master where Item_Code='SRI2' and POS_Code=@P", "@P", Pos));
                Db.Execute(Con, "update APOS_Item_Master set QOH=10,Free_Qty=10 where Item_Code='SRI2' and POS_Code=@P", "@P", Pos);
                try
                {
                    Form form = SaleReturn(login);
                    Invoice(form, "SRBF");
                    DataGridView grid = Ui.Find<DataGridView>(form, "dgvCREDIT");
                    // Each grid line rendered as "code quantity type" from columns 1, 4 and 22.
                    Func<string[]> lines = () => grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join(" ", new[] { 1, 4, 22 }.Select(c => r.Cells[c].FormattedValue))).ToArray();
                    Action<DialogResult> header = answer =>
                    {
                        // Row 0 is the SRI1 line in both uses.
                        grid.CurrentCell = grid[1, 0];
                        Ui.Answer(answer);
                        Ui.Call(form, "dataGridView2_RowHeaderMouseClick", grid, new DataGridViewCellMouseEventArgs(-1, 0, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                    };
                    Item(form, "SRI1", 1);
                    header(DialogResult.No);   // the line is deleted, which reads its item's scheme
                    // Two SRI1 make a whole set, so the scheme adds a free line of one SRI2.
                    Item(form, "SRI1", 2);
                    Assert.Equal(new[] { "SRI1 2 Billed", "SRI2 1 Free" }, lines());
                    header(DialogResult.Yes);  // the line is changed to 1.6, no whole set of 2: its free line goes
                    Ui.Call(form, "txtCode_Leave", form, EventArgs.Empty);
                    // The edited quantity 1.6 is less than a set of 2.
                    Ui.Find<NumericUpDown>(form, "numericUpDown1").Value = 1.6m;
                    Ui.Find<Button>(form, "btnADD").PerformClick();
                    Assert.Equal(new[] { "SRI1 1.6 Billed" }, lines());
                }
                finally
                {
                    // The scheme is dropped and SRI2's saved quantities are restored whether or
                    // not the test passed.
                    SaleBillingTests.DropScheme(Con, "SRFSCH");
                    Db.Execute(Con, "update APOS_Item_Master set QOH=@Q,Free_Qty=@F where Item_Code='SRI2' and POS_Code=@P", "@Q", free[0], "@F", free[1], "@P", Pos);
                }
            });
        }
    }
}
