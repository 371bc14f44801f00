/*
 * Runs the Bill Operation window of the POS program through its four tabs (settle, unsettle,
 * cancel and undo cancellation), then the item history, cancelled bill reprint and voucher print
 * windows, and checks the rows each one leaves in the database. Each test works inside Ui.Run and
 * signs in with Company.SignIn. It seeds rows with Bill, which first calls Till to set up the
 * till, location, customer and stock. It then opens a window through Operation or Print, presses
 * buttons, and reads tables back with Value, Status and Qoh. User messages collect in Ui.Messages,
 * and the opening helpers clear that list so Said only sees the current window's messages. Reports
 * are checked through the viewer's grid data (Shown) and the text of an export to disk (Exported).
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;
using POS.Report;
using Xunit;

namespace POS.Tests
{
    public class BillOperationTests
    {
        /// <summary>
        /// Till code and location stamped on every seeded row; Till also uses Pos to tell whether
        /// seeding has already happened.
        /// </summary>
        const string Pos = "OP1", Loc = "OPLOC";

        /// <summary>
        /// Each use calls Db.Session again for the test company's firm and session.
        /// </summary>
        static SqlConnection Con => Db.Session(Company.Firm, Company.Session);

        /// <summary>
        /// Passes when any message collected since the last clear contains the text as a substring,
        /// so an earlier message can satisfy it.
        /// </summary>
        static void Said(string text) => Assert.Contains(Ui.Messages, m => m.Contains(text));

        /// <summary>
        /// nameValues alternate parameter name and value, as in Status. Only the first column of
        /// the first row is returned, and an empty result throws instead of yielding null.
        /// </summary>
        static object Value(string sql, params object[] nameValues) => Db.Query(Con, sql, nameValues).Rows[0][0];

        static string Status(string bill) => Value("select Bill_Status from APOS_BillPrint where Bill_No=@B", "@B", bill).ToString();

        static decimal Qoh(string item) => Convert.ToDecimal(Value("select QOH from APOS_PurchaseMaster where Item_Code=@I", "@I", item));

        /// <summary>The till OP1 at location OPLOC, its customer OC1 and two items in stock, once per run.</summary>
        static void Till()
        {
            // Seeded rows stay in the database between tests, so this check makes Till run its
            // inserts once and return early on every later call.
            if (Db.Query(Con, "select POS_Code from APOS_SaleInfo where POS_Code=@P", "@P", Pos).Rows.Count > 0)
            {
                return;
            }
            // Default settlement mode Cash on the till, and the location is marked default and
            // assigned to the till.
            Db.Insert(Con, "APOS_SaleInfo", "POS_Code", Pos, "Firm", Company.Firm, "Default_SettlementMode", "Cash", "Company_Name", Company.Firm);
            Db.Insert(Con, "APOS_DefaultLocation", "Location", Loc, "Default_Set", "True", "Firm", Company.Firm);
            Db.Insert(Con, "APOS_LocationAssign", "POS_Code", Pos, "Location", Loc, "Firm", Company.Firm);
            // Customer OC1 carries card identifier OLC1 and a Value of 50, which the unsettle test
            // expects to grow by a bill's loyalty amount.
            Db.Insert(Con, "APOS_Customer", "Cust_Code", "OC1", "Cust_Name", "Asha", "Cust_Identifier", "OLC1", "Value", 50m, "Cust_Status", "Active");
            foreach (string item in new[] { "OI1", "OI2" })
            {
                // Each item starts with 10 on hand. Stock tests compare against a reading taken
                // just before, because earlier tests may already have moved QOH.
                Db.Insert(Con, "APOS_PurchaseMaster", "Item_Code", item, "Item_Description", "Item " + item, "QOH", 10m, "FQOH", 10m, "UOM", "PCS", "Location", Loc, "Firm", Company.Firm);
                Db.Insert(Con, "APOS_Item_Master", "Item_Code", item, "POS_Code", Pos, "Rate", 50m, "Firm", Company.Firm);
            }
        }

        /// <summary>A bill of items OI1 (2 for 100) and OI2 (1 for 30) as the billing screen saves it, with its customer and day book rows.</summary>
        static void Bill(string no, string status, string mode = "", string card = "")
        {
            Till();
            // Name/value pairs shared by every row of the bill. Later rows slice this array by
            // position: Take(2) is Bill_No and its value, and Skip(10) starts at POS_Code.
            // Reordering it changes what the customer and day book rows receive.
            object[] keys = { "Bill_No", no, "Prefix", "B", "Date", DateTime.Today, "Sett_Type", "Bill", "Bill_Status", status, "POS_Code", Pos, "DPOS", Pos, "Location", Loc, "Session", Company.Session, "Firm", Company.Firm };
            // Only a Paid bill records cash, equal to the bill total 130 (100 + 30).
            decimal paid = status == "Paid" ? 130m : 0m;
            // A card number adds a loyalty value of 20, which unsettling must give back to the
            // customer.
            Db.Insert(Con, "APOS_BillPrint", keys.Concat(new object[] { "Amount", 130m, "Sett_Mode", mode, "Cash", paid, "Voucher_No", "V" + no, "Card_No", card, "Loyality_Card", card == "" ? 0m : 20m }).ToArray());
            // Lines are item, quantity, net amount: OI1 2 for 100 and OI2 1 for 30. Together they
            // make the 130 total, and cancel/undo move stock by 2 and 1.
            foreach (var line in new[] { new object[] { "OI1", 2m, 100m }, new object[] { "OI2", 1m, 30m } })
            {
                Db.Insert(Con, "APOS_Billing", keys.Concat(new object[] { "Item_Code", line[0], "Item_Description", "Item " + line[0], "Quantity", line[1], "NetAmount", line[2], "Type", "Billed", "Cust_Code", "OC1" }).ToArray());
            }
            // Customer row keyed by Bill_No plus POS_Code, DPOS, Location, Session and Firm. Its
            // Comments starts empty so tests can see the remark written by an operation.
            Db.Insert(Con, "APOS_CustBill", keys.Take(2).Concat(keys.Skip(10)).Concat(new object[] { "Cust_Code", "OC1", "Cust_Name", "Asha", "Comments", "" }).ToArray());
            // The day book row has no Bill_No and is found by Narration, which holds the bill
            // number.
            Db.Insert(Con, "APOS_DayBook_Management", keys.Skip(10).Concat(new object[] { "Narration", no, "Status", status, "Amount", 130m, "Cash", paid }).ToArray());
            // Only credit bills get a receivable row; the cancel test uses one to check it turns
            // Cancelled.
            if (mode == "Credit")
            {
                Db.Insert(Con, "APOS_AR_CustSettlement", "AR_ReceiptNo", no, "Status", status, "Credit_Amt", 130m, "POS_Code", Pos, "Session", Company.Session, "Firm", Company.Firm);
            }
        }

        /// <summary>Billing > Bill Operation on the tab of that index (F1 to F4), with the bill picked from its list.</summary>
        static Form Operation(Login login, int tab, string bill)
        {
            // Clears old messages so Said only matches what this window reports.
            Ui.Messages.Clear();
            Company.Open(login, "Billing", "Bill Operation");
            // Single throws unless exactly one Bill Operation child window is open.
            Form form = login.MdiChildren.Single(f => f is BillOperation);
            // Calls the key handler directly. Keys F1 to F4 are consecutive enum values, so tab 2
            // gives F3, the cancel tab.
            Ui.Call(form, "Bill_Operation_KeyDown", form, new KeyEventArgs(Keys.F1 + tab));
            // Lets the tab switch and its lists load before picking.
            Ui.Pump(50);
            // Arrays are in tab order; tab 3 picks the till in cmbUBPOS.
            Pick(form, new[] { "cmbPOS", "cmbUPOS", "cmbBPOS", "cmbUBPOS" }[tab], Pos);
            // A null bill leaves the bill list unpicked, so a test can first press OK with nothing
            // chosen.
            if (bill != null)
            {
                Pick(form, new[] { "cmbBillNo", "cmbUBillNo", "cmbBBillNo", "cmbUBBillNo" }[tab], bill);
            }
            return form;
        }

        /// <summary>Picks the till or bill from that list.</summary>
        static void Pick(Control form, string list, string text)
        {
            ComboBox box = Ui.Find<ComboBox>(form, list);
            // FindStringExact returns -1 when no item matches exactly; the assert turns that into
            // a readable failure.
            int i = box.FindStringExact(text);
            Assert.True(i >= 0, text + " is not listed");
            // Setting SelectedIndex fires the list's change handling, which loads the till's bills
            // or the bill's details; the pump lets it finish.
            box.SelectedIndex = i;
            Ui.Pump(50);
        }

        /// <summary>
        /// Reads the title of the form's own tooltip field, which the window uses for input
        /// warnings such as "Empty" and "Select".
        /// </summary>
        static string Tip(Form form) => Ui.Field<ToolTip>(form, "tooltip").ToolTipTitle;

        [Fact]
        public void SettlesAPendingBillInCash()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                Bill("B101", "Pending");
                Form form = Operation(login, 0, "B101");
                // Gross pay is the bill total 130 shown to two decimals.
                Assert.Equal("130.00", Ui.Find<TextBox>(form, "txtGrossPay").Text);
                Ui.Find<ComboBox>(form, "cmbSMode").Text = "Cash";
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Said("Bill Settled Successfully");
                DataRow bp = Db.Query(Con, "select Bill_Status,Sett_Mode,Cash,Sett_BillAmt from APOS_BillPrint where Bill_No='B101'").Rows[0];
                // ItemArray follows the select column order: status, mode, cash, settled amount.
                Assert.Equal(new object[] { "Paid", "Cash", 130m, 130m }, bp.ItemArray);
                // Both billed lines of the bill must follow the new status.
                Assert.Equal(2, Db.Query(Con, "select Bill_No from APOS_Billing where Bill_No='B101' and Bill_Status='Paid'").Rows.Count);
                Assert.Equal("Paid", Value("select Status from APOS_DayBook_Management where Narration='B101'"));
            });
        }

        [Fact]
        public void SettlementModesDecideStatusAndCustomerAccount()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                Bill("B111", "Pending");
                Bill("B112", "Pending");
                // The attribute is read when the window opens, so it is inserted before Operation
                // and deleted right after. The window keeps the setting while other tests do not
                // see the row.
                Db.Insert(Con, "APOS_Attributes", "Attributes", "Multiple Settlement Mode", "Machine_Name", Environment.MachineName, "Firm", Company.Firm, "Active", "True");
                Form form = Operation(login, 0, "B111");
                Db.Execute(Con, "delete from APOS_Attributes where Attributes='Multiple Settlement Mode'");
                CheckBox split = Ui.Find<CheckBox>(form, "chkMSMode");
                Assert.True(split.Visible && split.Checked);
                // With splitting off and no mode chosen, save must be refused and the bill left
                // Pending.
                split.Checked = false;
                ComboBox mode = Ui.Find<ComboBox>(form, "cmbSMode");
                mode.Text = "";
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Said("Please select settlement Mode");
                Assert.Equal("Pending", Status("B111"));

                // On credit the bill stays pending and the customer owes its amount.
                mode.Text = "Credit";
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Said("Bill Settled Successfully");
                DataRow bp = Db.Query(Con, "select Bill_Status,Sett_Mode,Cust_Credit from APOS_BillPrint where Bill_No='B111'").Rows[0];
                // A credit settlement keeps the bill Pending and records the 130 as customer
                // credit.
                Assert.Equal(new object[] { "Pending", "Credit", 130m }, bp.ItemArray);
                DataRow ar = Db.Query(Con, "select Status,DR,CR,Cust_Code,Type from APOS_AR_CustSettlement where AR_ReceiptNo='B111'").Rows[0];
                // The receivable row debits OC1 130 with nothing credited.
                Assert.Equal(new object[] { "Pending", 130m, 0m, "OC1", "AR" }, ar.ItemArray);

                // Split between cash and card, as the machine's setting "Multiple Settlement Mode" allows.
                Pick(form, "cmbBillNo", "B112");
                split.Checked = true;
                mode.Text = "";
                // 100 cash plus 30 on txtCredit make the 130 total. The card part lands in
                // Credit_Card and the mode is stored as MS.
                Company.Fill(form, "txtCash", "100", "txtCredit", "30");
                Ui.Find<Button>(form, "btnSave").PerformClick();
                bp = Db.Query(Con, "select Bill_Status,Sett_Mode,Cash,Credit_Card,Sett_BillAmt from APOS_BillPrint where Bill_No='B112'").Rows[0];
                Assert.Equal(new object[] { "Paid", "MS", 100m, 30m, 130m }, bp.ItemArray);

                // Drops the earlier success message so only this save's outcome is checked.
                Ui.Messages.Clear();
                // Text is typed rather than picked, because Pick would fail on a bill that is not
                // listed.
                Ui.Find<ComboBox>(form, "cmbBillNo").Text = "B999";
                mode.Text = "Cash";
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Said("Bill No. does not Exist");
            });
        }

        [Fact]
        public void UndoesASettlementAndGivesBackLoyaltyValue()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                // A paid cash bill with card OLC1, so its loyalty value is 20.
                Bill("B201", "Paid", "Cash", "OLC1");
                // Reads the customer's value first, since earlier runs may have changed it.
                decimal value = Convert.ToDecimal(Value("select Value from APOS_Customer where Cust_Code='OC1'"));
                Form form = Operation(login, 1, "B201");
                Assert.Equal("130.00", Ui.Find<TextBox>(form, "txtNTotal").Text);
                Assert.Equal(2, Ui.Find<DataGridView>(form, "dataGridView2").Rows.Count);
                // An empty comment must stop the unsettle with the "Empty" warning and leave the
                // bill Paid.
                Ui.Find<ComboBox>(form, "cmbComment").Text = "";
                Ui.Find<Button>(form, "btnOk").PerformClick();
                Assert.Equal("Empty", Tip(form));
                Assert.Equal("Paid", Status("B201"));

                Ui.Find<ComboBox>(form, "cmbComment").Text = "paid by card";
                Ui.Find<Button>(form, "btnOk").PerformClick();
                Said("Bill Unsettled Successfully");
                DataRow bp = Db.Query(Con, "select Bill_Status,Cash,Sett_Mode,Card_No from APOS_BillPrint where Bill_No='B201'").Rows[0];
                // Unsettling clears cash, mode and card number along with the status.
                Assert.Equal(new object[] { "Pending", 0m, "", "" }, bp.ItemArray);
                Assert.Equal(2, Db.Query(Con, "select Bill_No from APOS_Billing where Bill_No='B201' and Bill_Status='Pending'").Rows.Count);
                Assert.Equal("Pending", Value("select Status from APOS_DayBook_Management where Narration='B201'"));
                Assert.Equal("paid by card", Value("select Comments from APOS_CustBill where Bill_No='B201'"));
                // The 20 loyalty value goes back onto the customer, for example 50 becomes 70 on a
                // fresh database.
                Assert.Equal(value + 20m, Convert.ToDecimal(Value("select Value from APOS_Customer where Cust_Code='OC1'")));
            });
        }

        [Fact]
        public void CancelsABillAndPutsItsStockBack()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                // Credit mode adds the receivable row that cancellation must mark.
                Bill("B301", "Pending", "Credit");
                decimal i1 = Qoh("OI1"), i2 = Qoh("OI2");
                // No bill is picked, so the first OK must warn with "Select".
                Form form = Operation(login, 2, null);
                Ui.Find<Button>(form, "btrnBOk").PerformClick();
                Assert.Equal("Select", Tip(form));

                Pick(form, "cmbBBillNo", "B301");
                Assert.Equal("130.00", Ui.Find<TextBox>(form, "txtNAmt").Text);
                Assert.Equal(2, Ui.Find<DataGridView>(form, "dataGridView3").Rows.Count);
                Ui.Find<TextBox>(form, "txtComment").Text = "wrong customer";
                Ui.Find<Button>(form, "btrnBOk").PerformClick();
                Said("Bill Cancelled Successfully");
                Assert.Equal("Cancelled", Status("B301"));
                // Cancellation stamps today's date on the bill.
                Assert.Equal(DateTime.Today, Convert.ToDateTime(Value("select BillCancel_Date from APOS_BillPrint where Bill_No='B301'")));
                Assert.Equal(2, Db.Query(Con, "select Bill_No from APOS_Billing where Bill_No='B301' and Bill_Status='Cancelled'").Rows.Count);
                Assert.Equal("Cancelled", Value("select Status from APOS_DayBook_Management where Narration='B301'"));
                Assert.Equal("Cancelled", Value("select Status from APOS_AR_CustSettlement where AR_ReceiptNo='B301'"));
                Assert.Equal("wrong customer", Value("select Comments from APOS_CustBill where Bill_No='B301'"));
                // Stock comes back by the line quantities: 2 of OI1 and 1 of OI2.
                Assert.Equal(new[] { i1 + 2, i2 + 1 }, new[] { Qoh("OI1"), Qoh("OI2") });
            });
        }

        [Fact]
        public void CustomerListHandsTheChosenCustomerToTheCancellation()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                Bill("B311", "Pending");
                Form form = Operation(login, 2, "B311");
                // F5 on the cancel tab opens a customer list owned by the form.
                Ui.Call(form, "Bill_Operation_KeyDown", form, new KeyEventArgs(Keys.F5));
                Ui.Pump();
                ListofUser list = form.OwnedForms.OfType<ListofUser>().Single();
                Assert.Equal("Customer Code for Bill Cancellation", list.Text);
                // Typing the code filters the list; row 0 is then taken to be OC1.
                Ui.Find<TextBox>(list, "txtSearch").Text = "OC1";
                DataGridView grid = Ui.Find<DataGridView>(list, "dgvHELP");
                grid.CurrentCell = grid.Rows[0].Cells[0];
                // Return on the grid hands the chosen code and name to the cancel tab's customer
                // fields.
                Ui.Call(list, "dataGridView1_KeyDown", list, new KeyEventArgs(Keys.Return));
                Ui.Pump();
                Assert.Equal(new[] { "OC1", "Asha" }, new[] { Ui.Find<TextBox>(form, "txtBCId").Text, Ui.Find<TextBox>(form, "txtBCustName").Text });
            });
        }

        [Fact]
        public void UndoesACancellationAndTakesTheStockOutAgain()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                Bill("B401", "Cancelled");
                // Reads stock before undoing, since the undo must take the line quantities out
                // again.
                decimal i1 = Qoh("OI1"), i2 = Qoh("OI2");
                Form form = Operation(login, 3, null);
                Ui.Find<Button>(form, "btnUBOk").PerformClick();
                Assert.Equal("Select", Tip(form));

                Pick(form, "cmbUBBillNo", "B401");
                Assert.Equal("130.00", Ui.Find<TextBox>(form, "txtUBNAmt").Text);
                Ui.Find<ComboBox>(form, "cmbUBComments").Text = "cancelled by mistake";
                Ui.Find<Button>(form, "btnUBOk").PerformClick();
                Said("Bill Undo Successfully");
                Assert.Equal("Pending", Status("B401"));
                Assert.Equal(2, Db.Query(Con, "select Bill_No from APOS_Billing where Bill_No='B401' and Bill_Status='Pending'").Rows.Count);
                Assert.Equal("Pending", Value("select Status from APOS_DayBook_Management where Narration='B401'"));
                Assert.Equal("cancelled by mistake", Value("select Comments from APOS_CustBill where Bill_No='B401'"));
                // Undo removes 2 of OI1 and 1 of OI2, the reverse of cancellation.
                Assert.Equal(new[] { i1 - 2, i2 - 1 }, new[] { Qoh("OI1"), Qoh("OI2") });
            });
        }

        /// <summary>The rows that the report of that window holds, read from its viewer.</summary>
        static DataTable Shown(Form report)
        {
            CrystalReportViewer viewer = Ui.Field<CrystalReportViewer>(report, "crystalReportViewer1");
            // Expects the viewer's first child to be a grid bound to a DataTable; any other layout
            // throws an invalid cast.
            return (DataTable)((DataGridView)viewer.Controls[0]).DataSource;
        }

        /// <summary>The report of that window exported as the stand-in writes it.</summary>
        static string Exported(Form report)
        {
            // GetTempFileName creates an empty file that the export then writes. Its whole text is
            // read back and checked for tab-separated REPORT and PARAMETER lines.
            string file = Path.GetTempFileName();
            ((ReportDocument)Ui.Field<CrystalReportViewer>(report, "crystalReportViewer1").ReportSource).ExportToDisk(ExportFormatType.PortableDocFormat, file);
            return File.ReadAllText(file);
        }

        [Fact]
        public void ItemHistoryTotalsTheItemsOfTheChosenBills()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                // Four bills in number order with different statuses, plus a second till OP2 that
                // has no bills.
                Bill("B501", "Paid", "Cash");
                Bill("B502", "Pending");
                Bill("B503", "Cancelled");
                Bill("B504", "Paid", "Cash");
                Db.Insert(Con, "APOS_SaleInfo", "POS_Code", "OP2", "Firm", Company.Firm);
                Ui.Messages.Clear();
                Company.Open(login, "Billing", "Billing Item History");
                Form history = login.OwnedForms.Single(f => f is BillingItemHistory);
                Pick(history, "cmbPOS", Pos);
                // B504 is listed, so it is only the chosen range that leaves it out.
                Assert.True(Ui.Find<ComboBox>(history, "cmbToBill").FindStringExact("B504") >= 0);
                Company.Fill(history, "cmbFrmBill", "B501", "cmbToBill", "B503");
                Ui.Find<Button>(history, "btnOk").PerformClick();
                Ui.Pump();
                // The report opens as its own top-level window, not as a child of the history
                // form.
                Form report = Application.OpenForms.OfType<ItemUtilizationForm>().Single();
                DataTable items = Shown(report);
                // B501 and B502: the cancelled bill and the bill past the range are left out.
                Assert.Equal(new[] { "OI1", "OI2" }, items.Rows.Cast<DataRow>().Select(r => r["Item_Code"]));
                // Per-item sums over B501 and B502: OI1 2 + 2 = 4 and OI2 1 + 1 = 2. OI1's
                // NetAmount is 100 + 100 = 200.
                Assert.Equal(new[] { 4m, 2m }, items.Rows.Cast<DataRow>().Select(r => (decimal)r["Quantity"]));
                Assert.Equal(200m, items.Rows[0]["NetAmount"]);
                Assert.Contains("PARAMETER\tFIRM\t" + Company.Firm, Exported(report));
                // A successful report shows no messages.
                Assert.Empty(Ui.Messages);

                // A till with no bills leaves nothing to choose.
                Pick(history, "cmbPOS", "OP2");
                // Picking a till with no bills must empty the bill lists.
                Assert.Equal(0, Ui.Find<ComboBox>(history, "cmbFrmBill").Items.Count);
            });
        }

        /// <summary>Opens a print window of the Billing menu through its prompt.</summary>
        static Form Print(Login login, string item, params string[] nameText)
        {
            Ui.Messages.Clear();
            // Snapshot of child windows, so the one the prompt opens can be found by difference.
            Form[] before = login.MdiChildren;
            Company.Open(login, "Billing", item);
            // The Visible filter picks the prompt now on screen among any other prompts the main
            // window owns.
            Form ask = login.OwnedForms.Single(f => f.Name == "ReportPrompt" && f.Visible);
            Company.Fill(ask, nameText);
            Ui.Find<Button>(ask, "btnOK").PerformClick();
            Ui.Pump();
            // Single fails unless the prompt opened exactly one new child window.
            return login.MdiChildren.Except(before).Single();
        }

        [Fact]
        public void ReprintsACancelledBillInTheLayoutOfItsType()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                Bill("B601", "Cancelled");
                // Bill type A4 selects the BillReprint layout; the type GA1 below selects a layout
                // of the same name.
                Form report = Print(login, "Reprint Cancelled Bill", "txtPOS", Pos, "txtBillNo", "B601", "txtBillType", "A4");
                Assert.IsType<RePrintCancelReport>(report);
                // Sorted because the report's row order is not checked.
                Assert.Equal(new[] { "OI1", "OI2" }, Shown(report).Rows.Cast<DataRow>().Select(r => r["Item_Code"]).OrderBy(c => c));
                string text = Exported(report);
                Assert.StartsWith("REPORT\tBillReprint.rpt", text);
                Assert.Contains("PARAMETER\tCMPNAME\t" + Company.Firm, text);
                Assert.Contains("Asha", text);

                report = Print(login, "Reprint Cancelled Bill", "txtPOS", Pos, "txtBillNo", "B601", "txtBillType", "GA1");
                Assert.StartsWith("REPORT\tGA1.rpt", Exported(report));
                // Yesterday's date in dd/MM/yyyy matches no bill, since B601 is dated today, so
                // the report has no rows.
                report = Print(login, "Reprint Cancelled Bill", "txtPOS", Pos, "txtBillNo", "B601", "txtBillDate", DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy"));
                Assert.Equal(0, Shown(report).Rows.Count);
                Assert.Empty(Ui.Messages);
            });
        }

        [Fact]
        public void PrintsAVoucherOnTheChosenPaper()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                Till();
                // A payment voucher of 500 under the head Shop Rent, found by its reference
                // number.
                Db.Insert(Con, "APOS_DayBook_Management", "Reference_No", "VCH7", "Date", DateTime.Today, "DayBook_Type", "Payment", "DayBook_Head", "Shop Rent",
                    "Settlement_Mode", "Cash", "Amount", 0m, "Pay_Amount", 500m, "POS_Code", Pos, "Session", Company.Session, "Firm", Company.Firm);
                Form report = Print(login, "Voucher Print", "txtPOS", Pos, "txtVoucherNo", "VCH7", "txtPaper", "A4");
                Assert.IsType<VoucherPrintForm>(report);
                string text = Exported(report);
                Assert.StartsWith("REPORT\tVoucherA4.rpt", text);
                Assert.Contains("Shop Rent", text);
                Assert.Contains("PARAMETER\tHEADER\tVOUCHER PRINT", text);
                // An empty paper choice falls back to the Thermal3 voucher layout.
                report = Print(login, "Voucher Print", "txtPOS", Pos, "txtVoucherNo", "VCH7", "txtPaper", "");
                Assert.StartsWith("REPORT\tVoucherThermal3.rpt", Exported(report));

                // A voucher that does not exist leaves the window empty.
                report = Print(login, "Voucher Print", "txtPOS", Pos, "txtVoucherNo", "VCH8");
                // An unknown voucher opens the window with no report bound, and no message is
                // shown.
                Assert.Null(Ui.Field<CrystalReportViewer>(report, "crystalReportViewer1").ReportSource);
                Assert.Empty(Ui.Messages);
            });
        }
    }
}
