using System;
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
                TRANSFERRECEIPTDETAIL form = new TRANSFERRECEIPTDETAIL();
                Ask(form, new[] { "Location", "From Date", "To Date" }, new[] { "", today, today }, v => form.DATA(v[0], v[1], v[2], session, firm));
            });
        }
    }
}
