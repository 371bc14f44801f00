using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace POS.Tests
{
    /// <summary>
    /// Each list opened as its callers open it (same constructor, mode, setter, Owner), a row
    /// picked, and what the opener receives through the method the list calls back.
    /// </summary>
    public class LookupListsTests
    {
        /// <summary>Stands in for the opening screen: records the calls the lists make on it.</summary>
        public class Opener : Form
        {
            /// <summary>
            /// Entries look like "PassValue1 LUI2|Red Pencil": the method name, a space, then the
            /// arguments joined with '|'.
            /// </summary>
            public readonly List<string> Received = new List<string>();
            /// <summary>
            /// Only txtCode is named and added to Controls; the other boxes are handed to list data
            /// calls directly.
            /// </summary>
            public TextBox txtCode = new TextBox { Name = "txtCode" }, txtMRP = new TextBox(), txtBillNo = new TextBox(), txtCard = new TextBox();
            public Opener() { Controls.Add(txtCode); }
            public void PassValue(string code) { Received.Add("PassValue " + code); }
            public void PassValue1(string code, string name) { Received.Add("PassValue1 " + code + "|" + name); }
            public void PassFSPCode(string p) { Received.Add("PassFSPCode " + p); }
            public void PassRate(string rate) { Received.Add("PassRate " + rate); }
            public void PassMRP(string mrp) { Received.Add("PassMRP " + mrp); }
            public void PassSnoDetail(string sno) { Received.Add("PassSnoDetail " + sno); }
            /// <summary>
            /// Joins every value with '|', so a caller can split the entry back into its values and
            /// count them.
            /// </summary>
            public void PassMS(params string[] values) { Received.Add("PassMS " + string.Join("|", values)); }
        }

        /// <summary>
        /// The opener is shown before any list opens, so that list can disable it and later enable
        /// it again.
        /// </summary>
        private static Opener Open(out Login login)
        {
            login = Company.SignIn();
            Opener opener = new Opener();
            opener.Show();
            return opener;
        }

        /// <summary>
        /// The form is passed as sender, then messages are pumped so closing and re-enabling happen
        /// before the caller's assertions.
        /// </summary>
        private static void Key(Form form, string handler, Keys key)
        {
            Ui.Call(form, handler, form, new KeyEventArgs(key));
            Ui.Pump(100);
        }

        private static void Rows(string sql, params object[] nameValues)
        {
            Db.Execute(Db.Session(Company.Firm, Company.Session), sql, nameValues);
        }

        [Fact]
        public void FormListHandsChosenCustomerToOpener()
        {
            Ui.Run(() =>
            {
                Opener opener = Open(out Login login);
                Rows("delete from APOS_Customer where Cust_Code in ('FLC1','FLC2','FLC3')");
                // All three numbers begin 98111; FLC3 is the only one marked InActive.
                Rows("insert into APOS_Customer(Cust_Code,Cust_Name,Cust_MobileNo,Cust_City,Cust_Status) values('FLC1','Asha Rao','9811100001','Kanpur','Active'),('FLC2','Ravi Kumar','9811100002','Kanpur','Active'),('FLC3','Asha Old','9811100003','Kanpur','InActive')");
                FormList list = new FormList(opener);
                list.TXTSPDATA("CI POS Billing", login.firm, login.session);
                list.Owner = opener;
                list.Show();
                Ui.Pump();
                // Showing the list disables its opener.
                Assert.False(opener.Enabled);
                Ui.Find<TextBox>(list, "txtSearch").Text = "98111";
                DataGridView grid = Ui.Find<DataGridView>(list, "dgvList");
                // The search text "98111" matches every mobile number, but the inactive FLC3 is
                // not listed.
                Assert.Equal(new[] { "FLC1", "FLC2" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value.ToString()).OrderBy(c => c));
                // "Ravi" narrows the list to FLC2, and Return hands that row's code to PassValue.
                Ui.Find<TextBox>(list, "txtSearch").Text = "Ravi";
                Key(list, "FormList_KeyDown", Keys.Return);
                Assert.Equal(new[] { "PassValue FLC2" }, opener.Received);
                Assert.True(opener.Enabled);
                // Either outcome counts as closed: disposed or hidden.
                Assert.True(list.IsDisposed || !list.Visible);
            });
        }

        [Fact]
        public void FormListSalesPersonModeHandsIdToFromBox()
        {
            Ui.Run(() =>
            {
                Opener opener = Open(out Login login);
                Rows("delete from AUTO_Employee where Employee_Id in ('FLE1','FLE2')");
                // FLE1 is a Sales Person and FLE2 a Cashier; both names contain "M".
                Rows("insert into AUTO_Employee(Employee_Id,Employee_Name,Designation_Name,Status) values('FLE1','Meena Salesperson','Sales Person','Active'),('FLE2','Mohan Cashier','Cashier','Active')");
                FormList list = new FormList(opener);
                list.TXTSPDATA("SPOE FSP", login.firm, login.session);
                list.Owner = opener;
                list.Show();
                Ui.Pump();
                Ui.Find<TextBox>(list, "txtSearch").Text = "M";
                DataGridView grid = Ui.Find<DataGridView>(list, "dgvList");
                // Only the sales person is listed in this mode.
                Assert.Equal(new[] { "FLE1" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value.ToString()));
                // A double-click on row 0 picks it as Return does, but the code goes to
                // PassFSPCode.
                Ui.Call(list, "dgvList_CellDoubleClick", grid, new DataGridViewCellEventArgs(0, 0));
                Assert.Equal(new[] { "PassFSPCode FLE1" }, opener.Received);
                Assert.True(opener.Enabled);
            });
        }

        [Fact]
        public void RateListHandsChosenRateToOpener()
        {
            Ui.Run(() =>
            {
                Opener opener = Open(out Login login);
                Rows("delete from APOS_TempRate where Item_Code='RLI1'");
                // Item RLI1 has MRP 120 and rates 110, 105 and 100.
                Rows("insert into APOS_TempRate(Item_Code,MRP,Rate_F,Rate_S,Rate_T,POS_Code,Location,Firm,QOH) values('RLI1','120','110','105','100','P1','L1',@Firm,'5')", "@Firm", login.firm);
                opener.txtCode.Text = "RLI1";
                opener.txtMRP.Text = "120";
                RATELIST list = new RATELIST(opener);
                list.DATA(opener.txtCode, opener.txtMRP, "P1", "L1", login.firm, login.session, "POS Billing");
                list.Owner = opener;
                // Starts true so the assertion below fails only if the check inside actually ran
                // and found the opener enabled.
                bool disabled = true;
                // ShowDialog blocks, so the checks are queued beforehand and run on the dialog's
                // own message loop; the finally closes the list so ShowDialog returns even if a
                // check throws.
                opener.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        Ui.Pump();
                        disabled = !opener.Enabled;
                        DataGridView grid = Ui.Find<DataGridView>(list, "dgvRATE");
                        // The second row is picked; the rate passed back is expected to be 105.
                        grid.CurrentCell = grid.Rows[1].Cells[0];
                        Key(list, "RATELIST_KeyDown", Keys.Return);
                    }
                    finally
                    {
                        list.Close();
                    }
                }));
                list.ShowDialog();
                Assert.True(disabled);
                // Compared as a number, so the test does not depend on how the rate text is
                // formatted.
                Assert.Equal(105, Convert.ToDouble(opener.Received.Single().Substring("PassRate ".Length)));
                Assert.True(opener.Enabled);
            });
        }

        [Fact]
        public void MrpListShowsItemMrpsAndHandsChosenOne()
        {
            Ui.Run(() =>
            {
                Opener opener = Open(out Login login);
                Rows("delete from APOS_TempRate where Item_Code='MLI1'");
                // Two rows at till P1 (MRP 120 and 150) and one at P2 (99); a list for P1 shows
                // two.
                Rows("insert into APOS_TempRate(Item_Code,MRP,Rate_F,Rate_S,Rate_T,POS_Code,Location,Firm,QOH) values('MLI1','120','110','0','0','P1','L1',@Firm,'5'),('MLI1','150','140','0','0','P1','L1',@Firm,'2'),('MLI1','99','90','0','0','P2','L1',@Firm,'1')", "@Firm", login.firm);
                opener.txtCode.Text = "MLI1";
                MRPLIST list = new MRPLIST(opener);
                list.DATA(opener.txtCode, "P1", "L1", login.firm, login.session, "POS Billing");
                list.Owner = opener;
                list.Show();
                Ui.Pump();
                Assert.False(opener.Enabled);
                DataGridView grid = Ui.Find<DataGridView>(list, "dgvMRP");
                Assert.Equal(2, grid.Rows.Count);
                // The row is picked by its MRP value, not by its position.
                grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => Convert.ToDouble(r.Cells["MRP"].Value) == 150).Cells[0];
                Key(list, "MRPLIST_KeyDown", Keys.Return);
                Assert.Single(opener.Received);
                Assert.Equal(150, Convert.ToDouble(opener.Received[0].Substring("PassMRP ".Length)));
                Assert.True(opener.Enabled);
            });
        }

        [Fact]
        public void MsModeHandsTendersToOpenerAndStaysOpenForIt()
        {
            Ui.Run(() =>
            {
                Opener opener = Open(out Login login);
                opener.txtBillNo.Text = "B101";
                MSMODE ms = new MSMODE(opener);
                // The bill total is 915.00, so cash 500 plus UPI 415 leaves a balance of 0.00.
                ms.DATA("PB", opener.txtBillNo, "915.00", opener.txtCard, opener.txtCode, new Label(), "0", "False", "False", 1, "P1", "L1", login.session, login.firm, "0.00");
                ms.Owner = opener;
                ms.Show();
                Ui.Pump();
                Assert.False(opener.Enabled);
                Ui.Find<TextBox>(ms, "txtCash").Text = "500";
                Ui.Find<TextBox>(ms, "txtUPI").Text = "415";
                Assert.Equal("0.00", Ui.Find<Label>(ms, "lblBalance").Text);
                Ui.Find<Button>(ms, "btnOK").PerformClick();
                string[] passed = opener.Received.Single().Substring("PassMS ".Length).Split('|');
                // The callback carries 26 values; cash is the first and UPI the twentieth.
                Assert.Equal(26, passed.Length);
                Assert.Equal("500.00", passed[0]);
                Assert.Equal("415.00", passed[19]);
                Assert.Equal("0.00", passed[1]);
                Assert.True(opener.Enabled);
                // After OK the tender window stays open under the name MSMODE, and closing it
                // keeps the opener enabled.
                Assert.Same(ms, Application.OpenForms["MSMODE"]);
                ((MSMODE)Application.OpenForms["MSMODE"]).Close();
                Assert.True(opener.Enabled);
            });
        }

        [Fact]
        public void SerialNoHandsEnteredSerialAndRefusesEmpty()
        {
            Ui.Run(() =>
            {
                Opener opener = Open(out Login login);
                SerialNo sno = new SerialNo(opener);
                // SN-1 is the serial the box starts with.
                sno.SSNODATA("PB", "SN-1");
                sno.Owner = opener;
                sno.Show();
                Ui.Pump();
                Assert.False(opener.Enabled);
                TextBox box = Ui.Find<TextBox>(sno, "txtSerialNo");
                Assert.Equal("SN-1", box.Text);
                box.Text = "";
                // Cleared right before the click, so only that click's message is checked.
                Ui.Messages.Clear();
                Ui.Find<Button>(sno, "btnOK").PerformClick();
                Ui.Pump();
                Assert.Contains(Ui.Messages, m => m.Contains("Serial No. Shouldn't Empty"));
                // An empty serial is refused and nothing is passed back.
                Assert.Empty(opener.Received);
                box.Text = "SN-2";
                Ui.Find<Button>(sno, "btnOK").PerformClick();
                Assert.Equal(new[] { "PassSnoDetail SN-2" }, opener.Received);
                Assert.True(opener.Enabled);
            });
        }

        [Fact]
        public void ListofUserItemCodeHandsCodeAndNameToBilling()
        {
            Ui.Run(() =>
            {
                Opener opener = Open(out Login login);
                Rows("delete from APOS_Item_Master where Item_Code in ('LUI1','LUI2')");
                Rows("insert into APOS_Item_Master(Item_Code,Description,POS_Code,Active,Firm) values('LUI1','Blue Pen','P1','Y',@Firm),('LUI2','Red Pencil','P1','Y',@Firm)", "@Firm", login.firm);
                ListofUser list = new ListofUser(opener);
                list.TXTAData("Code", "P1", login.firm, login.session);
                list.Owner = opener;
                list.Show();
                Ui.Pump();
                Assert.False(opener.Enabled);
                // The first argument of TXTAData becomes the list's title.
                Assert.Equal("Code", list.Text);
                Ui.Find<TextBox>(list, "txtSearch").Text = "LUI2";
                DataGridView grid = Ui.Find<DataGridView>(list, "dgvHELP");
                // Searching "LUI2" leaves one row.
                Assert.Equal(1, grid.Rows.Count);
                grid.CurrentCell = grid.Rows[0].Cells[0];
                // Both the current cell and the row selection are set before Return is sent.
                grid.Rows[0].Selected = true;
                Key(list, "dataGridView1_KeyDown", Keys.Return);
                Assert.Equal(new[] { "PassValue1 LUI2|Red Pencil" }, opener.Received);
                Assert.True(opener.Enabled);
            });
        }

        [Fact]
        public void ListofUserEscapeGivesOpenerItsWindowBack()
        {
            Ui.Run(() =>
            {
                Opener opener = Open(out Login login);
                ListofUser list = new ListofUser(opener);
                list.TXTAData("Code", "P1", login.firm, login.session);
                list.Owner = opener;
                list.Show();
                Ui.Pump();
                // Escape closes the list without passing anything back, and the opener gets its
                // window back.
                Key(list, "ListofUser_KeyDown", Keys.Escape);
                Assert.True(opener.Enabled);
                Assert.True(list.IsDisposed || !list.Visible);
                Assert.Empty(opener.Received);
            });
        }

        [Fact]
        public void SearchSerialNoFindsBillsOfSerialRange()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                Rows("delete from APOS_Billing where Bill_No='SSB1'");
                Rows("delete from APOS_BillPrint where Bill_No='SSB1'");
                // Both rows are dated today, and the bill is marked Billed.
                Rows("insert into APOS_BillPrint(Bill_No,Date,Amount,Bill_Status) values('SSB1',@Date,'250.00','Billed')", "@Date", DateTime.Today);
                // SER-0007 lies inside the range SER-0001 to SER-0009 searched below.
                Rows("insert into APOS_Billing(Bill_No,Date,Item_Code,Item_Description,SerialNo,NetAmount) values('SSB1',@Date,'LUI1','Blue Pen','SER-0007','250.00')", "@Date", DateTime.Today);
                Company.Open(login, "Billing", "Search Serial No.");
                Form form = login.OwnedForms.Single(f => f is SearchSerialNo);
                Company.Fill(form, "txtFrmSerialNo", "SER-0001", "txtToSerialNo", "SER-0009");
                Ui.Find<Button>(form, "btnSEARCH").PerformClick();
                DataTable bills = (DataTable)Ui.Find<DataGrid>(form, "dgvSEARCHSERIAL").DataSource;
                // The result column is headed "Bill No.", and the range matches exactly one bill.
                Assert.Equal("SSB1", bills.Rows.Cast<DataRow>().Single()["Bill No."]);
            });
        }
    }
}
