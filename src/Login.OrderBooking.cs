using System;
using System.Windows.Forms;
using POS.Report;

namespace POS
{
    public partial class Login
    {
        /// <summary>
        /// Orders > Order Booking (orders and estimates: new, modify, cancel; it reads the session,
        /// firm and date from the main window's title) and Sale Person Order/Estimate (which opens its
        /// report). The order/estimate report, the reprint and the pick slip take their range from a
        /// window that the program does not have: the menu asks for it in the report prompt (Login.Ask).
        /// </summary>
        partial void MenuOrderBooking()
        {
            string today = DateTime.Today.ToString("dd/MM/yyyy");
            AddMenu("Orders", "Order Booking", (s, e) =>
            {
                OrderBooking form = new OrderBooking();
                form.SNMDATA(userid);
                form.LevelDATA(userlevel, userid);
                ShowChild(form);
            });
            AddMenu("Orders", "Sale Person Order/Estimate", (s, e) => ShowOwned(new SALEPERSONORDERESTIMATE()));
            AddMenu("Orders", "Order/Estimate Report", (s, e) =>
            {
                ORDERESTIMATEFORM f = new ORDERESTIMATEFORM();
                Ask(f, new[] { "POS", "From Date", "To Date", "Type (All/O-Order/E-Estimate)" }, new[] { "", today, today, "All" },
                    v => f.DATA(new ComboBox { Text = v[0] }, v[1], v[2], new ComboBox { Text = v[3] }, "", session, firm));
            });
            AddMenu("Orders", "Reprint Order", (s, e) =>
            {
                ReprintOrderForm f = new ReprintOrderForm();
                Ask(f, new[] { "POS", "Order No", "Order Date", "Layout (GA4-O1/GA5-O1/GT3-O1)" }, new[] { "", "", today, "GA4-O1" },
                    v => f.ORDERNO(new ComboBox { Text = v[1] }, v[2], new ComboBox { Text = v[0] }, v[3], "", firm, session));
            });
            AddMenu("Orders", "Pick Slip", (s, e) =>
            {
                PICKSLIPSHOW f = new PICKSLIPSHOW();
                Ask(f, new[] { "POS", "Sale Person Wise (N/Y)", "From Sale Person", "To Sale Person", "From Delivery Date", "To Delivery Date", "Type (All/O-Order/E-Estimate)" },
                    new[] { "", "N", "", "", today, today, "All" },
                    v => f.PSDATA(new ComboBox { Text = v[0] }, new ComboBox { Text = v[1] }, new ComboBox { Text = v[2] }, new ComboBox { Text = v[3] }, v[4], v[5],
                        new ComboBox { Text = v[6] }, "PICK LOADING SLIP", "", session, firm));
            });
        }
    }
}
