/*
 * Builds the Reports menu and the helpers its entries share. Four entries open their windows
 * directly; the rest go through Ask, whose OK handler hands the trimmed answers to a lambda that
 * feeds the report window's data method before the window is shown. PosDefault queries the till
 * table inside those lambdas, so it runs only after OK and uses the POS the user typed. Box turns
 * typed text into a ComboBox for methods whose parameters are controls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using POS.Report;

namespace POS
{
    /// <summary>
    /// The Reports menu. MonthlySaleReport, PROFITLOSS, TRADINGACCOUNT and SUPPLIERWISESALE read their firm and session
    /// from the owner's title. The report windows of POS.Report take their range from the window that
    /// opens them, which the program does not have: the menu asks for the range in a plain prompt,
    /// passes it with the firm and session through the window's own method, and shows the window.
    /// </summary>
    public partial class Login
    {
        partial void MenuReports()
        {
            const string R = "Reports";
            // Captured by every lambda below, so the default dates stay at the day the menu was
            // built.
            string today = DateTime.Today.ToString("dd/MM/yyyy");
            AddMenu(R, "Monthly Sale Report", (s, e) => ShowOwned(new MonthlySaleReport()));
            AddMenu(R, "Profit & Loss Account", (s, e) => ShowOwned(new PROFITLOSS()));
            AddMenu(R, "Trading Account", (s, e) => ShowOwned(new TRADINGACCOUNT()));
            AddMenu(R, "Supplier Wise Sale", (s, e) => ShowOwned(new SUPPLIERWISESALE()));
            AddMenu(R, "Profit & Loss Report", (s, e) =>
            {
                PROFITLOSSFORM f = new PROFITLOSSFORM();
                // This method takes firm before session, as do Trading Account, Employee Salary
                // and Enquiry Follow-up; the others pass session first, so check each method's
                // order.
                Ask(f, new[] { "From Date", "To Date" }, new[] { today, today }, v => f.DATA(v[0], v[1], firm, session));
            });
            AddMenu(R, "Trading Account Report", (s, e) =>
            {
                TRADINGACCFORM f = new TRADINGACCFORM();
                Ask(f, new[] { "From Date", "To Date" }, new[] { today, today }, v => f.DATA(v[0], v[1], firm, session));
            });
            AddMenu(R, "Bank Ledger", (s, e) =>
            {
                BANKLEDGERFORM f = new BANKLEDGERFORM();
                // The bank name goes first and the dates last, after session and firm.
                Ask(f, new[] { "Bank", "From Date", "To Date" }, new[] { "", today, today }, v => f.POSDATA(v[0], session, firm, v[1], v[2]));
            });
            AddMenu(R, "Coupon Detail", (s, e) =>
            {
                COUPONDETAILFORM f = new COUPONDETAILFORM();
                Ask(f, new[] { "Type (ALL/U/N)", "From Date", "To Date" }, new[] { "ALL", today, today }, v => f.DATA(v[0], v[1], v[2], session, firm));
            });
            AddMenu(R, "Department Summary", (s, e) =>
            {
                DEPTSUMMARYFORM f = new DEPTSUMMARYFORM();
                // PosDefault(v[0]) runs when OK is clicked; an empty or unknown POS yields "N".
                Ask(f, Range, new[] { "", today, today, "", "" }, v => f.SummaryData(v[0], v[1], v[2], v[3], v[4], session, firm, PosDefault(v[0])));
            });
            AddMenu(R, "Employee Salary", (s, e) =>
            {
                EMPSALARY f = new EMPSALARY();
                Ask(f, new[] { "From Date", "To Date", "From Employee", "To Employee", "Choice (ALL/ONE)" }, new[] { today, today, "", "", "ALL" }, v => f.GETDATA(v[0], v[1], v[2], v[3], firm, session, v[4]));
            });
            AddMenu(R, "E-Sale Report", (s, e) =>
            {
                ESaleReportForm f = new ESaleReportForm();
                // The single Date box v[1] fills both the first and the third argument, around the
                // POS v[0].
                Ask(f, new[] { "POS", "Date" }, new[] { "", today }, v => f.PDData(v[1], v[0], v[1], session, firm, PosDefault(v[0])));
            });
            AddMenu(R, "Expired Items", (s, e) =>
            {
                EXPIREDITEMFORM f = new EXPIREDITEMFORM();
                Ask(f, new[] { "Type (Between/Before)", "Location", "From Item", "To Item", "From Date", "To Date" }, new[] { "Between", "", "", "", today, today },
                    v => f.DATA(v[0], v[1], v[2], v[3], v[4], v[5], session, firm));
            });
            AddMenu(R, "Enquiry Follow-up", (s, e) =>
            {
                EnquiryFollowupForm f = new EnquiryFollowupForm();
                Ask(f, new[] { "From Date", "To Date", "Type (Enquiry/Followup)" }, new[] { today, today, "Enquiry" }, v => f.EFDATA(v[0], v[1], v[2], firm, session));
            });
            AddMenu(R, "GBC Stock", (s, e) =>
            {
                GBCSTOCKFORM f = new GBCSTOCKFORM();
                Ask(f, new[] { "Location", "From Group", "To Group", "Brand", "Category", "Date" }, new[] { "", "", "", "", "", today },
                    v => f.FIDATA(v[0], v[1], v[2], v[3], v[4], v[5], session, firm));
            });
            AddMenu(R, "Min-Max Stock", (s, e) =>
            {
                MINMAXSTOCKFORM f = new MINMAXSTOCKFORM();
                Ask(f, new[] { "Location", "From", "To", "Stock (MIN/MAX)", "Report Type" }, new[] { "", "", "", "MIN", "Item Code" },
                    v => f.DATA(v[0], v[1], v[2], session, firm, v[3], v[4]));
            });
            AddMenu(R, "Group Wise Item Sale", (s, e) =>
            {
                GroupWiseItemSaleReportForm f = new GroupWiseItemSaleReportForm();
                Ask(f, new[] { "POS", "From Date", "To Date", "Group", "Report Type (Summary/Detailed)" }, new[] { "", today, today, "", "Summary" },
                    v => f.GroupData(Box(v[0]), v[1], v[2], Box(v[3]), Box(v[4]), session, firm, PosDefault(v[0])));
            });
            AddMenu(R, "Item Sale History Bill Wise", (s, e) =>
            {
                ItemSaleHistoryBillWiseForm f = new ItemSaleHistoryBillWiseForm();
                // Eight boxes: the bill and code ranges travel as TextBoxes, and the POS and the
                // Y/N flag as ComboBoxes made by Box.
                Ask(f, new[] { "POS", "From Bill", "To Bill", "From Code", "To Code", "From Date", "To Date", "Dated (Y/N)" }, new[] { "", "", "", "", "", today, today, "Y" },
                    v => f.IUData(Box(v[0]), new TextBox { Text = v[1] }, new TextBox { Text = v[2] }, new TextBox { Text = v[3] }, new TextBox { Text = v[4] }, v[5], v[6], Box(v[7]), session, firm, PosDefault(v[0])));
            });
            AddMenu(R, "Item Summary", (s, e) =>
            {
                ItemSummaryForm f = new ItemSummaryForm();
                Ask(f, Range, new[] { "", today, today, "", "" }, v => f.SummaryData(v[0], v[1], v[2], v[3], v[4], session, firm, PosDefault(v[0])));
            });
            AddMenu(R, "Item Summary (E)", (s, e) =>
            {
                ItemSummaryFormE f = new ItemSummaryFormE();
                // Department Summary, Item Summary and this entry share Range and the same
                // argument order.
                Ask(f, Range, new[] { "", today, today, "", "" }, v => f.SummaryData(v[0], v[1], v[2], v[3], v[4], session, firm, PosDefault(v[0])));
            });
        }

        /// <summary>
        /// Five labels matched by the five-entry defaults of its three users; v[0] is also the POS
        /// handed to PosDefault.
        /// </summary>
        private static readonly string[] Range = { "POS", "From Date", "To Date", "From Code", "To Code" };

        /// <summary>
        /// The control is never added to a form; it only carries the text into methods whose
        /// parameter is a ComboBox.
        /// </summary>
        private static ComboBox Box(string text)
        {
            return new ComboBox { Text = text };
        }

        /// <summary>
        /// "Y" when the till is the firm's default one (its bills are matched on POS_Code), else "N"
        /// (matched on DPOS), read as MonthlySaleReport reads it.
        /// </summary>
        private string PosDefault(string pos)
        {
            DataLAccess dlac = new DataLAccess();
            dlac.CreateConnection(firm, session);
            // The typed POS name is passed as a parameter rather than joined into the SQL text;
            // only the first matching row is read.
            SqlDataAdapter da = new SqlDataAdapter("select PDEFAULT from AUTO_CDPOS where POSNAME=@POSNAME and Firm=@Firm", dlac.SqlCon);
            da.SelectCommand.Parameters.AddWithValue("@POSNAME", pos);
            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
            DataTable dt = new DataTable();
            // Fill opens the connection itself if it is closed and closes it again afterwards.
            da.Fill(dt);
            // No row gives "N"; a null PDEFAULT becomes an empty string, which is neither "Y" nor
            // "N".
            return dt.Rows.Count > 0 ? dt.Rows[0]["PDEFAULT"].ToString() : "N";
        }

        /// <summary>
        /// A prompt with one box per value (named "txt" and the label's letters, e.g. txtFromDate);
        /// OK passes the trimmed values and shows the report window inside the main window.
        /// </summary>
        private void Ask(Form report, string[] labels, string[] values, Action<string[]> pass)
        {
            // Height grows 30 pixels per label: five labels give 50 + 150 = 200, which leaves room
            // for the OK button at 15 + 150 = 165.
            Form ask = new Form { Name = "ReportPrompt", Text = report.Text, FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, ClientSize = new Size(400, 50 + 30 * labels.Length) };
            TextBox[] boxes = new TextBox[labels.Length];
            for (int i = 0; i < labels.Length; i++)
            {
                ask.Controls.Add(new Label { Text = labels[i], Location = new Point(12, 15 + 30 * i), AutoSize = true });
                // The name keeps only the letters before any '(': "Type (ALL/U/N)" gives txtType
                // and "Report Type (Summary/Detailed)" gives txtReportType. values must have at
                // least as many entries as labels.
                boxes[i] = new TextBox { Name = "txt" + new string(labels[i].TakeWhile(c => c != '(').Where(char.IsLetter).ToArray()), Text = values[i], Location = new Point(190, 12 + 30 * i), Width = 190 };
                ask.Controls.Add(boxes[i]);
            }
            // Placed one row below the last box, inside the extra 50 pixels of height.
            Button ok = new Button { Name = "btnOK", Text = "&OK", Location = new Point(305, 15 + 30 * labels.Length) };
            ok.Click += (s, e) =>
            {
                // The report gets its data before it is shown; if pass throws, the prompt stays
                // open and the report is not shown.
                pass(boxes.Select(b => b.Text.Trim()).ToArray());
                ask.Close();
                ShowChild(report);
            };
            ask.Controls.Add(ok);
            // Enter in any box clicks OK.
            ask.AcceptButton = ok;
            // Closing the prompt without OK never calls pass, and the report window is not shown.
            ShowOwned(ask);
        }
    }
}
