using System;
using System.Linq;
using System.Windows.Forms;

namespace POS.Tests
{
    /// <summary>
    /// The test company. Inside Ui.Run, <c>Login login = Company.SignIn();</c> shows the main window signed in as
    /// User to Firm and Session (this financial year); the run's first call creates the company through
    /// Company > Create Company and its Save, as a user would. <c>Company.Open(login, "Company", "Session")</c> clicks a menu item.
    /// </summary>
    public static class Company
    {
        public const string Firm = "Test Traders", User = "admin", Password = "admin@123";
        public static readonly int StartYear = DateTime.Today.Month >= 4 ? DateTime.Today.Year : DateTime.Today.Year - 1;
        public static readonly string Session = StartYear + "-" + (StartYear + 1);
        private static bool created;

        public static Login SignIn(string session = null)
        {
            Login login = new Login();
            login.Show();
            Ui.Pump(100);
            if (!created)
            {
                Open(login, "Company", "Create Company");
                Form form = login.OwnedForms.Single(f => f is CreateCompany);
                Fill(form, "txtOrgainzationName", Firm, "txtAddress1", "12 Mall Road", "cmbCity", "Kanpur", "cmbState", "Uttar Pradesh",
                    "cmbCountry", "India", "txtMobNoO", "9876543210", "txtTIN", "09ABCDE1234F1Z5", "txtSession", Session,
                    "txtSuperUid", User, "txtSuperPwd", Password);
                Ui.Find<DateTimePicker>(form, "dateStart").Value = new DateTime(StartYear, 4, 1);
                Ui.Find<DateTimePicker>(form, "dateEnd").Value = new DateTime(StartYear + 1, 3, 31);
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Ui.Pump();
                created = true;
            }
            Fill(login, "txtUserId", User, "txtPassword", Password);
            Select(Ui.Find<ComboBox>(login, "cmbFirm"), Firm);
            Select(Ui.Find<ComboBox>(login, "cmbSession"), session ?? Session);
            Ui.Find<Button>(login, "btnSignIn").PerformClick();
            if (login.firm != Firm)
            {
                throw new InvalidOperationException("Sign-in failed (" + Ui.Find<ComboBox>(login, "cmbSession").Items.Count + " sessions listed): " + string.Join(" | ", Ui.Messages));
            }
            return login;
        }

        /// <summary>Clicks the item of that top menu of the main window.</summary>
        public static void Open(Login login, string menu, string item)
        {
            ToolStripMenuItem top = login.MainMenuStrip.Items.OfType<ToolStripMenuItem>().First(m => m.Text == menu);
            top.DropDownItems.OfType<ToolStripMenuItem>().First(m => m.Text == item).PerformClick();
            Ui.Pump();
        }

        /// <summary>Sets the text of the named controls: name, text, name, text …</summary>
        public static void Fill(Control root, params string[] nameText)
        {
            for (int i = 0; i < nameText.Length; i += 2)
            {
                Ui.Find<Control>(root, nameText[i]).Text = nameText[i + 1];
            }
        }

        private static void Select(ComboBox box, string text)
        {
            box.SelectedIndex = box.FindStringExact(text);
            Ui.Pump(50);
        }
    }
}
