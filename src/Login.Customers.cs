namespace POS
{
    public partial class Login
    {
        /// <summary>
        /// Customers > Customer Profile (with its locality and geography masters and its summary and
        /// detail reports), Membership Report and Membership Item Sale Report.
        /// </summary>
        partial void MenuCustomers()
        {
            AddMenu("Customers", "Customer Profile", (s, e) =>
            {
                CustomerProfile form = new CustomerProfile();
                form.SNMDATA(userid, userid);
                ShowOwned(form);
            });
            AddMenu("Customers", "Membership Report", (s, e) => ShowOwned(new CustomerMembershipReport()));
            AddMenu("Customers", "Membership Item Sale Report", (s, e) => ShowOwned(new CustomerMembershipItemSaleReport()));
        }
    }
}
