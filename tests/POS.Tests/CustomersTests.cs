/*
 * Exercises the customer screens and reports end to end. Tests open Customer Profile from the
 * signed-in window, create customers through Add and insert bills with Bill straight into the
 * session database. They then check stored rows, captured messages, the rows a report viewer
 * shows, or the requests recorded by one shared Gateway. Con follows Company.Firm and
 * Company.Session, so helpers and assertions read the database the forms write to. Saving a
 * customer checks a limit held in the form's tn field, so tests set it to 100 before saving.
 * Template replaces the SMS setup and clears the gateway's record, so it runs before the action
 * whose messages are checked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using SmsGateway;
using Xunit;

namespace POS.Tests
{
    public class CustomersTests
    {
        /// <summary>
        /// Evaluated on every access, so it always follows the current Company.Firm and
        /// Company.Session.
        /// </summary>
        static SqlConnection Con => Db.Session(Company.Firm, Company.Session);

        static void Said(string text) => Assert.Contains(Ui.Messages, m => m.Contains(text));

        /// <summary>
        /// Clears messages, opens the profile from the menu and takes the last CustomerProfile in
        /// OwnedForms, so a profile opened earlier in the same test is not picked.
        /// </summary>
        static CustomerProfile Profile(Login login)
        {
            Ui.Messages.Clear();
            Company.Open(login, "Customers", "Customer Profile");
            return login.OwnedForms.OfType<CustomerProfile>().Last();
        }

        /// <summary>Types a new customer and saves it; the plan limit is given by the test (100 customers).</summary>
        static void Add(CustomerProfile form, params string[] nameText)
        {
            // Starts from New so the fields typed next form a new record.
            Ui.Find<Button>(form, "btnNew").PerformClick();
            Company.Fill(form, nameText);
            // Sets tn after Fill and before Save so the limit check lets the customer through.
            form.tn = "100";
            // Typing a mobile number brings up a dialog during save; Add queues Cancel for it,
            // while the welcome test answers OK and then expects a message sent.
            if (nameText.Contains("txtMobileNo"))
            {
                Ui.Answer(DialogResult.Cancel);
            }
            Ui.Find<Button>(form, "btnSave").PerformClick();
            // Gives the save's queued work time to finish before the caller queries the database.
            Ui.Pump(100);
        }

        /// <summary>
        /// Takes the first customer with that name and throws if there is none, so each test uses
        /// names of its own.
        /// </summary>
        static string Code(string name) => Db.Query(Con, "select Cust_Code from APOS_Customer where Cust_Name=@N", "@N", name).Rows[0][0].ToString();

        static DataRow Customer(string name) => Db.Query(Con, "select * from APOS_Customer where Cust_Name=@N", "@N", name).Rows[0];

        /// <summary>The rows that a report form's viewer shows.</summary>
        static List<string> Shown(Form report) => ((DataGridView)Ui.Find<Control>(report, "crystalReportViewer1").Controls[0]).Rows.Cast<DataGridViewRow>()
            .Select(r => string.Join(",", r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)))).ToList();

        /// <summary>
        /// Writes one bill into three tables: a print header with the amount split into cash and
        /// customer credit, one billing line of quantity 2 at the full amount, and the
        /// customer-bill link. For example paid 100 and credit 50 give Amount 150, Cash 100 and
        /// Cust_Credit 50; a null session means the current one.
        /// </summary>
        static void Bill(string pos, string no, string cust, decimal paid, decimal credit, string status = "Active", string session = null, string item = "CU1")
        {
            // One parameter list is shared by all three inserts.
            object[] p = { "@P", pos, "@B", no, "@D", DateTime.Today, "@C", cust, "@A", paid + credit, "@Pd", paid, "@Cr", credit, "@St", status, "@S", session ?? Company.Session, "@F", Company.Firm, "@I", item };
            Db.Execute(Con, "insert into APOS_BillPrint(Bill_No,POS_Code,Date,Cust_Code,ConsCustCode,Amount,Cash,Credit_Card,Cust_Credit,Cheque,Transfer_Amt,Bill_Status,Session,Firm) values(@B,@P,@D,@C,@C,@A,@Pd,0,@Cr,0,0,@St,@S,@F)", p);
            Db.Execute(Con, "insert into APOS_Billing(S_No,Bill_No,POS_Code,DPOS,Date,Item_Code,Item_Description,Quantity,Rate,NetAmount,Location,Cust_Code,Bill_Status,Session,Firm) values('A1',@B,@P,@P,@D,@I,'Tea',2,@A,@A,'CUL',@C,@St,@S,@F)", p);
            Db.Execute(Con, "insert into APOS_CustBill(Bill_No,POS_Code,Cust_Code,Session,Firm) values(@B,@P,@C,@S,@F)", p);
        }

        /// <summary>
        /// Shared by every test in the class; Template clears what it recorded.
        /// </summary>
        static readonly Gateway gateway = new Gateway();

        /// <summary>An active template of that kind for the "Text" messages, sent to the gateway stand-in.</summary>
        static void Template(string kind, string text)
        {
            // Removes every SMS text and API row, then adds one active template of the given kind
            // and one enabled API whose URL points at the gateway with @MobileNo and @Message
            // placeholders; tests read these back as the to and text query values.
            Db.Execute(Con, "delete from AUTO_ConfigureSmsText; delete from AUTO_ConfigApi");
            Db.Insert(Con, "AUTO_ConfigureSmsText", "MessageType", "Text", "SMSType", kind, "SMSStatus", "Active", "SMSFirm", Company.Firm, "SMSText", text);
            Db.Insert(Con, "AUTO_ConfigApi", "MessageType", "Text", "APIType", kind, "IsEnabled", "1", "SMSAPI", gateway.Address + "send?to=@MobileNo&text=@Message");
            gateway.Clear();
        }

        [Fact]
        public void AddCustomerSavesProfileOpeningBalanceAndSendsWelcome()
        {
            Ui.Run(() =>
            {
                CustomerProfile form = Profile(Company.SignIn());
                // Set up after the profile opens and before the save, so only the welcome message
                // is recorded.
                Template("SMS Default", "Welcome {CustomerName} to {Firm}");
                string code = Ui.Find<ComboBox>(form, "cmbCustCode").Text;
                // New customer codes are CUST followed by four digits.
                Assert.Matches("^CUST[0-9]{4}$", code);
                Ui.Find<ComboBox>(form, "cmbOpnBalType").Text = "Cr";
                Company.Fill(form, "txtCName", "Ravindra Welcome", "txtMobileNo", "9876500011", "txtAddress", "12 Mall Road", "txtEmailId", "ravi.k@mail.com", "txtTIN", "09ABCDE1234F1Z5", "txtOpnBal", "150.50");
                form.tn = "100";
                // Answers OK to the dialog the save brings up for a mobile number.
                Ui.Answer(DialogResult.OK);
                Ui.Find<Button>(form, "btnSave").PerformClick();
                // A longer pump than Add uses, so the message request has finished before the
                // gateway is checked.
                Ui.Pump(300);
                Said("Customer Record Saved Successfully");
                DataRow c = Customer("Ravindra Welcome");
                // A new customer is saved with status Active.
                Assert.Equal(new object[] { code, "9876500011", "12 Mall Road", "Active" }, new[] { c["Cust_Code"], c["Cust_MobileNo"], c["Cust_Address"], c["Cust_Status"] });
                DataRow opn = Db.Query(Con, "select OpnBalType,OpnBal from AUTO_OpeningBalance where OpnSCCode=@C", "@C", code).Rows[0];
                Assert.Equal("Cr", opn["OpnBalType"]);
                // The opening balance is stored as the decimal 150.50 with type Cr.
                Assert.Equal(150.50m, opn["OpnBal"]);
                // {CustomerName} and {Firm} in the template are filled in, and exactly one request
                // goes to this number.
                Assert.Equal("Welcome Ravindra Welcome to " + Company.Firm, gateway.Messages.Single(m => m.Query["to"] == "9876500011").Query["text"]);
                // After the save the form proposes a fresh code.
                Assert.NotEqual(code, Ui.Find<ComboBox>(form, "cmbCustCode").Text);
            });
        }

        [Fact]
        public void NewCustomerEndsAtThePlanCheckOnAFreshDatabase()
        {
            Ui.Run(() =>
            {
                CustomerProfile form = Profile(Company.SignIn());
                Company.Fill(form, "txtCName", "Plan Less", "txtMobileNo", "9876500099");
                // tn is left unset here, so the save stops at the limit check and writes nothing.
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Said("You can't create more than");
                Assert.Empty(Db.Query(Con, "select Cust_Code from APOS_Customer where Cust_Name='Plan Less'").Rows);
            });
        }

        [Fact]
        public void SaveRefusesEmptyNameAndWrongMobileEmailPinOrGstin()
        {
            Ui.Run(() =>
            {
                CustomerProfile form = Profile(Company.SignIn());
                form.tn = "100";
                // Each entry fixes the previous bad field and types a new bad value; its last
                // element is not typed but names the control expected to have focus after Save.
                foreach (string[] wrong in new[] {
                    new[] { "txtCName", "", "txtCName" },
                    new[] { "txtCName", "Wrong Input", "txtPincode", "2080", "txtPincode" },
                    new[] { "txtPincode", "208001", "txtMobileNo", "98765", "txtMobileNo" },
                    new[] { "txtMobileNo", "9876543210", "txtEmailId", "no-at-sign", "txtEmailId" },
                    new[] { "txtEmailId", "", "txtTIN", "99ABCDE1234F1Z5", "txtTIN" } })
                {
                    Company.Fill(form, wrong.Take(wrong.Length - 1).ToArray());
                    Ui.Find<Button>(form, "btnSave").PerformClick();
                    // The failing field receiving focus is how each refusal is checked.
                    Assert.Equal(wrong.Last(), form.ActiveControl.Name);
                }
                Ui.Find<TextBox>(form, "txtValue").Text = "ten";
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Said("RunTime Error 40042");
                // None of these saves stored a customer named Wrong Input.
                Assert.Empty(Db.Query(Con, "select Cust_Code from APOS_Customer where Cust_Name='Wrong Input'").Rows);
            });
        }

        [Fact]
        public void FindCustomerThroughTheHelpListThenModifyIt()
        {
            Ui.Run(() =>
            {
                CustomerProfile form = Profile(Company.SignIn());
                Add(form, "txtCName", "Meena Joshi", "txtMobileNo", "9876500055");
                Add(form, "txtCName", "Mohan Lal", "txtMobileNo", "9876500066");
                // Opens the customer help list as a click on its picture would.
                Ui.Call(form, "pbCustHelp_Click", null, EventArgs.Empty);
                Ui.Pump();
                FormList list = form.OwnedForms.OfType<FormList>().Single();
                // A search followed by Return in the list's KeyDown handler picks the match and
                // loads it into the profile.
                Ui.Find<TextBox>(list, "txtSearch").Text = "Meena";
                Ui.Call(list, "FormList_KeyDown", null, new KeyEventArgs(Keys.Return));
                Ui.Pump();
                Assert.Equal("Meena Joshi", Ui.Find<TextBox>(form, "txtCName").Text);
                // Loading an existing customer selects rbtnCUSTM, and the next Save updates that
                // record instead of adding one.
                Assert.True(Ui.Find<RadioButton>(form, "rbtnCUSTM").Checked);
                Company.Fill(form, "txtAddress", "7 Canal Road", "txtMobileNo", "9876500077");
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Said("Customer Record Updated Successfully");
                DataRow c = Customer("Meena Joshi");
                Assert.Equal(new object[] { "7 Canal Road", "9876500077" }, new[] { c["Cust_Address"], c["Cust_MobileNo"] });
                // The other customer keeps its own mobile number after the update.
                Assert.Equal("9876500066", Customer("Mohan Lal")["Cust_MobileNo"]);
            });
        }

        [Fact]
        public void DeleteCustomerMarksItInactiveAndDropsItsOpeningBalance()
        {
            Ui.Run(() =>
            {
                CustomerProfile form = Profile(Company.SignIn());
                Add(form, "txtCName", "Going Away", "txtOpnBal", "40");
                string code = Code("Going Away");
                // Loads the customer by code into the form so Delete acts on it.
                form.PassValue(code);
                Ui.Answer(DialogResult.OK);
                Ui.Find<Button>(form, "btnDelete").PerformClick();
                // Delete keeps the customer row but marks it InActive, while its opening balance
                // row is removed.
                Assert.Equal("InActive", Customer("Going Away")["Cust_Status"]);
                Assert.Empty(Db.Query(Con, "select OpnBal from AUTO_OpeningBalance where OpnSCCode=@C", "@C", code).Rows);
            });
        }

        [Fact]
        public void CardNumberBelongsToOneActiveCustomer()
        {
            Ui.Run(() =>
            {
                CustomerProfile form = Profile(Company.SignIn());
                // A card number held by an active customer blocks a new customer using it, and
                // that customer is not saved.
                Add(form, "txtCName", "Card Owner", "txtIdentifier", "CARD-7");
                Add(form, "txtCName", "Card Copier", "txtIdentifier", "CARD-7");
                Said("CARD NO. ALREADY ASSIGNED TO ANOTHER CUSTOMER");
                Assert.Empty(Db.Query(Con, "select Cust_Code from APOS_Customer where Cust_Name='Card Copier'").Rows);
                Add(form, "txtCName", "Other Card", "txtIdentifier", "CARD-8");
                // Moving an existing customer onto a taken card is refused with a different
                // message and leaves the old card in place.
                form.PassValue(Code("Other Card"));
                Ui.Find<TextBox>(form, "txtIdentifier").Text = "CARD-7";
                Ui.Messages.Clear();
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Said("CARD ALREADY ASSIGNED TO ANOTHER USER");
                Assert.Equal("CARD-8", Customer("Other Card")["Cust_Identifier"]);
                // Once the owner is inactive the same save goes through, so a card is only blocked
                // by an active holder.
                Db.Execute(Con, "update APOS_Customer set Cust_Status='InActive' where Cust_Name='Card Owner'");
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Assert.Equal("CARD-7", Customer("Other Card")["Cust_Identifier"]);
            });
        }

        [Fact]
        public void OutstandingBalanceCountsThisSessionsBillsNotCancelledOnes()
        {
            Ui.Run(() =>
            {
                CustomerProfile form = Profile(Company.SignIn());
                Add(form, "txtCName", "Owing Customer");
                string code = Code("Owing Customer");
                // Only OB1 and OB2 count, since OB3 is cancelled and OB4 belongs to another
                // session: paid 100 + 20 = 120.00 and credit 50 + 30.25 = 80.25.
                Bill("OB", "OB1", code, 100, 50);
                Bill("OB", "OB2", code, 20, 30.25m);
                Bill("OB", "OB3", code, 500, 500, "Cancelled");
                Bill("OB", "OB4", code, 7, 7, "Active", "1999-2000");
                form.PassValue(code);
                Assert.Equal("120.00", Ui.Find<Label>(form, "label6").Text);
                Assert.Equal("80.25", Ui.Find<Label>(form, "label44").Text);
                // The bill history tab shows the same totals.
                Ui.Find<TabControl>(form, "tabControl1").SelectedTab = Ui.Find<TabPage>(form, "tbBillHistory");
                // Switching tabs must leave the totals unchanged.
                Assert.Equal(new[] { "120.00", "80.25" }, new[] { "label6", "label44" }.Select(l => Ui.Find<Label>(form, l).Text));
            });
        }

        [Fact]
        public void LocalityMasterAddsALocalityAndHandsItBack()
        {
            Ui.Run(() =>
            {
                CustomerProfile form = Profile(Company.SignIn());
                Ui.Call(form, "pbLocality_Click", null, EventArgs.Empty);
                LocalityMaster master = form.OwnedForms.OfType<LocalityMaster>().Single();
                // Saving with no locality typed is refused.
                Ui.Find<Button>(master, "btnSave").PerformClick();
                Said("Enter the locality");
                // The third entry repeats the first, so only two rows are stored and the duplicate
                // message appears.
                foreach (string area in new[] { "Civil Lines", "Swaroop Nagar", "Civil Lines" })
                {
                    Ui.Find<TextBox>(master, "txtArea").Text = area;
                    Ui.Find<Button>(master, "btnSave").PerformClick();
                }
                Said("Locality already exists");
                Assert.Equal(2, Db.Query(Con, "select Area from AUTO_Area where Area in ('Civil Lines','Swaroop Nagar') and Firm=@F", "@F", Company.Firm).Rows.Count);
                Ui.Find<Button>(master, "btnOK").PerformClick();
                // OK hands back the last locality saved, not the refused duplicate.
                Assert.Equal("Swaroop Nagar", Ui.Find<ComboBox>(form, "cmbLocality").Text);
            });
        }

        [Fact]
        public void GeographyMasterAddsACityWithStateAndCountryAndHandsItBack()
        {
            Ui.Run(() =>
            {
                CustomerProfile form = Profile(Company.SignIn());
                Ui.Call(form, "pbCity_Click", null, EventArgs.Empty);
                GeographyMaster master = form.OwnedForms.OfType<GeographyMaster>().Single();
                Company.Fill(master, "txtCity", "Agra");
                // A city without its state is refused.
                Ui.Find<Button>(master, "btnSave").PerformClick();
                Said("Enter the city and its state");
                // With state, state code and country filled, the city is stored exactly once.
                Company.Fill(master, "txtState", "Uttar Pradesh", "txtStateCode", "09", "txtCountry", "India");
                Ui.Find<Button>(master, "btnSave").PerformClick();
                Assert.Single(Db.Query(Con, "select City from AUTO_City where City='Agra' and State='Uttar Pradesh' and Country='India'").Rows);
                DataGridView grid = Ui.Find<DataGridView>(master, "dgvCITY");
                // Makes the new city's row current so OK copies its city, state, state code and
                // country into four profile controls.
                grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["City"].Value.ToString() == "Agra").Cells[0];
                Ui.Find<Button>(master, "btnOK").PerformClick();
                Assert.Equal(new[] { "Agra", "Uttar Pradesh", "09", "India" }, new[] { "cmbCity", "cmbState", "txtSCode", "cmbCountry" }.Select(n => Ui.Find<Control>(form, n).Text));
            });
        }

        [Fact]
        public void SummaryAndDetailReportsListTheActiveCustomers()
        {
            Ui.Run(() =>
            {
                CustomerProfile form = Profile(Company.SignIn());
                Add(form, "txtCName", "Summary One", "txtMobileNo", "9876500101", "txtIdentifier", "SUM-1");
                // The second customer is made inactive so both reports can be checked to leave it
                // out.
                Add(form, "txtCName", "Summary Gone");
                Db.Execute(Con, "update APOS_Customer set Cust_Status='InActive' where Cust_Name='Summary Gone'");
                string code = Code("Summary One");
                Bill("SU", "SU1", code, 60, 40);
                Ui.Call(form, "summaryToolStripMenuItem_Click", null, EventArgs.Empty);
                List<string> summary = Shown(Application.OpenForms.OfType<CustSummForm>().Single());
                // The summary row holds code, name, mobile, an empty column, a bill count of 1 and
                // the totals 100.00, 60.00 and 40.00 from the single bill.
                Assert.Contains(code + ",Summary One,9876500101,,1,100.00,60.00,40.00", summary);
                Assert.DoesNotContain(summary, r => r.Contains("Summary Gone"));
                Ui.Call(form, "detailToolStripMenuItem_Click", null, EventArgs.Empty);
                List<string> detail = Shown(Application.OpenForms.OfType<CustDetail>().Single());
                // The detail row starts with the code and includes the card number.
                Assert.Contains(detail, r => r.StartsWith(code + ",") && r.Contains("SUM-1"));
                Assert.DoesNotContain(detail, r => r.Contains("Summary Gone"));
            });
        }

        [Fact]
        public void MembershipSavedOnTheProfileShowsInTheMembershipReport()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                CustomerProfile form = Profile(login);
                // A join date three days back falls inside the five-day window given to the report
                // prompt.
                string joined = DateTime.Today.AddDays(-3).ToString("dd/MM/yyyy");
                // The first member is active on a 3 Month plan; the second is InActive and must
                // not appear.
                Add(form, "txtCName", "Gym Member", "cmbGCategory", "Gym", "txtGDay", "3", "cmbGTime", "Month", "cmbMEMSTATUS", "Active", "dateMEMJOIN", joined);
                Add(form, "txtCName", "Yoga Member", "cmbGCategory", "Yoga", "txtGDay", "1", "cmbGTime", "Year", "cmbMEMSTATUS", "InActive");
                Company.Open(login, "Customers", "Membership Report");
                Form prompt = login.OwnedForms.Single(f => f.Name == "ReportPrompt");
                Company.Fill(prompt, "txtDates", "WD", "txtFromDate", DateTime.Today.AddDays(-5).ToString("dd/MM/yyyy"), "txtStatus", "Active");
                Ui.Find<Button>(prompt, "btnOK").PerformClick();
                Ui.Pump();
                List<string> shown = Shown(Application.OpenForms.OfType<Report.CUSTOMERMEMBERSHIPFORM>().Single());
                // The row shows code, name, an empty column, category, the day count and time unit
                // joined as 3 Month, and the join date.
                Assert.Contains(shown, r => r.StartsWith(Code("Gym Member") + ",Gym Member,,Gym,3 Month," + joined));
                Assert.DoesNotContain(shown, r => r.Contains("Yoga Member"));
            });
        }

        [Fact]
        public void MembershipItemSaleReportListsCardHoldersLines()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                CustomerProfile form = Profile(login);
                Add(form, "txtCName", "Card Buyer", "txtIdentifier", "MEM-55");
                Add(form, "txtCName", "Plain Buyer");
                // Adds MI to APOS_SaleInfo; the report's POS list is then expected to offer it.
                Db.Execute(Con, "insert into APOS_SaleInfo(POS_Code,Firm,Bill_Type) values('MI',@F,'GT3-X')", "@F", Company.Firm);
                // Of four bills only MI1 should be listed: MI2 is for a customer without a card,
                // MI3 is cancelled and MI4 sells CU2 rather than the chosen CU1.
                Bill("MI", "MI1", Code("Card Buyer"), 80, 0);
                Bill("MI", "MI2", Code("Plain Buyer"), 90, 0);
                Bill("MI", "MI3", Code("Card Buyer"), 70, 0, "Cancelled");
                Bill("MI", "MI4", Code("Card Buyer"), 60, 0, item: "CU2");
                Db.Execute(Con, "insert into APOS_Item_Master(Item_Code,Description,POS_Code,Active,Firm) values('CU1','Tea','MI','Y',@F),('CU2','Coffee','MI','Y',@F)", "@F", Company.Firm);
                Company.Open(login, "Customers", "Membership Item Sale Report");
                Form choice = login.OwnedForms.OfType<CustomerMembershipItemSaleReport>().Single();
                Ui.Find<ComboBox>(choice, "cmbPOS").SelectedIndex = Ui.Find<ComboBox>(choice, "cmbPOS").FindStringExact("MI");
                // The item help list is searched for CU1, its row made current and Return pressed,
                // which fills the to-code box.
                Ui.Call(choice, "pbFICODE_Click", null, EventArgs.Empty);
                ListofUser list = Application.OpenForms.OfType<ListofUser>().Single();
                Ui.Find<TextBox>(list, "txtSearch").Text = "CU1";
                DataGridView items = Ui.Find<DataGridView>(list, "dgvHELP");
                items.CurrentCell = items.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[0].Value.ToString() == "CU1").Cells[0];
                Ui.Call(list, "dataGridView1_KeyDown", list, new KeyEventArgs(Keys.Return));
                Assert.Equal("CU1", Ui.Find<TextBox>(choice, "txtTOCODE").Text);
                Ui.Find<Button>(choice, "btnOK").PerformClick();
                Ui.Pump();
                // One line remains: item CU1, quantity 2.000 and amount 80.00, all from MI1.
                Assert.Equal(new[] { "CU1,Tea,2.000,80.00" }, Shown(Application.OpenForms.OfType<Report.CustomerMembershipItemSaleForm>().Single()));
            });
        }

        /// <summary>Opens a customer's bill history as billing's Bill History button does.</summary>
        static CustomerARR BillHistory(Login login, string pos, string name)
        {
            // Gives the POS the GT3-X bill type and a company name, and adds CU1 to the purchase
            // and item masters; the purchase row is inserted only if it is not already there, so
            // repeated calls are harmless.
            Db.Execute(Con, "insert into APOS_SaleInfo(POS_Code,Firm,Bill_Type,Company_Name) values(@P,@F,'GT3-X',@F)", "@P", pos, "@F", Company.Firm);
            Db.Execute(Con, "insert into APOS_PurchaseMaster(Item_Code,Location,Firm,Item_PrintName) select 'CU1','CUL',@F,'Tea' where not exists(select 1 from APOS_PurchaseMaster where Item_Code='CU1')", "@F", Company.Firm);
            Db.Execute(Con, "insert into APOS_Item_Master(Item_Code,POS_Code,Firm,Rate) values('CU1',@P,@F,10)", "@P", pos, "@F", Company.Firm);
            CustomerARR arr = new CustomerARR();
            // CustBill reads the customer code from a TextBox, so one is made holding the code.
            arr.CustBill(pos, new TextBox { Text = Code(name) }, Company.Session, Company.Firm);
            arr.Owner = login;
            arr.Show();
            Ui.Pump();
            return arr;
        }

        static string Printed(CustomerARR arr)
        {
            // Exports the ReportDocument held in the form's rd field to a temporary PDF and
            // returns the file as text, which the tests search for tab-separated lines.
            string file = Path.GetTempFileName();
            Ui.Field<ReportDocument>(arr, "rd").ExportToDisk(ExportFormatType.PortableDocFormat, file);
            return File.ReadAllText(file);
        }

        [Fact]
        public void BillHistoryListsTheCustomersBillsAndReprintsOneOrAll()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                Add(Profile(login), "txtCName", "Bill Holder", "txtMobileNo", "9876500111");
                Bill("BH", "BH1", Code("Bill Holder"), 100, 50);
                Bill("BH", "BH2", Code("Bill Holder"), 30, 0);
                Ui.Messages.Clear();
                CustomerARR arr = BillHistory(login, "BH", "Bill Holder");
                // Both of the customer's bills are listed.
                Assert.Equal(2, Ui.Find<DataGridView>(arr, "dgvBILL").Rows.Count);
                Assert.Equal("9876500111", Ui.Find<Label>(arr, "label10").Text);
                // PRINT uses the GT3-X report with BILLCOPY set to DUPLICATE and prints the chosen
                // bill, BH1.
                Ui.Find<Button>(arr, "btnPRINT").PerformClick();
                string bill = Printed(arr);
                Assert.Contains("REPORT\tGT3-X.rpt", bill);
                Assert.Contains("PARAMETER\tBILLCOPY\tDUPLICATE", bill);
                Assert.Contains("A1\tBH1\tBH\t", bill);
                // ALLPRINT covers every bill, so BH2 appears as well.
                Ui.Find<Button>(arr, "btnALLPRINT").PerformClick();
                Assert.Contains("A1\tBH2\tBH\t", Printed(arr));
                // No message appeared anywhere in the flow, since messages were cleared before the
                // history opened.
                Assert.Empty(Ui.Messages);
            });
        }

        [Fact]
        public void BillHistorySendsTheChosenBillByWhatsApp()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                Template("SMS Bill", "Your bill from {Firm}");
                Add(Profile(login), "txtCName", "Wa Customer", "txtMobileNo", "9876500222");
                Bill("WA", "WA1", Code("Wa Customer"), 45, 5);
                CustomerARR arr = BillHistory(login, "WA", "Wa Customer");
                Ui.Find<Button>(arr, "btnWHATSAPP").PerformClick();
                // Exactly one request reaches the gateway, addressed to the customer's number with
                // the filled-in template.
                Received sent = gateway.Messages.Single();
                Assert.Equal(new[] { "9876500222", "Your bill from " + Company.Firm }, new[] { sent.Query["to"], sent.Query["text"] });
                // The request body carries the bill, including its WA1 line.
                Assert.Contains("A1\tWA1\tWA\t", System.Text.Encoding.UTF8.GetString(sent.Body));
                // No PDF named after the bill and today's date is left in the working directory.
                Assert.False(File.Exists("WA1-Bill-" + DateTime.Today.ToString("dd MMMM yyyy") + ".pdf"));
            });
        }

        [Fact]
        public void GroupCreditIsSavedPerPos()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                // Creates two POS codes and one group so the credit grid has a GRC row.
                Db.Execute(Con, "insert into APOS_SaleInfo(POS_Code,Firm) values('CA',@F),('CB',@F); insert into APOS_Group_Master(GroupCode,Firm) values('GRC',@F)", "@F", Company.Firm);
                CustomerProfile form = Profile(login);
                Ui.Find<Button>(form, "btnNew").PerformClick();
                Ui.Find<TabControl>(form, "tabControl1").SelectedTab = Ui.Find<TabPage>(form, "tbGrpCatCredit");
                CheckedListBox pos = Ui.Find<CheckedListBox>(form, "checkedListBox1");
                pos.SetItemChecked(pos.Items.IndexOf("CB"), true);
                // Sets a credit limit of 500 for group GRC.
                Ui.Find<DataGridView>(form, "dataGridView5").Rows.Cast<DataGridViewRow>().Single(r => r.Cells[0].FormattedValue.ToString() == "GRC").Cells[1].Value = "500";
                Company.Fill(form, "txtCName", "Credit Holder");
                form.tn = "100";
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Ui.Pump(100);
                // Both CA and CB get a 500 row although only CB was checked, so a credit row is
                // written for each POS and not only for the checked one.
                Assert.Equal(new[] { "CA 500", "CB 500" }, Db.Query(Con, "select POS_Code,Credit_Limit from APOS_Customer_Credit where Customer_Code=@C and Description='GRC' and POS_Code in ('CA','CB') order by POS_Code", "@C", Code("Credit Holder"))
                    .Rows.Cast<DataRow>().Select(r => r[0] + " " + Convert.ToInt32(r[1])));
                // Reloading the customer shows the POS that was checked.
                Ui.Find<ComboBox>(form, "cmbCustCode").Text = Code("Credit Holder");
                // CA stays unchecked after the reload even though it also has a credit row.
                Assert.Equal(new[] { false, true }, new[] { "CA", "CB" }.Select(p => pos.GetItemChecked(pos.Items.IndexOf(p))));
            });
        }
    }
}
