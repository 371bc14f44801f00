namespace POS
{
    public partial class Login
    {
        /// <summary>
        /// Billing > POS Billing: the sale counter, inside the main window (it reads the session,
        /// firm and bill date from the main window's title), with the signed-in user as cashier.
        /// </summary>
        partial void MenuSaleBilling()
        {
            AddMenu("Billing", "POS Billing", (s, e) =>
            {
                POSBilling form = new POSBilling();
                form.SNMDATA(userid);
                form.LevelDATA(userlevel, userid);
                ShowChild(form);
            });
        }
    }
}
