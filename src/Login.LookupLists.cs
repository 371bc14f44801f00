namespace POS
{
    public partial class Login
    {
        /// <summary>
        /// Billing > Search Serial No.: the bills that sold a serial-number range. The form reads
        /// firm and session from its owner's title, so it is owned by the main window. The other
        /// lists open from the forms that use them.
        /// </summary>
        partial void MenuLookupLists()
        {
            AddMenu("Billing", "Search Serial No.", (s, e) => ShowOwned(new SearchSerialNo()));
        }
    }
}
