/*
 * Drives each SMS sender class and the invoice mail sender with the arguments their forms pass,
 * then checks what the shared Gateway received. Templates runs first in every SMS test: it signs
 * in, empties both configuration tables, writes one template row and one gateway URL row for each
 * kind, and clears the gateway log. Because of that order, Sent shows only the current test's
 * messages. Each body runs inside Ui.Run.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using POS.Class;
using SmsGateway;
using Xunit;

namespace POS.Tests
{
    /// <summary>
    /// The messaging classes, called with the arguments that their forms pass (POSBilling's GETSSMS, BillModify's
    /// modify and cancel), against the session database and the gateway stand-in whose address the AUTO_ConfigApi
    /// rows hold.
    /// </summary>
    public class MessagingTests
    {
        /// <summary>
        /// One Gateway serves every test in the class. Its Address builds the SMSAPI URLs, and its
        /// Messages log is cleared by Templates before each test sends anything.
        /// </summary>
        static readonly Gateway gateway = new Gateway();
        const string Text = "Text";
        static string F => Company.Firm;
        static string S => Company.Session;

        /// <summary>Signs in, then gives each kind (type, template, type, template …) an active template and an enabled gateway address.</summary>
        static SqlConnection Templates(params string[] kindText)
        {
            // Sign-in comes before the session connection because F and S read Company.Firm and
            // Company.Session.
            Company.SignIn();
            SqlConnection con = Db.Session(F, S);
            // Both tables are emptied, so a template left by an earlier test cannot be matched by
            // this one.
            Db.Execute(con, "delete from AUTO_ConfigureSmsText");
            Db.Execute(con, "delete from AUTO_ConfigApi");
            // Arguments are read in pairs (kind, template). An odd count makes kindText[i + 1]
            // throw IndexOutOfRangeException. For example, ("SMS Point", "Hi") writes one template
            // row and one API row.
            for (int i = 0; i < kindText.Length; i += 2)
            {
                Db.Insert(con, "AUTO_ConfigureSmsText", "MessageType", Text, "SMSType", kindText[i], "SMSStatus", "Active", "SMSFirm", F, "SMSText", kindText[i + 1]);
                Db.Insert(con, "AUTO_ConfigApi", "MessageType", Text, "APIType", kindText[i], "IsEnabled", "1", "SMSAPI", gateway.Address + "send?user=pos&to=@MobileNo&text=@Message");
            }
            // The log is cleared only after setup, so the assertions count sends made by the code
            // under test alone.
            gateway.Clear();
            return con;
        }

        /// <summary>What reached the gateway: "number: text" for each message.</summary>
        static string[] Sent() => gateway.Messages.Select(m => m.Query["to"] + ": " + m.Query["text"]).ToArray();

        [Fact]
        public void DefaultSmsGreetsCustomerByName()
        {
            Ui.Run(() =>
            {
                // {CustomerName} and {Firm} are filled in. The & in the text must come back whole
                // inside the "text" value rather than splitting the query.
                Templates("SMS Default", "Dear {CustomerName}, thank you for shopping at {Firm} & see you soon.");
                // On success SendSms returns "SMS SEND".
                Assert.Equal("SMS SEND", SENDSMS.SendSms("Ravi Kumar", "9876500001", Text, F, S));
                Assert.Equal(new[] { "9876500001: Dear Ravi Kumar, thank you for shopping at Test Traders & see you soon." }, Sent());
                Assert.Equal("pos", gateway.Messages[0].Query["user"]);
            });
        }

        [Fact]
        public void AmountSmsGivesBillNumberAndAmount()
        {
            Ui.Run(() =>
            {
                Templates("SMS Bill Amount", "Dear {CustomerName}, your bill {BillNo} at {Firm} is Rs {BillAmount}.");
                // Argument order is name, mobile, bill number, amount, type, firm, session.
                // {BillNo} and {BillAmount} take the third and fourth values as given, so
                // "1250.50" stays as written.
                SENDSMSAMT.SendSms("Asha", "9876500002", "B/101", "1250.50", Text, F, S);
                Assert.Equal(new[] { "9876500002: Dear Asha, your bill B/101 at Test Traders is Rs 1250.50." }, Sent());
            });
        }

        [Fact]
        public void PointSmsGivesPointsEarned()
        {
            Ui.Run(() =>
            {
                Templates("SMS Point", "{CustomerName}, you earned {Point} points at {Firm}.");
                // This sender takes mobile, points, name, in a different order from SENDSMS.
                // "12.50" arrives unformatted.
                SENDSPOINT.SendSms("9876500003", "12.50", "Asha", Text, F, S);
                Assert.Equal(new[] { "9876500003: Asha, you earned 12.50 points at Test Traders." }, Sent());
            });
        }

        [Fact]
        public void RedeemSmsGivesPointsRedeemed()
        {
            Ui.Run(() =>
            {
                Templates("SMS Redeem Point", "{CustomerName}, {RdmPoint} points redeemed at {Firm}.");
                SENDSMSRDMPOINT.SendSms("9876500004", "40", "Asha", Text, F, S);
                Assert.Equal(new[] { "9876500004: Asha, 40 points redeemed at Test Traders." }, Sent());
            });
        }

        [Fact]
        public void CardPointSmsGivesCardAndTotalPoints()
        {
            Ui.Run(() =>
            {
                Templates("SMS Card Point", "Dear {CustomerName}, your card {CardNo} holds {TotalPoint} points. {Firm}");
                // Argument order is name, card, total points, mobile.
                SENDCPOINTSMS.SendSms("Asha", "CARD-7", "152.5", "9876500005", Text, F, S);
                Assert.Equal(new[] { "9876500005: Dear Asha, your card CARD-7 holds 152.5 points. Test Traders" }, Sent());
            });
        }

        [Fact]
        public void AdminSmsTellOwnerOfBillModifyAndCancel()
        {
            Ui.Run(() =>
            {
                // Three admin kinds are configured at once. Each sender picks its own template by
                // kind, so the three messages come out in call order.
                Templates("SMS Bill Amount(Admin)", "{Firm}: bill {BillNo} of {CustomerName} Rs {BillAmount}",
                    "SMS Bill Modify Amount(Admin)", "{Firm}: bill {BillNo} of {CustomerName} changed {BillOldAmount} to {BillNewAmount}",
                    "SMS Bill Cancel Amount(Admin)", "{Firm}: bill {BillNo} of {CustomerName} cancelled, {BillOldAmount} to {BillNewAmount}");
                SENDSMSAMTADMIN.SendSms("Asha", "9000000001", "B/101", "1250.50", Text, F, S);
                // The modify sender takes the name from a TextBox. " Asha " comes out as "Asha",
                // so the text is trimmed before substitution.
                SENDSMSBMAMTADMIN.SendSms(new TextBox { Text = " Asha " }, "9000000001", "B/101", "1250.50", "990.00", Text, F, S);
                SENDSMSBCAMTADMIN.SendSms(new TextBox { Text = "Asha" }, "9000000001", "B/101", "990.00", "0.00", Text, F, S);
                Assert.Equal(new[]
                {
                    "9000000001: Test Traders: bill B/101 of Asha Rs 1250.50",
                    "9000000001: Test Traders: bill B/101 of Asha changed 1250.50 to 990.00",
                    "9000000001: Test Traders: bill B/101 of Asha cancelled, 990.00 to 0.00",
                }, Sent());
            });
        }

        [Fact]
        public void BlankNameBecomesCustomerExceptInBillAmountAdminSms()
        {
            Ui.Run(() =>
            {
                // Six kinds share the same "Hi {CustomerName}" template, so only the name
                // substitution differs between messages.
                Templates("SMS Default", "Hi {CustomerName}", "SMS Bill Amount", "Hi {CustomerName}", "SMS Point", "Hi {CustomerName}",
                    "SMS Redeem Point", "Hi {CustomerName}", "SMS Bill Modify Amount(Admin)", "Hi {CustomerName}", "SMS Bill Amount(Admin)", "Hi {CustomerName}");
                // The numbers 1 to 6 are the mobile numbers, which tell the messages apart in
                // Sent.
                SENDSMS.SendSms("", "1", Text, F, S);
                SENDSMSAMT.SendSms("", "2", "B/1", "10.00", Text, F, S);
                SENDSPOINT.SendSms("3", "1.00", "", Text, F, S);
                SENDSMSRDMPOINT.SendSms("4", "5", "", Text, F, S);
                // A whitespace-only TextBox counts as blank here, the same as an empty name
                // string.
                SENDSMSBMAMTADMIN.SendSms(new TextBox { Text = "  " }, "5", "B/1", "10.00", "9.00", Text, F, S);
                // The bill amount admin sender leaves the blank name empty, giving "Hi " rather
                // than "Hi Customer".
                SENDSMSAMTADMIN.SendSms("", "6", "B/1", "10.00", Text, F, S);
                Assert.Equal(new[] { "1: Hi Customer", "2: Hi Customer", "3: Hi Customer", "4: Hi Customer", "5: Hi Customer", "6: Hi " }, Sent());
            });
        }

        [Fact]
        public void NothingIsSentWithoutActiveTemplateEnabledGatewayOrAdminNumber()
        {
            Ui.Run(() =>
            {
                // Each later line breaks one condition and none of them may reach the gateway.
                // Those conditions are an inactive template, a disabled gateway, an empty admin
                // number, a different message type, and a firm mismatch.
                SqlConnection con = Templates("SMS Default", "Hi {CustomerName}", "SMS Point", "Hi {CustomerName}", "SMS Bill Amount(Admin)", "Hi");
                Db.Execute(con, "update AUTO_ConfigureSmsText set SMSStatus='Inactive' where SMSType='SMS Default'");
                Db.Execute(con, "update AUTO_ConfigApi set IsEnabled='0' where APIType='SMS Point'");
                Assert.Equal("SMS SEND", SENDSMS.SendSms("Asha", "1", Text, F, S));
                Assert.NotEqual("SMS SEND", SENDSPOINT.SendSms("2", "1.00", "Asha", Text, F, S));   // no enabled gateway: the send fails and says so
                SENDSMSAMTADMIN.SendSms("Asha", "", "B/1", "10.00", Text, F, S);
                SENDSMSAMTADMIN.SendSms("Asha", "3", "B/1", "10.00", "Whats App Automation", F, S);
                // Every template now belongs to another firm, so the send on the next line finds
                // no template for F.
                Db.Execute(con, "update AUTO_ConfigureSmsText set SMSFirm='Other Firm'");
                SENDSMSAMTADMIN.SendSms("Asha", "4", "B/1", "10.00", Text, F, S);
                Assert.Empty(gateway.Messages);
            });
        }

        [Fact]
        public void InvoiceMailExportsTheBillAndSendsNothingOffline()
        {
            Ui.Run(() =>
            {
                Company.SignIn();
                SqlConnection con = Db.Session(F, S);
                string date = DateTime.Today.ToString("dd/MM/yyyy");
                // The bill needs sale info, a customer, a bill print row and, for each line,
                // billing, purchase master and item master rows.
                Db.Insert(con, "APOS_SaleInfo", "POS_Code", "P1", "Firm", F, "Company_Name", F);
                Db.Insert(con, "APOS_Customer", "Cust_Code", "C9", "Cust_Name", "Asha", "Cust_MobileNo", "9876500001");
                Db.Insert(con, "APOS_BillPrint", "Bill_No", "M/12", "POS_Code", "P1", "Session", S, "Firm", F, "Date", DateTime.Today, "Amount", 300m);
                foreach (string[] item in new[] { new[] { "A10", "I2", "Tea" }, new[] { "A2", "I1", "Rice" } })
                {
                    Db.Insert(con, "APOS_Billing", "S_No", item[0], "Bill_No", "M/12", "POS_Code", "P1", "Session", S, "Firm", F, "Location", "L1",
                        "Item_Code", item[1], "Item_Description", item[2], "Cust_Code", "C9", "Date", DateTime.Today, "Quantity", 2m);
                    Db.Insert(con, "APOS_PurchaseMaster", "Item_Code", item[1], "Location", "L1", "Firm", F, "Item_PrintName", item[2]);
                    Db.Insert(con, "APOS_Item_Master", "Item_Code", item[1], "POS_Code", "P1", "Firm", F);
                }
                // The expected file name turns "M/12" into "M 12", adds the date as dd MMMM yyyy
                // and ends in .pdf. It is read from the working directory.
                string file = "M 12-" + DateTime.Today.ToString("dd MMMM yyyy") + ".pdf";
                // The default proxy is saved so the finally block can put it back for later tests.
                IWebProxy web = WebRequest.DefaultWebProxy;
                // The internet check goes to the stand-in, which serves no other host: no mail leaves the machine.
                WebRequest.DefaultWebProxy = new WebProxy(gateway.Address);
                gateway.Clear();
                try
                {
                    // The arguments are bill, date, firm, session, POS code, sender address,
                    // password, recipient, an empty value, the report name (GT3-B9, exported as
                    // GT3-B9.rpt) and the name shown as CSNAME.
                    Assert.Equal("MAIL SEND", SENDIM.SendMail("M/12", date, F, S, "P1", "shop@example.com", "pw", "asha@example.com", "", "GT3-B9", "Ravi"));
                    // The export is read as tab-separated text: a REPORT line first, PARAMETER
                    // lines, then data rows keyed by S_No.
                    string[] lines = File.ReadAllLines(file);
                    Assert.Equal("REPORT\tGT3-B9.rpt", lines[0]);
                    Assert.Contains("PARAMETER\tSNO\tDeveloped by Example Soft - 0000000000", lines);
                    Assert.Contains("PARAMETER\tCSNAME\tRavi", lines);
                    string[] rows = lines.Where(l => l.StartsWith("A2\t") || l.StartsWith("A10\t")).ToArray();
                    Assert.Equal(new[] { "A2", "A10" }, rows.Select(r => r.Split('\t')[0]));
                    // Exactly one request reached the gateway, and it is the internet check routed
                    // through the proxy. The mail itself never arrives there.
                    Assert.Equal("http://www.google.com/", gateway.Messages.Single().Target);
                }
                finally
                {
                    // The proxy is restored and the export deleted even when an assertion fails.
                    WebRequest.DefaultWebProxy = web;
                    File.Delete(file);
                }
            });
        }
    }
}
