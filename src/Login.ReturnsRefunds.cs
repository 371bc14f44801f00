namespace POS
{
    public partial class Login
    {
        /// <summary>
        /// Returns > Sale Return (credit notes against a bill: new, modify, cancel) and Bill Refund,
        /// which read the main window as their MDI parent; Return and Monthly Credit Note, which read
        /// it as their owner.
        /// </summary>
        partial void MenuReturnsRefunds()
        {
            AddMenu("Returns", "Sale Return", (s, e) => ShowChild(new SALERETURN()));
            AddMenu("Returns", "Return", (s, e) => ShowOwned(new ReturnForm()));
            AddMenu("Returns", "Bill Refund", (s, e) => ShowChild(new BillRefund()));
            AddMenu("Returns", "Monthly Credit Note", (s, e) => ShowOwned(new MonthlyCreditNote()));
        }
    }
}
