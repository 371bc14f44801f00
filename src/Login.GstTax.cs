using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using POS.Report;

namespace POS
{
    public partial class Login
    {
        /// <summary>
        /// GST > the GST returns and tax forms. GSTR-3B and the annexures have no opening form in
        /// the program, so a GstPeriod asks for the period and type that their DATA methods take.
        /// </summary>
        partial void MenuGstTax()
        {
            AddMenu("GST", "GST Output Report", (s, e) => ShowOwned(new GSTOUTPUTREPORT()));
            AddMenu("GST", "GST Input Report", (s, e) => ShowOwned(new GSTINPUTREPORT()));
            AddMenu("GST", "GST Input Report E", (s, e) => ShowOwned(new GSTINPUTREPORTE()));
            AddMenu("GST", "GSTR-3B", (s, e) => AskGstr3b((f, t, tp, pos) =>
            {
                GSTR3BFORM form = new GSTR3BFORM();
                form.DATA(f, t, tp, session, firm, pos, "Y");
                ShowOwned(form);
            }));
            AddMenu("GST", "GSTR-3B E", (s, e) => AskGstr3b((f, t, tp, pos) =>
            {
                GSTR3BEFORM form = new GSTR3BEFORM();
                form.DATA(f, t, tp, session, firm, pos, "Y");
                ShowOwned(form);
            }));
            AddMenu("GST", "Annexure A / B", (s, e) =>
            {
                GstPeriod ask = new GstPeriod("ANNEXURE", new[] { "B", "A" }, "TAX CODE (B)", new object[0], LoginDate());
                ask.Chosen = (f, t, tp, tax) =>
                {
                    ANNEXUREB form = new ANNEXUREB();
                    form.DATA(f, t, tp, session, firm, tax);
                    ShowOwned(form);
                };
                ShowOwned(ask);
            });
            AddMenu("GST", "Tax Computation", (s, e) => ShowOwned(new TAXCOMPUTATIONE()));
            AddMenu("GST", "Sale Export", (s, e) => ShowOwned(new SaleExport()));
            AddMenu("GST", "E-Invoice Configuration", (s, e) => ShowOwned(new ConfigureEInvoice()));
        }

        /// <summary>Asks for the GSTR-3B period, section (OS, IE, OSIS) and POS of the signed-in firm.</summary>
        private void AskGstr3b(Action<string, string, string, string> open)
        {
            DataTable dt = new DataTable();
            DataLAccess dlac = new DataLAccess();
            dlac.CreateConnection(firm, session);
            SqlDataAdapter da = new SqlDataAdapter("select POS_Code from APOS_SaleInfo where Firm=@Firm", dlac.SqlCon);
            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
            da.Fill(dt);
            GstPeriod ask = new GstPeriod("GSTR-3B", new[] { "OS", "IE", "OSIS" }, "POS", dt.AsEnumerable().Select(r => (object)r["POS_Code"].ToString()).ToArray(), LoginDate());
            ask.Chosen = open;
            ShowOwned(ask);
        }

        /// <summary>The working date that the title carries.</summary>
        private DateTime LoginDate()
        {
            return DateTime.ParseExact(Text.Substring(Text.Length - 10), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
