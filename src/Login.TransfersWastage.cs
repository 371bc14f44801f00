using System;
using System.Drawing;
using System.Windows.Forms;
using POS.Report;

namespace POS
{
    public partial class Login
    {
        /// <summary>
        /// Transfers > Transfer Issue, Transfer Receipt and Internal Transfer (inside the main window,
        /// whose title they read), Wastage (owned by the main window) and Transfer Receipt Detail (the
        /// report of a location's receipts between two dates, asked for first).
        /// </summary>
        partial void MenuTransfersWastage()
        {
            AddMenu("Transfers", "Transfer Issue", (s, e) =>
            {
                TransferIssue form = new TransferIssue();
                form.LevelDATA(userlevel, userid);
                ShowChild(form);
            });
            AddMenu("Transfers", "Transfer Receipt", (s, e) =>
            {
                Transfer_Receipt form = new Transfer_Receipt();
                form.LevelDATA(userlevel, userid);
                ShowChild(form);
            });
            AddMenu("Transfers", "Internal Transfer", (s, e) => ShowChild(new Transfer_Internal()));
            AddMenu("Transfers", "Wastage", (s, e) =>
            {
                Wastage form = new Wastage();
                form.LevelDATA(userlevel, userid);
                ShowOwned(form);
            });
            AddMenu("Transfers", "Transfer Receipt Detail", (s, e) =>
            {
                string today = DateTime.Today.ToString("dd/MM/yyyy");
                AskTransferRange(new[] { "Location", "From Date", "To Date" }, new[] { "", today, today }, v =>
                {
                    TRANSFERRECEIPTDETAIL form = new TRANSFERRECEIPTDETAIL();
                    form.DATA(v[0], v[1], v[2], session, firm);
                    ShowChild(form);
                });
            });
        }

        /// <summary>
        /// A prompt with one box per value (named "txt" and the label's letters, e.g. txtFromDate); OK
        /// passes the trimmed values on. The report has no screen of the program that asks for them.
        /// </summary>
        private void AskTransferRange(string[] labels, string[] values, Action<string[]> pass)
        {
            Form ask = new Form { Name = "TransferRangePrompt", Text = "Transfer Receipt Detail", FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = new Size(380, 50 + 30 * labels.Length) };
            TextBox[] boxes = new TextBox[labels.Length];
            for (int i = 0; i < labels.Length; i++)
            {
                ask.Controls.Add(new Label { Text = labels[i], Location = new Point(12, 15 + 30 * i), AutoSize = true });
                boxes[i] = new TextBox { Name = "txt" + labels[i].Replace(" ", ""), Text = values[i], Location = new Point(160, 12 + 30 * i), Width = 200 };
                ask.Controls.Add(boxes[i]);
            }
            Button ok = new Button { Name = "btnOK", Text = "&OK", Location = new Point(285, 15 + 30 * labels.Length) };
            ok.Click += (s, e) =>
            {
                ask.Close();
                pass(Array.ConvertAll(boxes, b => b.Text.Trim()));
            };
            ask.Controls.Add(ok);
            ShowOwned(ask);
        }
    }
}
