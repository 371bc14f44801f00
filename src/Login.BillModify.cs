namespace POS
{
    public partial class Login
    {
        /// <summary>
        /// Billing > Bill Modify (reopens a saved bill of the day to change, save, print or void it)
        /// and Billing > Bill Mismatch (compares the bill lines' totals with the bills' own).
        /// </summary>
        partial void MenuBillModify()
        {
            AddMenu("Billing", "Bill Modify", (s, e) =>
            {
                BillModify form = new BillModify();
                form.LevelDATA(userlevel, userid);
                form.SNMDATA(userid);
                ShowChild(form);
            });
            AddMenu("Billing", "Bill Mismatch", (s, e) => ShowOwned(new BILLMISMATCH()));
        }
    }
}
