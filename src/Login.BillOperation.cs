using System;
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
        /// them, which the program does not have: the menu asks for them in the reports' prompt (Ask).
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
                Ask(f, new[] { "POS", "Bill No", "Bill Date", "Bill Type" }, new[] { "", "", DateTime.Today.ToString("dd/MM/yyyy"), "A4" },
                    v => f.BILLNO(new ComboBox { Text = v[0] }, new ComboBox { Text = v[1] }, v[2], companycode, firm, "", "", "", "", v[3], session, firm, ""));
            });
            AddMenu("Billing", "Voucher Print", (s, e) =>
            {
                VoucherPrintForm f = new VoucherPrintForm();
                Ask(f, new[] { "POS", "Voucher Date", "Voucher No", "Paper (THERMAL3/A4/A5)" }, new[] { "", DateTime.Today.ToString("dd/MM/yyyy"), "", "A4" },
                    v => f.DATA(new ComboBox { Text = v[0] }, v[1], new ComboBox { Text = v[2] }, new ComboBox { Text = v[3] }, session, firm, ""));
            });
        }
    }
}
