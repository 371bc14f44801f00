using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using POS.Report;

namespace POS
{
    public partial class Login
    {
        /// <summary>
        /// Billing > Bill Operation (settle, undo a settlement, cancel, undo a cancellation),
        /// Billing Item History (which opens the item utilization report), Reprint Cancelled Bill and
        /// Voucher Print. The two print windows take their bill or voucher from the window that opens
        /// them, which the program does not have: the menu asks for them in a plain prompt.
        /// </summary>
        partial void MenuBillOperation()
        {
            AddMenu("Billing", "Bill Operation", (s, e) =>
            {
                BillOperation form = new BillOperation();
                form.LevelDATA(userlevel, userid);
                ShowChild(form);
            });
            AddMenu("Billing", "Billing Item History", (s, e) => ShowOwned(new BillingItemHistory()));
            AddMenu("Billing", "Reprint Cancelled Bill", (s, e) =>
            {
                RePrintCancelReport f = new RePrintCancelReport();
                AskBill(f, new[] { "POS", "Bill No", "Bill Date", "Bill Type" }, new[] { "", "", DateTime.Today.ToString("dd/MM/yyyy"), "A4" },
                    v => f.BILLNO(new ComboBox { Text = v[0] }, new ComboBox { Text = v[1] }, v[2], companycode, firm, "", "", "", "", v[3], session, firm, ""));
            });
            AddMenu("Billing", "Voucher Print", (s, e) =>
            {
                VoucherPrintForm f = new VoucherPrintForm();
                AskBill(f, new[] { "POS", "Voucher Date", "Voucher No", "Paper (THERMAL3/A4/A5)" }, new[] { "", DateTime.Today.ToString("dd/MM/yyyy"), "", "A4" },
                    v => f.DATA(new ComboBox { Text = v[0] }, v[1], new ComboBox { Text = v[2] }, new ComboBox { Text = v[3] }, session, firm, ""));
            });
        }

        /// <summary>
        /// A prompt (named BillPrompt) with one box per value, named "txt" and the label's letters
        /// (txtBillNo); OK passes the trimmed values and shows the print window inside the main window.
        /// </summary>
        private void AskBill(Form report, string[] labels, string[] values, Action<string[]> pass)
        {
            Form ask = new Form { Name = "BillPrompt", Text = report.Text, FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, ClientSize = new Size(380, 50 + 30 * labels.Length) };
            TextBox[] boxes = new TextBox[labels.Length];
            for (int i = 0; i < labels.Length; i++)
            {
                ask.Controls.Add(new Label { Text = labels[i], Location = new Point(12, 15 + 30 * i), AutoSize = true });
                boxes[i] = new TextBox { Name = "txt" + new string(labels[i].TakeWhile(c => c != '(').Where(char.IsLetter).ToArray()), Text = values[i], Location = new Point(160, 12 + 30 * i), Width = 200 };
                ask.Controls.Add(boxes[i]);
            }
            Button ok = new Button { Name = "btnOK", Text = "&OK", Location = new Point(285, 15 + 30 * labels.Length) };
            ok.Click += (s, e) =>
            {
                pass(boxes.Select(b => b.Text.Trim()).ToArray());
                ask.Close();
                ShowChild(report);
            };
            ask.Controls.Add(ok);
            ask.AcceptButton = ok;
            ShowOwned(ask);
        }
    }
}
