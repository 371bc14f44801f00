/*
 * xUnit facts drive the Transfer Issue, Transfer Receipt, Internal Transfer, Wastage and Transfer
 * Receipt Detail forms through their controls and handlers, then read the saved rows and QOH back
 * from the database to check them. Each fact runs its body inside Ui.Run. It calls Start first to
 * sign in and seed its own prefixed items, opens the form with Open, enters lines with Line and
 * presses buttons with Press. The issue, receipt and wastage saves call Set before the save button
 * is pressed; the refusal facts never call it. Modify and delete facts first save a document, then
 * reload it with PickRef. Messages the forms show collect in Ui.Messages, which Start clears and
 * Said searches.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace POS.Tests
{
    /// <summary>
    /// Transfers menu: issue, receipt, internal transfer, wastage and the receipt detail report, and the
    /// quantity on hand at both ends after each movement. The firm's two locations, their number series
    /// and the items (10 of A and 8 of B at Main, 4 of A at Branch) are the stock data that other
    /// screens keep; each test gives its own items.
    /// </summary>
    public class TransfersWastageTests
    {
        /// <summary>
        /// Each use builds the connection from the firm and session that Company holds, so every
        /// query in a test runs against the same firm's data.
        /// </summary>
        static SqlConnection Con => Db.Session(Company.Firm, Company.Session);

        /// <summary>
        /// Passes when any collected message contains the text as a substring, not only an exact
        /// match. On failure the assertion lists every collected message joined with " | ", which
        /// shows what the form said instead.
        /// </summary>
        static void Said(string text) => Assert.True(Ui.Messages.Any(m => m.Contains(text)), text + " not in: " + string.Join(" | ", Ui.Messages));

        /// <summary>Signs in and lays the locations, series and two items named after the test (X-A, X-B).</summary>
        static Login Start(string x)
        {
            // Sign-in comes first, since the seeding below uses the firm and session that Company
            // holds.
            Login login = Company.SignIn();
            // Locations and number series are shared by every test, so they are inserted only when
            // Main is missing; a second test against the same database skips this block.
            if (Db.Query(Con, "select Location from APOS_DefaultLocation where Location='Main'").Rows.Count == 0)
            {
                // Main is the default location, so the forms open at Main before Open picks it
                // explicitly.
                Db.Execute(Con, "insert into APOS_DefaultLocation(Default_Set,Firm,Location)values('True',@F,'Main'),('False',@F,'Branch')", "@F", Company.Firm);
                // Four document types at two locations make eight series rows. Each prefix is the
                // type code plus the location's first letter, e.g. "TI" at Main gives "TIM" and
                // "WE" at Branch gives "WEB". Every series starts at '000001'.
                foreach (string[] t in new[] { new[] { "Transfer Issue", "TI" }, new[] { "Transfer Receipt", "TR" }, new[] { "Wastage", "WE" }, new[] { "Transfer Internal", "IT" } })
                {
                    foreach (string loc in new[] { "Main", "Branch" })
                    {
                        Db.Execute(Con, "insert into APOS_Transaction_Type(Transaction_Description,Transaction_Location,Prefix,Reference_No,Ref_Auto,LTrnType,Session,Firm)values(@D,@L,@P,'000001',1,'Ssn',@S,@F)",
                            "@D", t[0], "@L", loc, "@P", t[1] + loc.Substring(0, 1), "@S", Company.Session, "@F", Company.Firm);
                    }
                }
            }
            // Item codes carry the test's own prefix, so tests never share stock rows and the QOH
            // each test checks starts from these seeded figures.
            Item(x + "-A", "Main", 10);
            Item(x + "-B", "Main", 8);
            // Branch gets only the A item. The B item has no stock row there, which is the case
            // the internal transfer test uses to see a row created at the receiving end.
            Item(x + "-A", "Branch", 4);
            // Clearing here drops any messages raised by sign-in or seeding, so Said only sees
            // what the test's own steps produced.
            Ui.Messages.Clear();
            return login;
        }

        static void Item(string code, string loc, int qoh)
        {
            // An item takes three inserts: the item master, the stock row that carries QOH and
            // cost at one location, and the rate row for that location. Purchase_Cost is 50 and
            // MRP is 60, which is why the saved amounts below work out to quantity × 50.
            Db.Execute(Con, "insert into APOS_Item_Master(Item_Code,Description,UOM,Firm)values(@C,@C,'PCS',@F)", "@C", code, "@F", Company.Firm);
            Db.Execute(Con, "insert into APOS_PurchaseMaster(Item_Code,Item_Description,Category,Item_Group,UOM,Purchase_Cost,MRP,QOH,Free_Qty,FQOH,Expire,Expiry_Date,ReOrder_Qty,ReOrder_Level,Minimum_Level,Maximum_Level,Location,Firm)"
                + "values(@C,@C,'GEN','GEN','PCS',50,60,@Q,0,@Q,'No','31/12/2030',0,0,0,0,@L,@F)", "@C", code, "@Q", qoh, "@L", loc, "@F", Company.Firm);
            Db.Execute(Con, "insert into APOS_TempRate(Item_Code,Item_Description,MRP,QOH,Free_Qty,Location,Firm)values(@C,@C,60,@Q,0,@L,@F)", "@C", code, "@Q", qoh, "@L", loc, "@F", Company.Firm);
        }

        /// <summary>
        /// Reads the first row for the code at the location. If the location has no stock row for
        /// that item, Rows[0] throws instead of returning zero.
        /// </summary>
        static double Qoh(string code, string loc) =>
            Convert.ToDouble(Db.Query(Con, "select QOH from APOS_PurchaseMaster where Item_Code=@C and Location=@L", "@C", code, "@L", loc).Rows[0][0]);

        /// <summary>Opens the form from the menu and chooses Main, the location the test's stock is at.</summary>
        static T Open<T>(Login login, string item) where T : Form
        {
            // The form is opened through the Transfers menu entry named by item.
            Company.Open(login, "Transfers", item);
            // MDI children and owned forms are both searched, and Last takes the most recently
            // added form of type T. A form left open by an earlier step is therefore not picked in
            // place of the new one.
            T form = (T)login.MdiChildren.Concat(login.OwnedForms).Last(f => f is T);
            // The forms name their location combo differently. The first of these three names
            // found on the form is used, and First throws when none of them exists.
            ComboBox location = new[] { "cmbLocation", "cmbPOS", "cmbFLocation" }.Select(n => form.Controls.Find(n, true)).First(c => c.Length > 0).Cast<ComboBox>().First();
            // FindStringExact returns -1 when "Main" is not in the list, and setting -1 leaves no
            // location selected.
            location.SelectedIndex = location.FindStringExact("Main");
            Ui.Pump(50);
            return form;
        }

        /// <summary>Sets a field of the form, as the plan values a session would hold.</summary>
        static void Set(Form form, string field, object value) =>
            form.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, value);

        /// <summary>Types the item code, presses Enter, types the quantity and presses Add.</summary>
        static void Line(Form form, string code, int qty, string codeBox = "txtICode", string add = "btnAdd")
        {
            // The defaults fit every form except Wastage, whose code box is txtCode. All forms
            // share the numericUpDown1 quantity box.
            Ui.Find<TextBox>(form, codeBox).Text = code;
            // The code is entered before the quantity, so the quantity set next applies to the
            // item that Enter just looked up.
            Ui.Call(form, codeBox + "_KeyDown", form, new KeyEventArgs(Keys.Enter));
            Ui.Find<NumericUpDown>(form, "numericUpDown1").Value = qty;
            Ui.Find<Button>(form, add).PerformClick();
        }

        /// <summary>Modify's reference help: the help list of saved documents, the one numbered refno picked with Enter.</summary>
        static void PickRef(Form form, string refno)
        {
            // Modify is chosen before the help picture is clicked, so the help list offers the
            // saved documents for modification.
            Ui.Find<RadioButton>(form, "rbtnMODIFY").Checked = true;
            Ui.Call(form, "pictureBox1_Click", form, EventArgs.Empty);
            Ui.Pump();
            // The help list is taken as the newest ListofUser owned by the form, so a list left
            // from an earlier pick is not used.
            ListofUser list = form.OwnedForms.OfType<ListofUser>().Last();
            DataGridView grid = Ui.Find<DataGridView>(list, "dgvHELP");
            // A row matches when any of its cells starts with refno. First throws if the document
            // is not in the list.
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells.Cast<DataGridViewCell>().Any(c => Convert.ToString(c.Value).StartsWith(refno)));
            // The current cell and the selection are both set to the matching row before Return is
            // sent, so the key handler acts on that row.
            grid.CurrentCell = row.Cells[0];
            row.Selected = true;
            Ui.Call(list, "dataGridView1_KeyDown", list, new KeyEventArgs(Keys.Return));
            Ui.Pump(100);
        }

        static void Press(Form form, string button)
        {
            // Every save, delete and total press goes through here, and the pump afterwards comes
            // before any message or row is checked.
            Ui.Find<Button>(form, button).PerformClick();
            Ui.Pump(50);
        }

        [Fact]
        public void TransferIssueSavesLinesAndMovesStockBetweenLocations()
        {
            Ui.Run(() =>
            {
                Login login = Start("TI1");
                TransferIssue form = Open<TransferIssue>(login, "Transfer Issue");
                // The number shown before saving is the one the document is saved under, so it is
                // read first.
                string refno = form.txtRefNo.Text;
                // The Main issue series has the prefix "TIM" and starts at "000001", so a fresh
                // number starts with "TIM0000".
                Assert.StartsWith("TIM0000", refno);
                Ui.Find<ComboBox>(form, "cmbTLocation").Text = "Branch";
                Line(form, "TI1-A", 3);
                Line(form, "TI1-B", 2);
                Set(form, "tn", "100");
                Press(form, "btnOk");
                // The steps from here check the save: two lines, the amount, the receiving
                // location, and QOH at both ends.
                Said("Record Saved Successfully");
                DataTable rows = Db.Query(Con, "select Item_Code,Quantity,Amount,Turn_UOM,TISTATUS from APOS_Transfer_Issue where Reference_No=@R order by Item_Code", "@R", refno);
                Assert.Equal(2, rows.Rows.Count);
                // Rows are ordered by Item_Code, so row 0 is TI1-A: 3 × cost 50 = 150.
                Assert.Equal(150m, rows.Rows[0]["Amount"]);
                // Turn_UOM holds the receiving location. Row 1 is TI1-B.
                Assert.Equal("Branch", rows.Rows[1]["Turn_UOM"]);
                // Main loses 10 − 3 = 7 of A, Branch gains 4 + 3 = 7, and Main's B goes 8 − 2 = 6.
                Assert.Equal(7, Qoh("TI1-A", "Main"));
                Assert.Equal(7, Qoh("TI1-A", "Branch"));
                Assert.Equal(6, Qoh("TI1-B", "Main"));
                // After saving, the form shows the next number: the six digits after "TIM" plus
                // one, padded back to six. For example, TIM000001 becomes TIM000002.
                Assert.Equal("TIM" + (int.Parse(refno.Substring(3)) + 1).ToString("000000"), form.txtRefNo.Text);
            });
        }

        /// <summary>Saves an issue of 3 of X-A from Main to Branch and returns its number.</summary>
        static string Issue(TransferIssue form, string x)
        {
            // The number is read before the save, because the form moves on to the next number
            // afterwards.
            string refno = form.txtRefNo.Text;
            Ui.Find<ComboBox>(form, "cmbTLocation").Text = "Branch";
            Line(form, x + "-A", 3);
            Set(form, "tn", "100");
            Press(form, "btnOk");
            return refno;
        }

        [Fact]
        public void TransferIssueModifiedPutsStockBackAndMovesTheNewLines()
        {
            Ui.Run(() =>
            {
                Login login = Start("TI2");
                TransferIssue form = Open<TransferIssue>(login, "Transfer Issue");
                string refno = Issue(form, "TI2");
                PickRef(form, refno);
                // Reloading the document restores its receiving location as well as its lines.
                Assert.Equal("Branch", Ui.Find<ComboBox>(form, "cmbTLocation").Text);
                Line(form, "TI2-B", 2);
                Press(form, "btnOk");
                Said("Record Saved Successfully");
                // The reloaded A line plus the new B line give two rows, not three.
                Assert.Equal(2, Db.Query(Con, "select Item_Code from APOS_Transfer_Issue where Reference_No=@R", "@R", refno).Rows.Count);
                // A stays at 7 on both sides rather than moving twice: the old line's stock is put
                // back and then taken again. B is taken once, 8 − 2 = 6.
                Assert.Equal(7, Qoh("TI2-A", "Main"));
                Assert.Equal(7, Qoh("TI2-A", "Branch"));
                Assert.Equal(6, Qoh("TI2-B", "Main"));
                // A saved line without its unit conversion stops the next modify part way: none of it stays.
                Db.Execute(Con, "update APOS_Transfer_Issue set UC=null where Reference_No=@R", "@R", refno);
                PickRef(form, refno);
                Press(form, "btnOk");
                // The modify fails with this error, and the checks below show the rows and stock
                // are the same as before the attempt.
                Said("Error 3635");
                Assert.Equal(2, Db.Query(Con, "select Item_Code from APOS_Transfer_Issue where Reference_No=@R", "@R", refno).Rows.Count);
                Assert.Equal(7, Qoh("TI2-A", "Main"));
                Assert.Equal(7, Qoh("TI2-A", "Branch"));
                Assert.Equal(6, Qoh("TI2-B", "Main"));
            });
        }

        [Fact]
        public void TransferIssueDeletedIsCancelledAndStockReturns()
        {
            Ui.Run(() =>
            {
                Login login = Start("TI3");
                TransferIssue form = Open<TransferIssue>(login, "Transfer Issue");
                string refno = Issue(form, "TI3");
                PickRef(form, refno);
                // The OK answer is set before Delete is pressed.
                Ui.Answer(DialogResult.OK);
                Press(form, "btnDelete");
                Said("Transfer Issue Deleted Succesfully");
                // A deleted issue keeps its rows with the status Cancelled; distinct reduces them
                // to one value.
                Assert.Equal("Cancelled", Db.Query(Con, "select distinct TISTATUS from APOS_Transfer_Issue where Reference_No=@R", "@R", refno).Rows[0][0]);
                // The 3 issued are put back, so Main returns to 10 and Branch to 4.
                Assert.Equal(10, Qoh("TI3-A", "Main"));
                Assert.Equal(4, Qoh("TI3-A", "Branch"));
                // The log is read through Db.Login() rather than Con. Ordering by Log_Date
                // descending makes Rows[0] the newest entry for this number.
                Assert.Equal("DELETE", Db.Query(Db.Login(), "select Operation from APOS_OperationalLog where Reference_No=@R order by Log_Date desc", "@R", refno).Rows[0][0]);
            });
        }

        [Fact]
        public void TransferIssueRefusesWrongInputStockBeyondHandAndPlanLimit()
        {
            Ui.Run(() =>
            {
                Login login = Start("TI4");
                // This attribute row is keyed to this machine and firm, and it turns on the QOH
                // check tested below.
                Db.Execute(Con, "insert into APOS_Attributes(Attributes,Active,Machine_Name,Firm)values('Do not allow Negative TI QOH','True',@M,@F)", "@M", Environment.MachineName, "@F", Company.Firm);
                TransferIssue form = Open<TransferIssue>(login, "Transfer Issue");
                DataGridView grid = Ui.Find<DataGridView>(form, "dgvTI");
                Press(form, "btnOk");
                // Saving with no lines adds nothing to the grid.
                Assert.Equal(0, grid.Rows.Count);
                Ui.Find<ComboBox>(form, "cmbTLocation").Text = "Main";
                Line(form, "TI4-A", 1);
                Said("BOTH LOCATION SHOULD NOT BE SAME");
                Ui.Find<ComboBox>(form, "cmbTLocation").Text = "Branch";
                Press(form, "btnOk");
                Said("MUST BE ONE ITEM IN A TRANSFER ISSUE");
                // 11 is one more than Main's 10 on hand, so the line is refused and the grid stays
                // empty.
                Line(form, "TI4-A", 11);
                Said("Quantity should be less than or equal to Curr. QOH");
                Assert.Equal(0, grid.Rows.Count);
                // Exactly 10 equals the QOH on hand, so the line is accepted.
                Line(form, "TI4-A", 10);
                // Unlike the saving tests, no Set call comes before this save, and the save is
                // refused with the limit message.
                Press(form, "btnOk");
                Said("You can't create more than  Transfer Issue");
                // Nothing was saved, so Main still holds 10 and no issue row exists for the item.
                Assert.Equal(10, Qoh("TI4-A", "Main"));
                Assert.Equal(0, Db.Query(Con, "select Item_Code from APOS_Transfer_Issue where Item_Code='TI4-A'").Rows.Count);
            });
        }

        [Fact]
        public void WastageSavesLinesAndTakesThemOutOfStock()
        {
            Ui.Run(() =>
            {
                Login login = Start("WE1");
                Wastage form = Open<Wastage>(login, "Wastage");
                string refno = form.txtRefNo.Text;
                // Wastage names its code box txtCode, so the default txtICode is overridden.
                Line(form, "WE1-A", 4, "txtCode");
                Line(form, "WE1-B", 1, "txtCode");
                Set(form, "tn", "100");
                Press(form, "btnSave");
                Said("Record Saved Successfully");
                DataTable rows = Db.Query(Con, "select Item_Code,Quantity,Amount,POS_Code from APOS_Wastage where Reference_No=@R order by Item_Code", "@R", refno);
                Assert.Equal(2, rows.Rows.Count);
                // Row 0 is WE1-A: 4 × 50 = 200.
                Assert.Equal(200m, rows.Rows[0]["Amount"]);
                // POS_Code holds the location the wastage was taken from.
                Assert.Equal("Main", rows.Rows[1]["POS_Code"]);
                // Wastage only takes stock out at Main: A goes 10 − 4 = 6 and B goes 8 − 1 = 7.
                // Branch's 4 of A is not touched.
                Assert.Equal(6, Qoh("WE1-A", "Main"));
                Assert.Equal(7, Qoh("WE1-B", "Main"));
                Assert.Equal(4, Qoh("WE1-A", "Branch"));
                Assert.NotEqual(refno, form.txtRefNo.Text);
            });
        }

        [Fact]
        public void WastageRefusesEmptyEntryStockBeyondHandAndPlanLimit()
        {
            Ui.Run(() =>
            {
                Login login = Start("WE2");
                // This turns on the negative-QOH check for wastage on this machine. Its attribute
                // text differs from the issue test's.
                Db.Execute(Con, "insert into APOS_Attributes(Attributes,Active,Machine_Name,Firm)values('Do Not Allow Negative WASTAGE QOH','True',@M,@F)", "@M", Environment.MachineName, "@F", Company.Firm);
                Wastage form = Open<Wastage>(login, "Wastage");
                Press(form, "btnSave");
                Said("MUST BE ONE ITEM IN A WASTAGE");
                Line(form, "WE2-A", 11, "txtCode");
                Said("Quantity should be less than or equal to Curr. QOH");
                // The refused 11 leaves the wastage grid empty.
                Assert.Equal(0, Ui.Find<DataGridView>(form, "dgvWASTAGE").Rows.Count);
                Line(form, "WE2-A", 10, "txtCode");
                Press(form, "btnSave");
                Said("You can't create more than  Wastage");
                Assert.Equal(10, Qoh("WE2-A", "Main"));
            });
        }

        [Fact]
        public void InternalTransferSavesLinesAndMovesStockCreatingTheItemWhereMissing()
        {
            Ui.Run(() =>
            {
                Login login = Start("IT1");
                // Only IT1-A gets a tax code, so its two lines below share a tax code and rate.
                Db.Execute(Con, "update APOS_Item_Master set Tax='NT' where Item_Code='IT1-A'");
                Transfer_Internal form = Open<Transfer_Internal>(login, "Internal Transfer");
                string refno = form.txtRefNo.Text;
                Ui.Find<ComboBox>(form, "cmbToLocation").Text = "Branch";
                // "E01" is saved as Received_By. The refusal test for internal transfer never
                // makes this call.
                form.PassValue1("E01", "Ravi");
                Line(form, "IT1-A", 1);
                Line(form, "IT1-B", 2);
                // The same item at the same tax code and rate again updates its line to the new quantity.
                Ui.Answer(DialogResult.OK);
                // The quantity becomes 3, not 1 + 3 = 4. That is why A moves 3 below.
                Line(form, "IT1-A", 3);
                // The total button is pressed before OK in both internal transfer tests.
                Press(form, "btnGETotal");
                Press(form, "btnOk");
                Said("Record Saved Successfully");
                DataTable rows = Db.Query(Con, "select Item_Code,Quantity,Amount,To_Location,Received_By from APOS_Transfer_Internal where Reference_No=@R order by Item_Code", "@R", refno);
                Assert.Equal(2, rows.Rows.Count);
                // Row 0 is IT1-A: 3 × 50 = 150.
                Assert.Equal(150m, rows.Rows[0]["Amount"]);
                Assert.Equal("E01", rows.Rows[0]["Received_By"]);
                // A: Main 10 − 3 = 7, Branch 4 + 3 = 7. B: Main 8 − 2 = 6, and Branch, which had
                // no B row, now holds 2.
                Assert.Equal(7, Qoh("IT1-A", "Main"));
                Assert.Equal(7, Qoh("IT1-A", "Branch"));
                Assert.Equal(6, Qoh("IT1-B", "Main"));
                Assert.Equal(2, Qoh("IT1-B", "Branch"));
                Assert.NotEqual(refno, form.txtRefNo.Text);
            });
        }

        [Fact]
        public void InternalTransferRefusesSameLocationsMissingReceiverAndStockBeyondHand()
        {
            Ui.Run(() =>
            {
                Login login = Start("IT2");
                Transfer_Internal form = Open<Transfer_Internal>(login, "Internal Transfer");
                Ui.Find<ComboBox>(form, "cmbToLocation").Text = "Branch";
                Line(form, "IT2-A", 11);
                // 11 is more than Main's 10, so the line is refused and the grid stays empty.
                Said("Transfer Quantity Should be less than or equal to QOH");
                Assert.Equal(0, Ui.Find<DataGridView>(form, "dgvTI").Rows.Count);
                Ui.Find<ComboBox>(form, "cmbToLocation").Text = "Main";
                // With both locations set to Main, the line of 2 is still added; the refusal only
                // comes at OK.
                Line(form, "IT2-A", 2);
                Press(form, "btnGETotal");
                Press(form, "btnOk");
                Said("From location & To location should not be same");
                Ui.Find<ComboBox>(form, "cmbToLocation").Text = "Branch";
                // No receiver has been given in this test, and the checks below show this OK saves
                // nothing.
                Press(form, "btnOk");
                Assert.Equal(0, Db.Query(Con, "select Item_Code from APOS_Transfer_Internal where Item_Code='IT2-A'").Rows.Count);
                // Main's A stays at 10 after both refused saves.
                Assert.Equal(10, Qoh("IT2-A", "Main"));
            });
        }

        [Fact]
        public void TransferReceiptDetailShowsTheLocationsReceiptsOfThePeriod()
        {
            Ui.Run(() =>
            {
                Login login = Start("RD1");
                // Three receipts at Main from Branch are written straight to the table, dated
                // today. One of them is Cancelled, so the report is expected to leave it out.
                foreach (string[] r in new[] { new[] { "RD-TR10", "RD1-A", "Completed" }, new[] { "RD-TR9", "RD1-B", "Completed" }, new[] { "RD-TR8", "RD1-A", "Cancelled" } })
                {
                    Db.Execute(Con, "insert into APOS_Transfer_Receipt(Location,Turn_UOM,Reference_No,Date,Item_Code,Item_Description,Quantity,Rate,Amount,TRSTATUS,Session,Firm)"
                        + "values('Main','Branch',@R,@D,@C,@C,2,50,100,@S,@N,@F)", "@R", r[0], "@D", DateTime.Today, "@C", r[1], "@S", r[2], "@N", Company.Session, "@F", Company.Firm);
                }
                Company.Open(login, "Transfers", "Transfer Receipt Detail");
                // The prompt form is found by its Name, and it asks for the location before the
                // report opens.
                Form ask = login.OwnedForms.Last(f => f.Name == "ReportPrompt");
                Company.Fill(ask, "txtLocation", "Main");
                Press(ask, "btnOK");
                Form report = login.MdiChildren.Last(f => f is POS.Report.TRANSFERRECEIPTDETAIL);
                // The viewer's first child control is read as a grid of the report's rows.
                DataGridView grid = (DataGridView)Ui.Find<Control>(report, "crystalReportViewer1").Controls[0];
                // Only references starting with "RD-" are kept, so receipts saved by other tests
                // in the same database do not affect the result.
                string[] refs = grid.Rows.Cast<DataGridViewRow>().Select(g => g.Cells["Reference_No"].Value.ToString()).Where(v => v.StartsWith("RD-")).ToArray();
                // RD-TR8 is Cancelled and absent. RD-TR9 is expected before RD-TR10, which is not
                // plain text order, where "RD-TR10" sorts first.
                Assert.Equal(new[] { "RD-TR9", "RD-TR10" }, refs);
            });
        }

        /// <summary>Saves a receipt at Main from Branch of 3 of X-A and 2 of X-B and returns its number.</summary>
        static string Receipt(Transfer_Receipt form, string x)
        {
            string refno = form.txtRefNo.Text;
            // For a receipt, cmbTLocation holds the sending location, and Main, chosen in Open,
            // receives.
            Ui.Find<ComboBox>(form, "cmbTLocation").Text = "Branch";
            Line(form, x + "-A", 3);
            Line(form, x + "-B", 2);
            Set(form, "tn", "100");
            // The receipt form's save button is btnOK, while the issue form's is btnOk.
            Press(form, "btnOK");
            return refno;
        }

        [Fact]
        public void TransferReceiptSavesLinesAndPutsThemIntoStock()
        {
            Ui.Run(() =>
            {
                Login login = Start("TR1");
                Transfer_Receipt form = Open<Transfer_Receipt>(login, "Transfer Receipt");
                string refno = Receipt(form, "TR1");
                Said("Record Saved Successfully");
                DataTable rows = Db.Query(Con, "select Item_Code,Quantity,Amount,Turn_UOM,TRSTATUS from APOS_Transfer_Receipt where Reference_No=@R order by Item_Code", "@R", refno);
                Assert.Equal(2, rows.Rows.Count);
                // Rows are ordered by code, so row 1 is TR1-B: 2 × 50 = 100.
                Assert.Equal(100m, rows.Rows[1]["Amount"]);
                Assert.Equal("Branch", rows.Rows[0]["Turn_UOM"]);
                // A receipt only adds at Main: A 10 + 3 = 13 and B 8 + 2 = 10. Branch's 4 of A is
                // not reduced.
                Assert.Equal(13, Qoh("TR1-A", "Main"));
                Assert.Equal(10, Qoh("TR1-B", "Main"));
                Assert.Equal(4, Qoh("TR1-A", "Branch"));
                Assert.NotEqual(refno, form.txtRefNo.Text);
            });
        }

        [Fact]
        public void TransferReceiptModifiedTakesOldLinesOutAndPutsNewOnesIn()
        {
            Ui.Run(() =>
            {
                Login login = Start("TR2");
                Transfer_Receipt form = Open<Transfer_Receipt>(login, "Transfer Receipt");
                string refno = Receipt(form, "TR2");
                PickRef(form, refno);
                // Reloading brings back both saved lines into the grid.
                Assert.Equal(2, Ui.Find<DataGridView>(form, "dgvTR").Rows.Count);
                Line(form, "TR2-B", 1);
                Press(form, "btnOK");
                Said("Record Saved Successfully");
                // The two reloaded lines plus the new B line give three rows.
                Assert.Equal(3, Db.Query(Con, "select Item_Code from APOS_Transfer_Receipt where Reference_No=@R", "@R", refno).Rows.Count);
                // The old lines are taken out and then put back in, so A stays 13. B gains the new
                // 1: 8 + 2 + 1 = 11.
                Assert.Equal(13, Qoh("TR2-A", "Main"));
                Assert.Equal(11, Qoh("TR2-B", "Main"));
                // A saved line without its unit conversion stops the next modify part way: none of it stays.
                Db.Execute(Con, "update APOS_Transfer_Receipt set UC=null where Reference_No=@R", "@R", refno);
                PickRef(form, refno);
                Press(form, "btnOK");
                // The failed modify leaves the three rows and both QOH figures as they were
                // before.
                Said("Error 3863");
                Assert.Equal(3, Db.Query(Con, "select Item_Code from APOS_Transfer_Receipt where Reference_No=@R", "@R", refno).Rows.Count);
                Assert.Equal(13, Qoh("TR2-A", "Main"));
                Assert.Equal(11, Qoh("TR2-B", "Main"));
            });
        }

        [Fact]
        public void TransferReceiptDeletedIsCancelledAndStockGoesBack()
        {
            Ui.Run(() =>
            {
                Login login = Start("TR3");
                Transfer_Receipt form = Open<Transfer_Receipt>(login, "Transfer Receipt");
                string refno = Receipt(form, "TR3");
                PickRef(form, refno);
                Ui.Answer(DialogResult.OK);
                Press(form, "btnDelete");
                Said("Transfer Receipt Deleted Succesfully");
                // A deleted receipt keeps its rows with the status Cancelled.
                Assert.Equal("Cancelled", Db.Query(Con, "select distinct TRSTATUS from APOS_Transfer_Receipt where Reference_No=@R", "@R", refno).Rows[0][0]);
                // Taking the received 3 of A and 2 of B back out returns Main to its seeded 10 and
                // 8.
                Assert.Equal(10, Qoh("TR3-A", "Main"));
                Assert.Equal(8, Qoh("TR3-B", "Main"));
            });
        }

        [Fact]
        public void TransferReceiptRefusesWrongInputAndPlanLimit()
        {
            Ui.Run(() =>
            {
                Login login = Start("TR4");
                Transfer_Receipt form = Open<Transfer_Receipt>(login, "Transfer Receipt");
                Ui.Find<ComboBox>(form, "cmbTLocation").Text = "Main";
                Line(form, "TR4-A", 1);
                Said("BOTH LOCATION SHOULD NOT BE SAME");
                Ui.Find<ComboBox>(form, "cmbTLocation").Text = "Branch";
                Press(form, "btnOK");
                Said("MUST BE ONE ITEM IN A TRANSFER RECEIPT");
                // A receipt line of 1 is accepted here; the refusal comes only when saving without
                // Set.
                Line(form, "TR4-A", 1);
                Press(form, "btnOK");
                Said("You can't create more than  Transfer Receipt");
                // The refused save leaves Main's A at 10 and no receipt row for the item.
                Assert.Equal(10, Qoh("TR4-A", "Main"));
                Assert.Equal(0, Db.Query(Con, "select Item_Code from APOS_Transfer_Receipt where Item_Code='TR4-A'").Rows.Count);
            });
        }
    }
}
