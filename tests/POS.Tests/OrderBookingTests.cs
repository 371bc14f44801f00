/*
 * Drives the order-booking window, POS Billing and the Orders menu's report windows end to end
 * with xUnit facts, and checks what they show and what they store through SQL run by Db. Each fact
 * goes through Run, which signs in via Start, adds the till's order and estimate series, two
 * settlement codes and the 12 % tax for that fact alone, and removes them afterwards. Start seeds
 * the till, location, sales person and items once per database; Open then stocks the location that
 * the window books from. Helpers type lines, save through the settlement step and read back the
 * stored lines and header, while report facts book first and then read the rows bound to the
 * report viewer.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using POS.Report;
using Xunit;

namespace POS.Tests
{
    /// <summary>
    /// Orders menu: order booking (new, modify, cancel) and the sale person, order/estimate, reprint
    /// and pick slip windows. The till OBP (location OBL), the sales person OBE1 and the items (OB-A at
    /// 100 and OB-B at 50 without tax, OB-T at 100 with 12 % GST on the discounted value; 10 of each at
    /// the location the window books from) are the master data that other screens keep.
    /// </summary>
    public class OrderBookingTests
    {
        /// <summary>
        /// Expression-bodied, so every use of Con calls Db.Session again with the firm and session
        /// of Company.
        /// </summary>
        static SqlConnection Con => Db.Session(Company.Firm, Company.Session);

        /// <summary>
        /// Passes when any collected message contains the text; on failure the assert text lists
        /// every message seen, joined by " | ".
        /// </summary>
        static void Said(string text) => Assert.True(Ui.Messages.Any(m => m.Contains(text)), text + " not in: " + string.Join(" | ", Ui.Messages));

        /// <summary>
        /// Runs a test signed in, with the till's order and estimate series numbered after the test
        /// (OB1/1, OB1E/1 …), its settlement codes (OBCASH, OBCREDIT) and the 12 % GST; these are
        /// taken away after it, so that a session or a till that another test makes carries only its own.
        /// </summary>
        static void Run(string x, Action<Login> body) => Ui.Run(() =>
        {
            // Sign-in comes first so that the master data of Start exists before the series, whose
            // POS_Code is OBP, are added.
            Login login = Start();
            // Each pair is the kind of series and its prefix; for x = "OB1" this gives "OB1/"
            // starting at "OB1/1" and "OB1E/" starting at "OB1E/1", which is why the first order
            // of a fact is x + "/1".
            foreach (string[] s in new[] { new[] { "O-Order", x + "/" }, new[] { "E-Estimate", x + "E/" } })
            {
                // Current_No holds the number the next saved order takes; a save moves it on by
                // one (OB1/1 becomes OB1/2, checked in the first fact).
                Db.Insert(Con, "APOS_Series_Master", "OrderBill", s[0], "Series_No", s[1], "Current_No", s[1] + "1", "POS_Code", "OBP", "SBS", "N", "Type", "0",
                    "Manual", "N", "Session", Company.Session, "Firm", Company.Firm);
            }
            // OBCASH is also the till's default settlement mode, set in Start.
            Db.Insert(Con, "APOS_Settlement_Master", "Settlement_Code", "OBCASH", "Settlement_Mode", "C - CASH PAYMENT");
            // A credit settlement; the plan-limit fact uses it to show that an advance cannot be
            // paid on credit.
            Db.Insert(Con, "APOS_Settlement_Master", "Settlement_Code", "OBCREDIT", "Settlement_Mode", "G - CUSTOMER CREDIT");
            // The GST12 row is the 12 % on the discounted value; S_No OB12 is the key its deletion
            // below matches on.
            Db.Insert(Con, "APOS_Tax_Structure", "Tax_Structure_Code", "GST12", "Factor", 12, "TaxOn", "On Discounted Value", "STax", "Extra",
                "Cummulative_Type", "Percentage", "Tax_Type", "T-Taxable", "Tax_Serial_No", "0", "S_No", "OB12");
            // The finally block runs even when the body's asserts fail, so one failing fact leaves
            // no series, settlement codes or tax row for the next one.
            try { body(login); }
            finally
            {
                // Removes every series of till OBP, including the bill series that the POS Billing
                // fact adds for its own run.
                Db.Execute(Con, "delete from APOS_Series_Master where POS_Code='OBP'");
                // The pattern matches both OBCASH and OBCREDIT.
                Db.Execute(Con, "delete from APOS_Settlement_Master where Settlement_Code like 'OB%'");
                Db.Execute(Con, "delete from APOS_Tax_Structure where S_No='OB12'");
            }
        });

        static Login Start()
        {
            // Signs in through Company before any data is read, since Con needs the firm and
            // session that Company holds.
            Login login = Company.SignIn();
            // The till's master data is added only when no OBP row exists yet, so it is created by
            // the first fact to run and kept by all later ones; Run never removes it.
            if (Db.Query(Con, "select POS_Code from APOS_SaleInfo where POS_Code='OBP'").Rows.Count == 0)
            {
                // Order_Copies 1 and Order_Printing Y make the window ask whether to print after a
                // save, which the first fact checks.
                Db.Insert(Con, "APOS_SaleInfo", "POS_Code", "OBP", "Firm", Company.Firm, "SBS", "N", "Default_SettlementMode", "OBCASH", "Order_Copies", 1,
                    "Order_Printing", "Y", "Order_Type", "GA4-O1", "Company_Name", Company.Firm, "Company_Code", "OBP");
                // Assigns location OBL to the till and makes OBL the firm's default location.
                Db.Insert(Con, "APOS_LocationAssign", "POS_Code", "OBP", "Location", "OBL", "Firm", Company.Firm);
                Db.Insert(Con, "APOS_DefaultLocation", "Location", "OBL", "Default_Set", "True", "Firm", Company.Firm);
                // The only sales person the tests use; the report fact finds this employee by a
                // search on the name.
                Db.Insert(Con, "AUTO_Employee", "Employee_Id", "OBE1", "Employee_Name", "Sunil Sales", "Mobile_No", "9000000099", "Designation_Name", "Sales Person", "Status", "Active");
                // One item row per entry of Items; the rate, tax code and MRP come from that
                // entry.
                foreach (string[] i in Items)
                {
                    // MRP is built by appending "0" to the rate text, so "100" gives 1000 and "50"
                    // gives 500.
                    Db.Insert(Con, "APOS_Item_Master", "Item_Code", i[0], "Description", i[0] + " item", "UOM", "PCS", "Rate", i[1], "MRP", i[1] + "0", "Tax", i[2],
                        "IMActAltUOM", false, "IMUnitConversion", 1, "Open_Rate", "N", "Active", "Y", "Expire", "No", "POS_Code", "OBP", "Firm", Company.Firm);
                }
            }
            // Clears the messages of sign-in and seeding, so Said and the empty-message checks see
            // only what the fact itself causes.
            Ui.Messages.Clear();
            return login;
        }

        /// <summary>
        /// Each entry is code, rate and tax code: OB-A and OB-B without tax (NT), OB-T under T12.
        /// </summary>
        static readonly string[][] Items = { new[] { "OB-A", "100", "NT" }, new[] { "OB-B", "50", "NT" }, new[] { "OB-T", "100", "T12" } };

        /// <summary>10 of each item at the location that the window books from (the firm's first till's), with the till's rate row of today (POS Billing takes its rate and MRP from it).</summary>
        static void Stock(string loc)
        {
            // Stocks only items that have no purchase row at this location yet, so calling Stock
            // again, or for a location already stocked, adds nothing.
            foreach (string[] i in Items.Where(i => Db.Query(Con, "select QOH from APOS_PurchaseMaster where Item_Code=@C and Location=@L", "@C", i[0], "@L", loc).Rows.Count == 0))
            {
                // QOH and FQOH of 10 each, purchase cost 40, and the item code reused as short
                // code, which the pick slip reports as PSHORTCODE.
                Db.Insert(Con, "APOS_PurchaseMaster", "Item_Code", i[0], "Item_Description", i[0] + " item", "UOM", "PCS", "Purchase_Cost", 40, "MRP", i[1] + "0",
                    "QOH", 10, "Free_Qty", 0, "FQOH", 10, "Expire", "No", "CessPer", 0, "ReOrder_Level", 0, "Disc_Type", "P - Percentage", "IType", "I", "Short_Code", i[0],
                    "Location", loc, "Firm", Company.Firm);
                // The rate row is dated today and keyed by till and location; its Rate_F is the
                // item's rate, and its MRP uses the same appended "0" as above.
                Db.Insert(Con, "APOS_TempRate", "Item_Code", i[0], "Item_Description", i[0] + " item", "MRP", i[1] + "0", "QOH", 10, "Pur_Cost", 40,
                    "Rate_F", i[1], "ModifyDate", DateTime.Today, "POS_Code", "OBP", "Location", loc, "Firm", Company.Firm);
            }
        }

        /// <summary>Orders > Order Booking, on till OBP.</summary>
        static OrderBooking Open(Login login)
        {
            // Opens the window through the Orders menu; Last() takes the newest OrderBooking child
            // when a fact opens the window more than once.
            Company.Open(login, "Orders", "Order Booking");
            OrderBooking form = login.MdiChildren.OfType<OrderBooking>().Last();
            // Selecting the till by text; the pump lets the window react before the private field
            // defloc is read.
            Ui.Find<ComboBox>(form, "cmbPOS").Text = "OBP";
            Ui.Pump(50);
            // Stocks the location held in the window's private defloc field, which is where the
            // window books from.
            Stock(Ui.Field<string>(form, "defloc"));
            return form;
        }

        /// <summary>Types the item code, leaves the box, sets quantity and discount and presses Add.</summary>
        static void Line(OrderBooking form, string code, decimal qty, string disc = "0")
        {
            // Setting Text by code does not raise Leave, so txtCode_Leave is called directly to
            // look the item up as leaving the box would.
            form.txtCode.Text = code;
            Ui.Call(form, "txtCode_Leave", form, EventArgs.Empty);
            // Quantity and discount are set after the lookup, since Line then presses Add with
            // them.
            form.numericUpDown3.Value = qty;
            Ui.Find<TextBox>(form, "txtDisc").Text = disc;
            Press(form, "btnADDITEM");
        }

        static void Press(Form form, string button)
        {
            // PerformClick raises Click as a user's click would, and the pump lets the window
            // finish the work that follows before the test reads it.
            Ui.Find<Button>(form, button).PerformClick();
            Ui.Pump(50);
        }

        /// <summary>
        /// Reads the Text of any control by name, whatever its type.
        /// </summary>
        static string Text(Form form, string box) => Ui.Find<Control>(form, box).Text;

        /// <summary>Save (which opens the settlement), the settlement code and the amount paid, then Save Order within a plan of 100 orders.</summary>
        static void Save(OrderBooking form, string settlement = "OBCASH", string paid = "100")
        {
            // btnSave opens the settlement step; the mode and amount paid are filled after it.
            Press(form, "btnSave");
            Company.Fill(form, "cmbSettMode", settlement, "txtTotalAmount", paid);
            // Sets the private field tn to "100" through reflection; without it the save is
            // refused with the plan-limit message, as the plan-limit fact shows.
            typeof(OrderBooking).GetField("tn", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, "100");
            // Presets OK as the answer to the next prompt, before Save Order is pressed.
            Ui.Answer(DialogResult.OK);
            // Pressing Save Order stores the order; all prompts must be answered by then, since
            // the press runs to its end.
            Press(form, "btnSaveOrder");
        }

        /// <summary>Books 2 of OB-A and 3 of OB-B (350.00) for a new customer and returns the number.</summary>
        static string Book(OrderBooking form, string phone, string type = "O-Order", string salePerson = "")
        {
            // Order or estimate is chosen by the type box's text; an estimate takes its number
            // from the estimate series.
            Ui.Find<ComboBox>(form, "cmbOType").Text = type;
            // Company.Fill takes name and value pairs; an empty sales person leaves the order
            // without one.
            Company.Fill(form, "txtCustPhoneNo", phone, "txtCustName", "Kavita Sharma", "txtSalePerson", salePerson);
            // 2 × 100 = 200 and 3 × 50 = 150 give the 350.00 that later facts expect.
            Line(form, "OB-A", 2);
            Line(form, "OB-B", 3);
            // The number is read before saving because a successful save empties the box (the
            // first fact checks it is "").
            string no = Text(form, "txtOrderNo");
            Save(form);
            return no;
        }

        /// <summary>Picks a pending order or estimate for modify or cancel.</summary>
        static void Pick(OrderBooking form, string operation, string no)
        {
            // The operation must be set first, since the pending-order list filled below depends
            // on it.
            Ui.Find<ComboBox>(form, "cmbOOperation").Text = operation;
            ComboBox orders = Ui.Find<ComboBox>(form, "cmbOBooking");
            // FindStringExact gives -1 when the number is not in the list, which leaves nothing
            // selected.
            orders.SelectedIndex = orders.FindStringExact(no);
            Ui.Pump(50);
        }

        /// <summary>A click on a line's row header, answered Yes (modify) or No (delete).</summary>
        static void RowHeader(OrderBooking form, int row, DialogResult answer)
        {
            // The current cell is set on the S_No column of the row first, so the handler works on
            // that row.
            DataGridView grid = Ui.Find<DataGridView>(form, "dgvOE");
            grid.CurrentCell = grid.Rows[row].Cells["S_No"];
            // The answer is preset before the handler is raised, since the handler asks its
            // question while it runs.
            Ui.Answer(answer);
            // Column index -1 marks a click on the row header rather than a cell; the event is
            // raised by calling the handler with a left-button click.
            Ui.Call(form, "dgvOE_RowHeaderMouseClick", form, new DataGridViewCellMouseEventArgs(-1, row, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
            Ui.Pump(50);
        }

        /// <summary>
        /// Stored lines of one order in S_No order, so the expected item sequences are compared in
        /// that order.
        /// </summary>
        static DataTable Lines(string no) =>
            Db.Query(Con, "select Item_Code,Quantity,SubTotal,NetAmount,Order_Status,Order_Type,Cust_Code from APOS_OrderBooking where Order_No=@N order by S_No", "@N", no);

        /// <summary>
        /// The order's header row; Rows[0] throws when no header exists, so facts that expect
        /// nothing saved count rows instead.
        /// </summary>
        static DataRow Header(string no) =>
            Db.Query(Con, "select Amount,SubTotal,Discount,Taxable_Amt,VAT,Advance_Amt,Cash,Sett_Mode,Sett_Type,Order_Status,Cust_Code,OSale_Person from APOS_OrderPrint where Order_No=@N", "@N", no).Rows[0];

        /// <summary>Opens a report window of the Orders menu through its prompt and returns the rows its viewer shows.</summary>
        static DataTable Report<T>(Login login, string item, params string[] nameText) where T : Form
        {
            // Report windows open through a prompt form named ReportPrompt owned by the main
            // window; the newest one is taken.
            Company.Open(login, "Orders", item);
            Form ask = login.OwnedForms.Last(f => f.Name == "ReportPrompt");
            // The prompt boxes are filled as name and value pairs passed through nameText.
            Company.Fill(ask, nameText);
            Press(ask, "btnOK");
            // The report is the newest MDI child of type T, whose viewer holds the rows.
            return Viewer(login.MdiChildren.OfType<T>().Last());
        }

        /// <summary>
        /// Takes the viewer's first child control as a DataGridView and returns its DataSource as a
        /// DataTable; the casts throw when they are not.
        /// </summary>
        static DataTable Viewer(Form report) =>
            (DataTable)((DataGridView)Ui.Find<CrystalReportViewer>(report, "crystalReportViewer1").Controls[0]).DataSource;

        /// <summary>
        /// The basic save path: a new customer, two lines, cash advance of 100.
        /// </summary>
        [Fact]
        public void OrderBookingSavesOrderOfTwoItemsForNewCustomer()
        {
            Run("OB1", login =>
            {
                OrderBooking form = Open(login);
                // A freshly opened window starts on N-New, so no operation needs choosing for a
                // new order.
                Assert.Equal("N-New", Text(form, "cmbOOperation"));
                string no = Book(form, "9000000001");
                // The print question proves the save reached its end, since Order_Printing is Y
                // for the till.
                Said("DO YOU WANT TO PRINT");
                Assert.DoesNotContain(Ui.Messages, m => m.Contains("ERROR"));
                DataTable lines = Lines(no);
                Assert.Equal(new[] { "OB-A", "OB-B" }, lines.Rows.Cast<DataRow>().Select(r => r["Item_Code"].ToString()));
                // Net amounts per line: 2 × 100 = 200 and 3 × 50 = 150, stored as decimals.
                Assert.Equal(new[] { 200m, 150m }, lines.Rows.Cast<DataRow>().Select(r => (decimal)r["NetAmount"]));
                // P on each line means the order is pending.
                Assert.All(lines.Rows.Cast<DataRow>(), r => Assert.Equal("P", r["Order_Status"]));
                DataRow head = Header(no);
                Assert.Equal(350m, head["Amount"]);
                // The 100 paid in the settlement step is stored both as advance and as cash.
                Assert.Equal(100m, head["Advance_Amt"]);
                Assert.Equal(100m, head["Cash"]);
                Assert.Equal("Order", head["Sett_Type"]);
                string cust = head["Cust_Code"].ToString();
                // A new customer is created under the code stored on the header, with the name and
                // phone typed in the window.
                Assert.Equal("Kavita Sharma", Db.Query(Con, "select Cust_Name from APOS_Customer where Cust_Code=@C and Cust_MobileNo='9000000001'", "@C", cust).Rows[0][0]);
                Assert.Equal("9000000001", Db.Query(Con, "select Mobile_No from APOS_CustOrder where Order_No=@N", "@N", no).Rows[0][0]);
                // The operational log is read through Db.Login() instead of the session
                // connection.
                Assert.Equal(1, Db.Query(Db.Login(), "select * from APOS_OperationalLog where Form_Name='OB-Order Booking' and Operation='ADD' and Reference_No=@N", "@N", no).Rows.Count);
                // The order took OB1/1, so the series now holds OB1/2.
                Assert.Equal("OB1/2", Db.Query(Con, "select Current_No from APOS_Series_Master where OrderBill='O-Order' and POS_Code='OBP'").Rows[0][0]);
                Assert.Equal("", Text(form, "txtOrderNo"));
                // After saving the window is reset: empty order number and no lines.
                Assert.Equal(0, Ui.Find<DataGridView>(form, "dgvOE").Rows.Count);
            });
        }

        /// <summary>
        /// Each wrong input gives its message, and at the end nothing of the order is stored.
        /// </summary>
        [Fact]
        public void OrderBookingRefusesEmptyAndWrongInputAndThePlanLimit()
        {
            Run("OB2", login =>
            {
                OrderBooking form = Open(login);
                // Checking chkMSMode with no order number gives its message; the window is then
                // closed and reopened to start clean.
                Ui.Find<CheckBox>(form, "chkMSMode").Checked = true;
                Said("Order No. Shouldn't Empty");
                form.Close();
                // Closing the window after that message must not end in an unhandled error.
                Assert.DoesNotContain(Ui.Messages, m => m.StartsWith("Unhandled"));
                form = Open(login);
                DataGridView grid = Ui.Find<DataGridView>(form, "dgvOE");
                // Add with no item code typed adds no line.
                Press(form, "btnADDITEM");
                Assert.Equal(0, grid.Rows.Count);
                form.txtCode.Text = "NOSUCH";
                Ui.Call(form, "txtCode_Leave", form, EventArgs.Empty);
                Said("Item Code Not Found or Not Active");
                // A quantity of 0 is refused and no line is added.
                Line(form, "OB-A", 0);
                Said("Quantity should be greater than 0");
                Assert.Equal(0, grid.Rows.Count);
                Company.Fill(form, "txtCustPhoneNo", "9000000002", "txtCustName", "Nidhi Verma");
                Line(form, "OB-A", 1);
                string no = Text(form, "txtOrderNo");
                Press(form, "btnSave");
                Company.Fill(form, "cmbSettMode", "OBCASH", "txtTotalAmount", "100");
                // Without Save's tn setting the plan limit is empty, so the save is refused with
                // the plan-limit message.
                Press(form, "btnSaveOrder");
                Said("You can't create more than  Bill");
                // A credit settlement with an advance of 100 is refused.
                Save(form, "OBCREDIT");
                Said("You can't pay advance amount in credit");
                // A delivery date one day before the booking date is refused at save.
                Ui.Find<DateTimePicker>(form, "dateOD").Value = Ui.Find<DateTimePicker>(form, "dateOB").Value.AddDays(-1);
                Save(form);
                Said("Order delivery date should not be less than order booking date");
                // None of the three refused saves stored lines or a header under the order number.
                Assert.Equal(0, Lines(no).Rows.Count);
                Assert.Equal(0, Db.Query(Con, "select * from APOS_OrderPrint where Order_No=@N", "@N", no).Rows.Count);
            });
        }

        /// <summary>
        /// Modify changes a line and drops another; cancel then marks the order and takes it off
        /// the pending list.
        /// </summary>
        [Fact]
        public void OrderBookingModifiesAndCancelsAnOrderWhichThenLeavesThePendingList()
        {
            Run("OB3", login =>
            {
                OrderBooking form = Open(login);
                string no = Book(form, "9000000003");
                Pick(form, "M-Modify", no);
                Assert.Equal(no, Text(form, "txtOrderNo"));
                // Picking the order for modify loads its number and its 350.00 total.
                Assert.Equal("350.00", Text(form, "txtNAmount"));
                Assert.DoesNotContain(Ui.Messages, m => m.Contains("rror"));
                // Yes on the first row's header puts the OB-A line back into the entry boxes; Add
                // then stores it with the new quantity.
                RowHeader(form, 0, DialogResult.Yes);
                form.numericUpDown3.Value = 4;
                Press(form, "btnADDITEM");
                // No on the second row deletes OB-B, leaving 4 × 100 = 400.00.
                RowHeader(form, 1, DialogResult.No);
                Assert.Equal("400.00", Text(form, "txtNAmount"));
                Save(form, "OBCASH", "50");
                Said("Order Modified Sucessfully");
                DataTable lines = Lines(no);
                Assert.Single(lines.Rows);
                // Quantity is read back as a double, so the expected value is 4.0.
                Assert.Equal(4.0, lines.Rows[0]["Quantity"]);
                Assert.Equal(400m, Header(no)["Amount"]);
                // The advance is replaced by the 50 paid in this modify rather than added to the
                // earlier 100.
                Assert.Equal(50m, Header(no)["Advance_Amt"]);
                // A line picked for modify takes a new discount in place.
                Pick(form, "M-Modify", no);
                RowHeader(form, 0, DialogResult.Yes);
                form.numericUpDown3.Value = 4;
                // 4 × 100 with 10 % off gives 400 - 40 = 360.00, in the same single row.
                Ui.Find<TextBox>(form, "txtDisc").Text = "10";
                Press(form, "btnADDITEM");
                Assert.Single(Ui.Find<DataGridView>(form, "dgvOE").Rows);
                Assert.Equal("360.00", Text(form, "txtNAmount"));

                Pick(form, "C-Cancel", no);
                // Cancel needs no settlement entry: Save and Save Order are pressed straight away.
                Press(form, "btnSave");
                Press(form, "btnSaveOrder");
                Said("Order Cancelled Successfully");
                Assert.Equal("C", Lines(no).Rows[0]["Order_Status"]);
                Assert.Equal("C", Header(no)["Order_Status"]);
                // Ordered by log date the three operations appear as ADD, MODIFY, CANCEL.
                Assert.Equal(new[] { "ADD", "MODIFY", "CANCEL" }, Db.Query(Db.Login(), "select Operation from APOS_OperationalLog where Form_Name='OB-Order Booking' and Reference_No=@N order by Log_Date", "@N", no)
                    .Rows.Cast<DataRow>().Select(r => r[0].ToString()));
                // With modify chosen, the cancelled order is not in the list, so FindStringExact
                // gives -1.
                Ui.Find<ComboBox>(form, "cmbOOperation").Text = "M-Modify";
                Assert.Equal(-1, Ui.Find<ComboBox>(form, "cmbOBooking").FindStringExact(no));
            });
        }

        /// <summary>
        /// OB-T: 2 × 100 = 200, 10 % off is 20, taxable 180, 12 % of 180 = 21.60. OB-B: 3 + 1 = 4
        /// at 50 = 200 on one line. Subtotal 400, net 400 - 20 + 21.60 = 401.60.
        /// </summary>
        [Fact]
        public void OrderTotalsTakeTheLineDiscountAndTaxOnTheDiscountedValue()
        {
            Run("OB4", login =>
            {
                OrderBooking form = Open(login);
                Company.Fill(form, "txtCustPhoneNo", "9000000004", "txtCustName", "Zoya Khan");
                Line(form, "OB-T", 2, "10");
                Line(form, "OB-B", 3);
                // A second OB-B line adds to the existing OB-B line rather than making a third
                // row.
                Line(form, "OB-B", 1);
                Assert.Equal(2, Ui.Find<DataGridView>(form, "dgvOE").Rows.Count);
                Assert.Equal("400.00", Text(form, "txtSTotal"));
                Assert.Equal("-20.00", Text(form, "txtDiscount"));
                Assert.Equal("180.00", Text(form, "txtTaxAmt"));
                Assert.Equal("21.60", Text(form, "txtVAT"));
                Assert.Equal("401.60", Text(form, "txtNAmount"));
                string no = Text(form, "txtOrderNo");
                Save(form);
                DataRow head = Header(no);
                Assert.Equal(401.6m, head["Amount"]);
                Assert.Equal(21.6m, head["VAT"]);
                // Quantities are sorted because the check is on the merged OB-B (4) and OB-T (2),
                // not on their order.
                Assert.Equal(new[] { 4.0, 2.0 }, Lines(no).Rows.Cast<DataRow>().Select(r => (double)r["Quantity"]).OrderByDescending(q => q));
            });
        }

        /// <summary>
        /// POS Billing loads a pending order; adding an item already on it grows its line, and the
        /// scheme adds a free line.
        /// </summary>
        [Fact]
        public void PosBillingLoadsAPendingOrderWhereAnItemOnItAddsToItsLineAndASchemeItemGivesItsFreeLine()
        {
            Run("OB9", login =>
            {
                // The order is booked as in Book: OB-A 2 and OB-B 3 for 350.00.
                string no = Book(Open(login), "9000000010");
                // Order Booking books from the location of the firm's first till (see Stock); POS Billing lists the orders at the till's own (OBL).
                foreach (string t in new[] { "APOS_OrderPrint", "APOS_OrderBooking" })
                {
                    // The table name is joined into the SQL text; only the order number is a
                    // parameter.
                    Db.Execute(Con, "update " + t + " set Location='OBL' where Order_No=@N", "@N", no);
                }
                // Stock at OBL, the location that POS Billing sells from.
                Stock("OBL");
                SqlConnectionStringBuilder b = new SqlConnectionStringBuilder(Con.ConnectionString);
                // A LOCAL_DB row for this machine with the session connection's server, database
                // and user; the password goes through EDLConn.Encrypt.
                Db.Insert(Con, "LOCAL_DB", "mnameldb", Environment.MachineName, "ServerId", "1", "ServerNameldb", b.DataSource, "dbnameldb", b.InitialCatalog, "uidldb", b.UserID, "pwdldb", POS.Class.EDLConn.Encrypt(b.Password));
                // A bill series for the till, removed by Run's deletion of all OBP series.
                Db.Insert(Con, "APOS_Series_Master", "OrderBill", "B-Bill", "Series_No", "OB9B/", "Current_No", "OB9B/1", "POS_Code", "OBP", "SBS", "N", "Type", "0",
                    "Manual", "N", "Session", Company.Session, "Firm", Company.Firm);
                // The scheme: buy 2 OB-B, get 1 OB-T free (from OB-T's free stock at OBL).
                Db.Execute(Con, "update APOS_PurchaseMaster set Free_Qty=20 where Item_Code='OB-T' and Location='OBL'");
                // Free stock of 20 for OB-T at OBL is set first, so the free lines have stock to
                // come from.
                SaleBillingTests.Scheme(Con, "OBSCH", "OBP", "OB-B", "OB-T");
                try
                {
                    Company.Open(login, "Billing", "POS Billing");
                    POSBilling bill = login.MdiChildren.OfType<POSBilling>().Last();
                    ComboBox pos = Ui.Find<ComboBox>(bill, "cmbPOS");
                    pos.SelectedIndex = pos.FindStringExact("OBP");
                    // DISCCHECK is called after the till is chosen, so the scheme of that till is
                    // read.
                    Ui.Call(bill, "DISCCHECK"); // the day's scheme is read for the till that the window opens with
                    Ui.Find<ComboBox>(bill, "cmbOType").Text = "O-Order";
                    // Choosing O-Order opens the pending-order list as a form owned by the billing
                    // window; Single throws if there is not exactly one.
                    Form pending = bill.OwnedForms.OfType<OrderBookingNo>().Single();
                    Ui.Pump(50);
                    DataGridView orders = Ui.Find<DataGridView>(pending, "dgvORDER");
                    // The row of the booked order is made current before SELECTROW loads it into
                    // the bill.
                    orders.CurrentCell = orders.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["Order_No"].Value.ToString() == no).Cells[0];
                    Ui.Call(pending, "SELECTROW");
                    Assert.Equal(new[] { "OB-A", "OB-B" }, bill.dgvBILL.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Item_Code"].FormattedValue.ToString()));
                    Assert.Equal("350.00", bill.txtNAmount.Text);
                    Ui.Messages.Clear();
                    // Reads the given columns of one bill row as text through
                    // SaleBillingTests.Cell.
                    Func<int, string[], string[]> cells = (row, columns) => columns.Select(c => SaleBillingTests.Cell(bill, row, c)).ToArray();
                    // Adding 1 OB-A grows the loaded line to 3 (300.00) instead of adding a row,
                    // and raises no message; the total becomes 450.00.
                    SaleBillingTests.Add(bill, "OB-A", 1);
                    Assert.Empty(Ui.Messages);
                    Assert.Equal(2, bill.dgvBILL.Rows.Count);
                    Assert.Equal(new[] { "OB-A", "3", "300.00" }, cells(0, new[] { "Item_Code", "Item_Qty", "NetAmount" }));
                    Assert.Equal("450.00", bill.txtNAmount.Text);
                    // OB-B 3 + 1 = 4 makes two sets of 2, so a third row gives 2 OB-T free with
                    // OB-B.
                    SaleBillingTests.Add(bill, "OB-B", 1);
                    Assert.Equal(new[] { "OB-T", "2", "Free", "OB-B" }, cells(2, new[] { "Item_Code", "Item_Qty", "Item_Type", "Free_With" }));
                    SaleBillingTests.Add(bill, "OB-B", 2);
                    Assert.Empty(Ui.Messages);
                    // OB-B grows to 6, three sets, so the free line grows to 3; the total is 300 +
                    // 300 = 600.00, the free line adding nothing.
                    Assert.Equal(new[] { "3", "6", "3" }, Enumerable.Range(0, 3).Select(r => cells(r, new[] { "Item_Qty" })[0]));
                    Assert.Equal("600.00", bill.txtNAmount.Text);
                }
                finally
                {
                    // Deletes every LOCAL_DB row, not only the one added here.
                    Db.Execute(Con, "delete from LOCAL_DB");
                    SaleBillingTests.DropScheme(Con, "OBSCH");
                    // The free stock goes back to 0 even if an assert above failed.
                    Db.Execute(Con, "update APOS_PurchaseMaster set Free_Qty=0 where Item_Code='OB-T' and Location='OBL'");
                }
            });
        }

        /// <summary>
        /// An estimate with a sales person shows in the sale person report for that person.
        /// </summary>
        [Fact]
        public void SalePersonOrderEstimateReportShowsTheSalesPersonsEstimates()
        {
            Run("OB5", login =>
            {
                string no = Book(Open(login), "9000000005", "E-Estimate", "OBE1");
                // The first estimate of this fact takes the estimate series' first number.
                Assert.Equal("OB5E/1", no);
                Assert.Equal("Estimate", Header(no)["Sett_Type"]);
                Company.Open(login, "Orders", "Sale Person Order/Estimate");
                SALEPERSONORDERESTIMATE form = login.OwnedForms.OfType<SALEPERSONORDERESTIMATE>().Last();
                Ui.Find<ComboBox>(form, "cmbPOS").Text = "OBP";
                Company.Fill(form, "cmbTYPE", "E-Estimate");
                // Typing in each box opens the sales-person list; the search finds Sunil and Return picks him.
                foreach (string box in new[] { "cmbFSP", "cmbTSP" })
                {
                    // A key press in the box opens the sales-person list; the pump lets it show
                    // before it is searched.
                    Ui.Call(form, box + "_KeyPress", Ui.Find<ComboBox>(form, box), new KeyPressEventArgs('s'));
                    Ui.Pump();
                    // The visible list is taken, since the form may own more than one FormList.
                    FormList list = form.OwnedForms.OfType<FormList>().Single(l => l.Visible);
                    Ui.Find<TextBox>(list, "txtSearch").Text = "Sunil";
                    // Return in the list picks the found person into the box that opened it.
                    Ui.Call(list, "FormList_KeyDown", null, new KeyEventArgs(Keys.Return));
                    Ui.Pump();
                }
                Press(form, "btnOK");
                // The report window is found among all open forms rather than among the MDI
                // children.
                DataTable rows = Viewer(Application.OpenForms.OfType<SALEPERSONORDERESTIMATEFORM>().Last());
                Assert.Equal(new[] { "OB-A", "OB-B" }, rows.Rows.Cast<DataRow>().Where(r => r["Order_No"].ToString() == no).Select(r => r["Item_Code"].ToString()));
                // All rows of the report belong to the chosen person, not only the rows of this
                // estimate.
                Assert.All(rows.Rows.Cast<DataRow>(), r => Assert.Equal("Sunil Sales", r["Employee_Name"]));
            });
        }

        /// <summary>
        /// The order and estimate report over today's range lists a kept order but not a cancelled
        /// one.
        /// </summary>
        [Fact]
        public void OrderEstimateReportListsTheRangesOrdersButNotCancelledOnes()
        {
            Run("OB6", login =>
            {
                OrderBooking form = Open(login);
                string kept = Book(form, "9000000006");
                // Two orders are booked in the same window, and the second is cancelled.
                string cancelled = Book(form, "9000000007");
                Pick(form, "C-Cancel", cancelled);
                Press(form, "btnSave");
                Press(form, "btnSaveOrder");
                // Dates go into the prompt as dd/MM/yyyy text.
                string today = DateTime.Today.ToString("dd/MM/yyyy");
                DataTable rows = Report<ORDERESTIMATEFORM>(login, "Order/Estimate Report", "txtPOS", "OBP", "txtFromDate", today, "txtToDate", today, "txtType", "O-Order");
                // The kept order shows with its 350 total and its customer's name.
                Assert.Contains(rows.Rows.Cast<DataRow>(), r => r["Order_No"].ToString() == kept && (decimal)r["Amount"] == 350m && r["CName"].ToString() == "Kavita Sharma");
                Assert.DoesNotContain(rows.Rows.Cast<DataRow>(), r => r["Order_No"].ToString() == cancelled);
            });
        }

        /// <summary>
        /// Reprint shows the booked order's two lines.
        /// </summary>
        [Fact]
        public void ReprintOrderShowsTheOrdersLines()
        {
            Run("OB7", login =>
            {
                string no = Book(Open(login), "9000000008");
                DataTable rows = Report<ReprintOrderForm>(login, "Reprint Order", "txtPOS", "OBP", "txtOrderNo", no, "txtOrderDate", DateTime.Today.ToString("dd/MM/yyyy"));
                Assert.Equal(new[] { "OB-A", "OB-B" }, rows.Rows.Cast<DataRow>().Select(r => r["Item_Code"].ToString()));
                // The report gives the customer name with a leading space, and the expected text
                // includes that space.
                Assert.All(rows.Rows.Cast<DataRow>(), r => Assert.Equal(" Kavita Sharma", r["Cust_Name"]));
            });
        }

        /// <summary>
        /// The pick slip for today's delivery range lists the booked quantities.
        /// </summary>
        [Fact]
        public void PickSlipListsTheItemsToDeliverInTheRange()
        {
            Run("OB8", login =>
            {
                string no = Book(Open(login), "9000000009");
                string today = DateTime.Today.ToString("dd/MM/yyyy");
                DataTable rows = Report<PICKSLIPSHOW>(login, "Pick Slip", "txtPOS", "OBP", "txtFromDeliveryDate", today, "txtToDeliveryDate", today);
                Assert.Equal(new[] { 2.0, 3.0 }, rows.Rows.Cast<DataRow>().Where(r => r["Order_No"].ToString() == no).Select(r => Convert.ToDouble(r["Quantity"])));
                // PSHORTCODE shows the short code set in Stock, which is the item code.
                Assert.Contains(rows.Rows.Cast<DataRow>(), r => r["PSHORTCODE"].ToString() == "OB-A");
            });
        }

        /// <summary>
        /// A line failure stores nothing of a new order and leaves a modified order as it was.
        /// </summary>
        [Fact]
        public void OrderBookingSavesNothingOfANewOrOfAModifiedOrderWhoseLineFails()
        {
            Run("OB10", login =>
            {
                OrderBooking form = Open(login);
                DataGridView grid = Ui.Find<DataGridView>(form, "dgvOE");
                // A new order whose second line has no unit conversion.
                Company.Fill(form, "txtCustPhoneNo", "9000000012", "txtCustName", "Ravi Rao");
                Line(form, "OB-A", 1);
                Line(form, "OB-B", 1);
                // Clearing the unit conversion cell of the second line makes the save fail on that
                // line only.
                grid.Rows[1].Cells["U_C"].Value = null;
                string failed = Text(form, "txtOrderNo");
                Assert.NotEmpty(failed);
                Save(form);
                // The save ends with a message containing "Error 7028".
                Said("Error 7028");
                // The first line was valid, yet neither it nor a header is stored.
                Assert.Equal(0, Lines(failed).Rows.Count);
                Assert.Equal(0, Db.Query(Con, "select * from APOS_OrderPrint where Order_No=@N", "@N", failed).Rows.Count);
                form.Close();
                // A booked order whose OB-B line is stored without its unit conversion: its modify fails.
                form = Open(login);
                string no = Book(form, "9000000011");
                // The stored OB-B line loses its unit conversion, so loading it for modify carries
                // the null into the save.
                Db.Execute(Con, "update APOS_OrderBooking set UC=NULL where Order_No=@N and Item_Code='OB-B'", "@N", no);
                Ui.Messages.Clear();
                Pick(form, "M-Modify", no);
                Save(form, "OBCASH", "50");
                Said("Error 7028");
                // The old quantities 2 and 3 stay, and the advance stays 100 instead of the 50 of
                // this modify.
                Assert.Equal(new[] { 2.0, 3.0 }, Lines(no).Rows.Cast<DataRow>().Select(r => (double)r["Quantity"]));
                Assert.Equal(100m, Header(no)["Advance_Amt"]);
            });
        }

        /// <summary>
        /// Deleting a line that carries a free line in modify removes both.
        /// </summary>
        [Fact]
        public void OrderModifyDeletesABilledLineWithItsFreeLine()
        {
            Run("OB11", login =>
            {
                OrderBooking form = Open(login);
                string no = Book(form, "9000000013");
                // The order carries a free OB-T that came with OB-B.
                const string columns = "Order_No,Prefix,Item_Description,Quantity,SubTotal,Discount_Percentage,Rate,VAT_Percentage,Discount,VAT,Taxable_Amt,NonTax_Amt,Tax_Code,NetAmount,SerialNo,POS_Code,DPOS,Date,Order_Status,Cust_Code,Item_Rate,Location,Session,Firm,Order_Type,VT,VT_Value,ST,ST_Value,MRP,ITYPE,CessPer,CessAmt,SalePerson,SPCommPer,SPCommAmt,Pur_Cost,APur_Cost,IBSuppCode,Pur_GST,SUOM,MUOM,UC,UnitType";
                // The free line copies the OB-B row under S_No 3, item OB-T, type Free and
                // FreeWith OB-B; the same columns are listed twice so each value goes to its own
                // column.
                Db.Execute(Con, "insert into APOS_OrderBooking(S_No,Item_Code,Type,FreeWith," + columns + ") select '3','OB-T','Free','OB-B'," + columns +
                    " from APOS_OrderBooking where Order_No=@N and Item_Code='OB-B'", "@N", no);
                Pick(form, "M-Modify", no);
                DataGridView grid = Ui.Find<DataGridView>(form, "dgvOE");
                // The picked order shows three rows: OB-A, OB-B and its free OB-T.
                Assert.Equal(3, grid.Rows.Count);
                // No on row 1, the OB-B line, deletes it and the OB-T free with it, leaving OB-A
                // at 200.00.
                RowHeader(form, 1, DialogResult.No);
                Assert.Equal(new[] { "OB-A" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Item_Code"].FormattedValue.ToString()));
                Assert.Equal("200.00", Text(form, "txtNAmount"));
                Save(form);
                Said("Order Modified Sucessfully");
                // After the save only the OB-A line is stored.
                Assert.Equal(new[] { "OB-A" }, Lines(no).Rows.Cast<DataRow>().Select(r => r["Item_Code"].ToString()));
            });
        }

        /// <summary>
        /// The scheme gives free lines for whole sets of 2 only, whatever the fraction in the
        /// quantity.
        /// </summary>
        [Fact]
        public void SchemeCountsOnlyWholeSetsOfAFractionalQuantity()
        {
            Run("OB12", login =>
            {
                OrderBooking form = Open(login);
                string loc = Ui.Field<string>(form, "defloc");
                // Free stock of 20 for OB-T at the booking location, so the free lines have stock.
                Db.Execute(Con, "update APOS_PurchaseMaster set Free_Qty=20 where Item_Code='OB-T' and Location=@L", "@L", loc);
                SaleBillingTests.Scheme(Con, "OBFSCH", "OBP", "OB-B", "OB-T"); // buy 2 OB-B, get 1 OB-T free
                try
                {
                    // DISCCHECK is called after the scheme is added so the window reads it.
                    Ui.Call(form, "DISCCHECK");
                    DataGridView grid = Ui.Find<DataGridView>(form, "dgvOE");
                    // Lists the free rows as "code quantity free-with" text.
                    Func<string[]> free = () => grid.Rows.Cast<DataGridViewRow>().Where(r => r.Cells["Item_Type"].FormattedValue.ToString() == "Free")
                        .Select(r => string.Join(" ", new[] { "Item_Code", "Item_Qty", "Free_With" }.Select(c => r.Cells[c].FormattedValue))).ToArray();
                    // 1.6 × 50 = 80.00; 1.6 holds no whole set of 2, so no free line.
                    Line(form, "OB-B", 1.6m); // a new line short of one set (1.6 is no set of 2): no free line, and the line is taken
                    Assert.Equal(new[] { "", "80.00" }, new[] { "txtCode", "txtNAmount" }.Select(n => Text(form, n)));
                    Assert.Empty(free());
                    // 1.6 + 2 = 3.6 on the same line, 180.00; 3.6 holds one set, so 1 free OB-T.
                    Line(form, "OB-B", 2);    // the line grows to 3.6: one whole set, a free line of 1 is added
                    Assert.Equal(new[] { "", "180.00" }, new[] { "txtCode", "txtNAmount" }.Select(n => Text(form, n)));
                    Assert.Equal(new[] { "OB-T 1 OB-B" }, free());
                    // 3.6 + 2 = 5.6, 280.00; two whole sets, so the free line grows to 2.
                    Line(form, "OB-B", 2);    // 5.6: two whole sets, the free line grows to 2
                    Assert.Equal(new[] { "", "280.00" }, new[] { "txtCode", "txtNAmount" }.Select(n => Text(form, n)));
                    Assert.Equal(new[] { "OB-T 2 OB-B" }, free());
                }
                finally
                {
                    // The scheme and the free stock are undone even when an assert above failed.
                    SaleBillingTests.DropScheme(Con, "OBFSCH");
                    Db.Execute(Con, "update APOS_PurchaseMaster set Free_Qty=0 where Item_Code='OB-T' and Location=@L", "@L", loc);
                }
            });
        }
    }
}
