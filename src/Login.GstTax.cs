using System;
using POS.Report;

namespace POS
{
    public partial class Login
    {
        /// <summary>
        /// GST > the GST returns and tax forms. GSTR-3B and the annexures have no opening form in
        /// the program, so the reports' prompt (Ask) asks for the period and type that their DATA
        /// methods take, and the POS (GSTR-3B) or tax code (Annexure B).
        /// </summary>
        partial void MenuGstTax()
        {
            string today = DateTime.Today.ToString("dd/MM/yyyy");
            AddMenu("GST", "GST Output Report", (s, e) => ShowOwned(new GSTOUTPUTREPORT()));
            AddMenu("GST", "GST Input Report", (s, e) => ShowOwned(new GSTINPUTREPORT()));
            AddMenu("GST", "GST Input Report E", (s, e) => ShowOwned(new GSTINPUTREPORTE()));
            AddMenu("GST", "GSTR-3B", (s, e) =>
            {
                GSTR3BFORM f = new GSTR3BFORM();
                Ask(f, Gstr3b, new[] { today, today, "OS", "" }, v => f.DATA(v[0], v[1], v[2], session, firm, v[3], "Y"));
            });
            AddMenu("GST", "GSTR-3B E", (s, e) =>
            {
                GSTR3BEFORM f = new GSTR3BEFORM();
                Ask(f, Gstr3b, new[] { today, today, "OS", "" }, v => f.DATA(v[0], v[1], v[2], session, firm, v[3], "Y"));
            });
            AddMenu("GST", "Annexure A / B", (s, e) =>
            {
                ANNEXUREB f = new ANNEXUREB();
                Ask(f, new[] { "From Date", "To Date", "Type (B/A)", "Tax Code (B)" }, new[] { today, today, "B", "" }, v => f.DATA(v[0], v[1], v[2], session, firm, v[3]));
            });
            AddMenu("GST", "Tax Computation", (s, e) => ShowOwned(new TAXCOMPUTATIONE()));
            AddMenu("GST", "Sale Export", (s, e) => ShowOwned(new SaleExport()));
            AddMenu("GST", "E-Invoice Configuration", (s, e) => ShowOwned(new ConfigureEInvoice()));
        }

        private static readonly string[] Gstr3b = { "From Date", "To Date", "Type (OS/IE/OSIS)", "POS" };
    }
}
