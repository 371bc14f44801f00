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
        static void Said(string text) => Assert.Contains(Ui.Messages, m => m.Contains(text));

        static string Year(int start) => start + "-" + (start + 1);

        [Fact]
        public void CreateCompanySavesFirmSessionAndSuperUser()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                Assert.StartsWith("POS --" + Company.Session + " ->" + Company.Firm + "-@- ", login.Text);
                var con = Db.Login();
                Assert.Equal("09ABCDE1234F1Z5", Db.Query(con, "select TIN_No from AUTO_Firm where Company_Name=@F", "@F", Company.Firm).Rows[0][0]);
                DataRow ssn = Db.Query(con, "select SsnType,FileName,StartDate from AUTO_Session where Firm=@F and Session=@S", "@F", Company.Firm, "@S", Company.Session).Rows[0];
                Assert.Equal("AS", ssn["SsnType"]);
                Assert.Equal(new DateTime(Company.StartYear, 4, 1), Convert.ToDateTime(ssn["StartDate"]));
                DataRow user = Db.Query(con, "select Password,User_Level from AUTO_Login where User_Id=@U", "@U", Company.User).Rows[0];
                Assert.Equal(DataLAccess.Encrypt(Company.Password), user["Password"]);
                Assert.Equal("T", user["User_Level"]);
                Assert.Equal(AppDomain.CurrentDomain.BaseDirectory, Db.Query(con, "select ReportPath from APOS_ReportPath").Rows[0][0]);
                Assert.Equal(91, Db.Query(con, "select Form_Name from APOS_Form").Rows.Count);
                Assert.True(Db.Query(con, "select State from AUTO_State where StateCode='09'").Rows.Count == 1);
            });
        }

        [Fact]
        public void CreateCompanyRefusesWrongInput()
        {
            Ui.Run(() =>
            {
                CreateCompany form = new CreateCompany();
                Ui.Messages.Clear();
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
                end.Value = new DateTime(2026, 3, 31);
                Assert.NotEqual(start.Handle, end.Handle);
                Assert.True(form.ValidateFinancialYear("2025-2026"));
                foreach (var (year, text) in new[] { ("2025-26", "yyyy-yyyy"), ("2026-2025", "greater than or equal"), ("2024-2026", "like 2015-2016"), ("2024-2025", "end date must be correct") })
                {
                    Assert.False(form.ValidateFinancialYear(year));
                    Assert.Contains(text, Ui.Messages.Last());
                }
            });
        }

        [Fact]
        public void GstinNeedsStateCodeAndFifteenCharacters()
        {
            Ui.Run(() =>
            {
                CreateCompany form = new CreateCompany();
                Assert.True(form.ValidateGSTIN(""));
                Assert.True(form.ValidateGSTIN("09ABCDE1234F1Z5"));
                Assert.True(form.ValidateGSTIN("27abcde1234f1z5"));
                Assert.True(form.ValidateGSTIN("0717UNO00020UNE"));
                Assert.False(form.ValidateGSTIN("00ABCDE1234F1Z5"));
                Assert.False(form.ValidateGSTIN("39ABCDE1234F1Z5"));
                Assert.False(form.ValidateGSTIN("09ABCDE1234F1Z"));
                Assert.False(form.ValidateGSTIN("09ABCDE1234F1Z-"));
            });
        }
    }
}
