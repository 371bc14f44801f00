/*
 * Drives the company and session screens end to end through the Ui and Db helpers. Each test signs
 * in, opens a menu form, fills its controls and clicks or calls a handler. It then checks the
 * messages captured in Ui.Messages and the rows written to the login and session databases.
 * Sessions to delete are inserted directly by SessionToDelete, which also points backups at /tmp/,
 * while new sessions go through the session form. Because Said searches the shared Ui.Messages
 * list, a test clears it before the action whose output it checks. Tests that change AUTO_Drive or
 * leave backup files set the drive back and delete the files before they end.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using POS.Class;
using Xunit;

namespace POS.Tests
{
    public class CompanySessionTests
    {
        /// <summary>
        /// Passes when any captured message contains the text, so the check holds even if other
        /// messages were shown around it.
        /// </summary>
        static void Said(string text) => Assert.Contains(Ui.Messages, m => m.Contains(text));

        /// <summary>
        /// Builds the session label stored in AUTO_Session; for example 2025 gives "2025-2026".
        /// </summary>
        static string Year(int start) => start + "-" + (start + 1);

        /// <summary>Opens Company > Session of a signed-in main window and types a session with its dates.</summary>
        static Form SessionForm(Login login, int start)
        {
            // Clears captured messages so later Said checks only see what this form shows.
            Ui.Messages.Clear();
            Company.Open(login, "Company", "Session");
            // Single throws unless the menu opened exactly one CreateDeleteSession, so each caller
            // works on one known form.
            Form form = login.OwnedForms.Single(f => f is CreateDeleteSession);
            Ui.Find<ComboBox>(form, "cmbSession").Text = Year(start);
            // Dates follow a first April to thirty-first March year; for example start 2026 gives
            // 1 Apr 2026 to 31 Mar 2027.
            Ui.Find<DateTimePicker>(form, "dateStart").Value = new DateTime(start, 4, 1);
            Ui.Find<DateTimePicker>(form, "dateEnd").Value = new DateTime(start + 1, 3, 31);
            return form;
        }

        [Fact]
        public void CreateCompanySavesFirmSessionAndSuperUser()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                // The main window title carries the session and firm in this fixed layout,
                // followed by text the test does not check.
                Assert.StartsWith("POS --" + Company.Session + " ->" + Company.Firm + "-@- ", login.Text);
                var con = Db.Login();
                Assert.Equal("09ABCDE1234F1Z5", Db.Query(con, "select TIN_No from AUTO_Firm where Company_Name=@F", "@F", Company.Firm).Rows[0][0]);
                DataRow ssn = Db.Query(con, "select SsnType,FileName,StartDate from AUTO_Session where Firm=@F and Session=@S", "@F", Company.Firm, "@S", Company.Session).Rows[0];
                // A session made with the company has type AS, the same type a session added to
                // the same database gets, while a session in a new database gets CN.
                Assert.Equal("AS", ssn["SsnType"]);
                Assert.Equal(new DateTime(Company.StartYear, 4, 1), Convert.ToDateTime(ssn["StartDate"]));
                DataRow user = Db.Query(con, "select Password,User_Level from AUTO_Login where User_Id=@U", "@U", Company.User).Rows[0];
                // The password is compared in the form produced by DataLAccess.Encrypt, not as
                // plain text.
                Assert.Equal(DataLAccess.Encrypt(Company.Password), user["Password"]);
                Assert.Equal("T", user["User_Level"]);
                // Creation also seeds the report path with the program folder, 93 APOS_Form rows
                // and a state row for code 09, so changing that seed data changes these checks.
                Assert.Equal(DataMAccess.ProgramFolder(), Db.Query(con, "select ReportPath from APOS_ReportPath").Rows[0][0]);
                Assert.Equal(93, Db.Query(con, "select Form_Name from APOS_Form").Rows.Count);
                Assert.True(Db.Query(con, "select State from AUTO_State where StateCode='09'").Rows.Count == 1);
                // Opening Create Company again once the database exists must show the refusal and
                // leave no visible CreateCompany form.
                Ui.Messages.Clear();
                Company.Open(login, "Company", "Create Company");
                Said("Database Already Exist");
                Assert.DoesNotContain(login.OwnedForms, f => f is CreateCompany && f.Visible);
            });
        }

        [Fact]
        public void CreateCompanyRefusesWrongInput()
        {
            Ui.Run(() =>
            {
                // The form is built directly rather than from the menu, so its validation runs
                // without a signed-in window.
                CreateCompany form = new CreateCompany();
                Ui.Messages.Clear();
                // Each step fixes the field that failed before and breaks the next one, so each
                // Save click meets a new validation message; every array alternates control names
                // and values for Company.Fill.
                foreach (string[] step in new[] {
                    new[] { "txtOrgainzationName", "" },
                    new[] { "txtOrgainzationName", "Other Firm", "txtMobNoO", "98765" },
                    new[] { "txtMobNoO", "9876543210", "txtTIN", "39ABCDE1234F1Z5" },
                    new[] { "txtTIN", "", "txtSuperUid", "" },
                    new[] { "txtSuperUid", "boss", "txtSuperPwd", "pw", "txtSession", "2025-2027" } })
                {
                    Company.Fill(form, step);
                    Ui.Call(form, "btnSave_Click", null, EventArgs.Empty);
                }
                Said("Organization Name Shouldn't Empty");
                Said("Mobile No. should be 10 digits");
                Said("Invalid GSTIN/UIN");
                Said("Super User Id and Password Shouldn't Empty");
                Said("The financial year should be in valid format");
                // No step may get as far as creating a company.
                Assert.DoesNotContain(Ui.Messages, m => m.Contains("Created"));
            });
        }

        [Fact]
        public void FinancialYearRunsFirstAprilToThirtyFirstMarch()
        {
            Ui.Run(() =>
            {
                CreateCompany form = new CreateCompany();
                DateTimePicker end = Ui.Find<DateTimePicker>(form, "dateEnd"), start = Ui.Find<DateTimePicker>(form, "dateStart");
                // Only the end picker is set; the handle check makes sure the two pickers are
                // separate controls, so setting one cannot move the other.
                end.Value = new DateTime(2026, 3, 31);
                Assert.NotEqual(start.Handle, end.Handle);
                // With the end date at 31 Mar 2026 the label 2025-2026 matches.
                Assert.True(form.ValidateFinancialYear("2025-2026"));
                // Each bad label is paired with part of its expected message: a short second year,
                // a reversed range, a span of two years, and a well-formed label that disagrees
                // with the 31 Mar 2026 end date.
                foreach (var (year, text) in new[] { ("2025-26", "yyyy-yyyy"), ("2026-2025", "greater than or equal"), ("2024-2026", "like 2015-2016"), ("2024-2025", "end date must be correct") })
                {
                    Assert.False(form.ValidateFinancialYear(year));
                    // Reads the newest message, tying each case to its own call.
                    Assert.Contains(text, Ui.Messages.Last());
                }
            });
        }

        [Fact]
        public void GstinMayBeAUin()
        {
            // A UIN-shaped value must be accepted as well as a GSTIN.
            Ui.Run(() => Assert.True(new CreateCompany().ValidateGSTIN("0717UNO00020UNE")));
        }

        [Fact]
        public void NewSessionAttachedToSameDatabaseCarriesSeries()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                int y = Company.StartYear;
                // Builds a prefix holding two-digit years; for example StartYear 2025 gives
                // INV/25-26/.
                string old = "INV/" + (y % 100) + "-" + ((y + 1) % 100) + "/";
                // Seeds a bill series in the current session's database whose number carries the
                // current year.
                Db.Execute(Db.Session(Company.Firm, Company.Session), "insert into APOS_Series_Master(OrderBill,Series_No,Current_No,POS_Code,Type,Firm,Session)values('Bill',@No,@No,'P1','Bill',@F,@S)",
                    "@No", old, "@F", Company.Firm, "@S", Company.Session);
                Form form = SessionForm(login, y + 1);
                // SINGLEFIRM attaches the new session to the same database, which the AS type
                // checked below confirms.
                Ui.Find<RadioButton>(form, "rbtnSINGLEFIRM").Checked = true;
                Ui.Find<Button>(form, "btnCREATESESSION").PerformClick();
                // Pump lets the UI work queued by the click run before messages and rows are
                // checked.
                Ui.Pump();
                Said("Session Saved Successfully");
                var con = Db.Login();
                Assert.Equal("AS", Db.Query(con, "select SsnType from AUTO_Session where Firm=@F and Session=@S", "@F", Company.Firm, "@S", Year(y + 1)).Rows[0][0]);
                DataRow series = Db.Query(Db.Session(Company.Firm, Year(y + 1)), "select Series_No,Current_No from APOS_Series_Master where Session=@S and OrderBill='Bill'", "@S", Year(y + 1)).Rows[0];
                // The series carried into the new session has its years moved on by one and its
                // current number reset to the prefix plus 1; for example INV/26-27/ and
                // INV/26-27/1.
                string now = "INV/" + ((y + 1) % 100) + "-" + ((y + 2) % 100) + "/";
                Assert.Equal(now, series["Series_No"]);
                Assert.Equal(now + "1", series["Current_No"]);
            });
        }

        [Fact]
        public void NewSessionInNewDatabaseCarriesDataOver()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                // Five years ahead keeps this label apart from the sessions other tests add at
                // StartYear plus 1, 10, 11 and 20.
                int y = Company.StartYear + 5;
                // A transaction type row in the current session must be copied into the new
                // database with the new session.
                Db.Execute(Db.Session(Company.Firm, Company.Session), "insert into APOS_Transaction_Type(Transaction_Type,Transaction_Description,LTrnType,Prefix,Reference_No,Session,Firm)values('GIN','Goods In','All','GI','000007',@S,@F)",
                    "@F", Company.Firm, "@S", Company.Session);
                Form form = SessionForm(login, y);
                // CreateNew puts the session in a separate database named by txtDBName.
                Ui.Find<RadioButton>(form, "rbtnCreateNew").Checked = true;
                Ui.Find<TextBox>(form, "txtDBName").Text = "POSS" + y;
                // Queues OK as the answer to the dialog the save brings up.
                Ui.Answer(DialogResult.OK);
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Ui.Pump();
                Said("Session Saved Successfully");
                DataRow ssn = Db.Query(Db.Login(), "select SsnType,FileName from AUTO_Session where Firm=@F and Session=@S", "@F", Company.Firm, "@S", Year(y)).Rows[0];
                // A new-database session is typed CN, and its FileName joined to the program
                // folder must name an existing file.
                Assert.Equal("CN", ssn["SsnType"]);
                Assert.True(File.Exists(DataMAccess.ProgramFolder() + ssn["FileName"]));
                var con = Db.Session(Company.Firm, Year(y));
                // The session connection must resolve to the new database, whose copied
                // transaction type carries the new session and whose city table is not empty.
                Assert.Equal("POSS" + y, con.Database);
                Assert.Equal(Year(y), Db.Query(con, "select Session from APOS_Transaction_Type where Transaction_Type='GIN'").Rows[0][0]);
                Assert.True(Db.Query(con, "select City from AUTO_City").Rows.Count > 0);
            });
        }

        /// <summary>Adds the session of year y, with backups going to /tmp/, and lists APOS_Billing as a table cleared by its type column: bills
        /// prefix1 (P1) and prefix2 (P2) are of type S, prefix3 (P1) of type R.</summary>
        static System.Data.SqlClient.SqlConnection SessionToDelete(int y, string prefix)
        {
            // Signs in once and closes the window so the company is in place before rows are added
            // directly.
            Company.SignIn().Close();
            // The session row is inserted typed AS with an empty FileName, and the test reaches
            // its data through the same Db.Session lookup as any other session.
            Db.Execute(Db.Login(), "insert into AUTO_Session(Session,Running_Date,StartDate,EndDate,SsnType,FileName,Status,Firm)values(@S,'01/04/2000',@Start,@End,'AS','','False',@F)",
                "@S", Year(y), "@Start", new DateTime(y, 4, 1), "@End", new DateTime(y + 1, 3, 31), "@F", Company.Firm);
            Db.Execute(Db.Login(), "update AUTO_Drive set Drive=@D", "@D", "/tmp/");   // AUTO_Drive.Drive holds 12 characters
            var data = Db.Session(Company.Firm, Year(y));
            // Registers APOS_Billing in AUTO_TransactionData under the given prefix, cleared by
            // its Type column, then adds three bills; the delete tests expect only the type R bill
            // to remain.
            Db.Execute(data, "insert into AUTO_TransactionData(Transaction_Data,Table_Name,TCName,Type,DPFM)values(@P,'APOS_Billing','Type','S','True'); insert into APOS_Billing(Bill_No,POS_Code,Type,Session,Firm)values(@B1,'P1','S',@S,@F),(@B2,'P2','S',@S,@F),(@B3,'P1','R',@S,@F)",
                "@P", prefix, "@B1", prefix + "1", "@B2", prefix + "2", "@B3", prefix + "3", "@S", Year(y), "@F", Company.Firm);
            // Returned so callers query and clean up the same session data after the delete.
            return data;
        }

        [Fact]
        public void DeleteSessionBacksUpDatabaseAndRemovesCurrentSessionOnly()
        {
            Ui.Run(() =>
            {
                // Ten years ahead keeps this session apart from those of other tests.
                int y = Company.StartYear + 10;
                var data = SessionToDelete(y, "TD");
                // Signs in to the session that will be deleted, because Delete refuses any other
                // session.
                Login login = Company.SignIn(Year(y));
                // The form starts with the company's start year, which differs from the signed-in
                // session, so the first Delete must be refused.
                Form form = SessionForm(login, Company.StartYear);
                Ui.Messages.Clear();
                Ui.Find<Button>(form, "btnDelete").PerformClick();
                Said("MUST BE EQUAL TO CURRENT SESSION");
                Ui.Find<ComboBox>(form, "cmbSession").Text = Year(y);
                Ui.Find<RadioButton>(form, "rbtnSINGLEFIRM").Checked = true;
                // Queues OK for the delete confirmation.
                Ui.Answer(DialogResult.OK);
                Ui.Find<Button>(form, "btnDelete").PerformClick();
                Ui.Pump();
                Said("Session Deleted Successfully for " + Company.Firm);
                Assert.Empty(Db.Query(Db.Login(), "select Session from AUTO_Session where Session=@S", "@S", Year(y)).Rows);
                // Only TD3, the type R bill, is left; the type S bills on both POS codes are
                // cleared.
                Assert.Equal(new[] { "TD3" }, Db.Query(data, "select Bill_No from APOS_Billing where Session=@S and Firm=@F", "@S", Year(y), "@F", Company.Firm).Rows.Cast<DataRow>().Select(r => r[0].ToString()));
                // Removes the leftover test rows and sets the drive back to .data plus the
                // separator, so later tests back up to the usual folder.
                Db.Execute(data, "delete from AUTO_TransactionData where Transaction_Data='TD'; delete from APOS_Billing where Bill_No='TD3'");
                Db.Execute(Db.Login(), "update AUTO_Drive set Drive=@D", "@D", ".data" + Path.DirectorySeparatorChar);
                // The delete must have written a POSLOGIN backup into /tmp/, and the files are
                // removed afterwards.
                string[] backups = Directory.GetFiles("/tmp/", "POSLOGIN*.bak");
                Assert.NotEmpty(backups);
                Array.ForEach(backups, File.Delete);
            });
        }

        [Fact]
        public void SessionFormRefusesWrongInput()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                // A year before the current session is refused as not after the current year.
                Form form = SessionForm(login, Company.StartYear - 1);
                Ui.Messages.Clear();
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Said("The new financial year must be after the current year");
                Ui.Find<ComboBox>(form, "cmbSession").Text = Company.Session;
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Said("Session Already Exist");
                // A label twenty years ahead with its start on 1 May instead of 1 April fails the
                // date check.
                Ui.Find<ComboBox>(form, "cmbSession").Text = Year(Company.StartYear + 20);
                Ui.Find<DateTimePicker>(form, "dateStart").Value = new DateTime(Company.StartYear + 20, 5, 1);
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Said("start date and end date must be correct");
                // With CreateNew chosen, an empty database name is refused before anything is
                // saved.
                Ui.Find<RadioButton>(form, "rbtnCreateNew").Checked = true;
                Ui.Find<TextBox>(form, "txtDBName").Text = "";
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Said("Database Name Shouldn't Empty");
                Ui.Find<ComboBox>(form, "cmbSession").Text = "";
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Said("Session Shouldn't Empty");
                // None of the attempts stored the session twenty years ahead.
                Assert.Empty(Db.Query(Db.Login(), "select Session from AUTO_Session where Session=@S", "@S", Year(Company.StartYear + 20)).Rows);
            });
        }

        [Fact]
        public void DeleteSessionForAllFirmsClearsListedTablesByType()
        {
            Ui.Run(() =>
            {
                int y = Company.StartYear + 11;
                var data = SessionToDelete(y, "TA");
                Login login = Company.SignIn(Year(y));
                // Unlike the single-firm test, the form already holds the signed-in session, so
                // this first Delete click goes through.
                Form form = SessionForm(login, y);
                Ui.Find<RadioButton>(form, "rbtnALLFIRM").Checked = true;
                Ui.Answer(DialogResult.OK);
                Ui.Find<Button>(form, "btnDelete").PerformClick();
                Ui.Pump();
                Said("Session Deleted Successfully for " + Company.Firm);
                // ALLFIRM gives the same result as the single-firm delete: only the type R bill
                // TA3 remains.
                Assert.Equal(new[] { "TA3" }, Db.Query(data, "select Bill_No from APOS_Billing where Session=@S and Firm=@F", "@S", Year(y), "@F", Company.Firm).Rows.Cast<DataRow>().Select(r => r[0].ToString()));
                Db.Execute(data, "delete from AUTO_TransactionData where Transaction_Data='TA'; delete from APOS_Billing where Bill_No='TA3'");
                Db.Execute(Db.Login(), "update AUTO_Drive set Drive=@D", "@D", ".data" + Path.DirectorySeparatorChar);
                // Removes the backups this delete wrote, after the drive has been set back.
                Array.ForEach(Directory.GetFiles("/tmp/", "POSLOGIN*.bak"), File.Delete);
            });
        }
    }
}
