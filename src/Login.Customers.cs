using System;
using System.Windows.Forms;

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
            AddMenu("Customers", "Membership Report", (s, e) =>
            {
                // Report.CUSTOMERMEMBERSHIPFORM takes a category range, the dates (WD: joined or valid
                // between two dates, as By says; MY: valid in the month of a date; ND: none) and the
                // membership status (All, Active, InActive).
                Report.CUSTOMERMEMBERSHIPFORM f = new Report.CUSTOMERMEMBERSHIPFORM();
                string today = DateTime.Today.ToString("dd/MM/yyyy");
                Ask(f, new[] { "From Category", "To Category", "Dates (WD/MY/ND)", "From Date", "To Date", "Month (a date in it)", "By (By Join/By Validity)", "Status (All/Active/InActive)" },
                    new[] { "", "", "ND", today, today, today, "By Join", "All" },
                    v => f.CMRDATA(new ComboBox { Text = v[0] }, new ComboBox { Text = v[1] }, v[3], v[4], v[5], v[2], new ComboBox { Text = v[6] }, new ComboBox { Text = v[7] }, firm, session));
            });
            AddMenu("Customers", "Membership Item Sale Report", (s, e) => ShowOwned(new CustomerMembershipItemSaleReport()));
        }
    }
}
