/*
 * Drives the GST menu forms end to end against one shared set of data. Start signs in and, on its
 * first call in the process, seeds customers, items, bills, a credit note and purchases for one
 * POS and location on one day. Each test opens a menu item through Opened or Ask and sets the
 * period, the type and a POS, location or tax code. It then clicks a button and checks the grid
 * behind the report viewer (Shown), the parameters read back from an export (Parameters), the CSV
 * files under a temporary working folder (InTempFolder) or the stored rows. Tests that add their
 * own bills or returns date them a day later, so the seeded day's totals asserted elsewhere stay
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;
using POS.Report;
using Xunit;

namespace POS.Tests
{
    /// <summary>
    /// GST menu: the returns (output, input, GSTR-3B, annexures), tax computation, sale export and
    /// e-invoice settings, on bills, a credit note and purchases of one POS and location on one day.
    /// </summary>
    public class GstTaxTests
    {
        /// <summary>
        /// Shared codes: every seeded row uses this POS and location, and only customer GC1 carries
        /// the B2B tax number, which the B2B assertions look for.
        /// </summary>
        const string Pos = "GSTPOS", Loc = "GSTLOC", B2bTin = "27AAACA1111A1Z1";
        /// <summary>
        /// The single day all seeded rows carry, in April of the company's start year; every report
        /// period in these tests is this one day unless a test passes a later one.
        /// </summary>
        static readonly DateTime Day = new DateTime(Company.StartYear, 4, 3);
        /// <summary>
        /// Static, so seeding runs once per test process however many tests call Start; no test may
        /// rely on rows it did not add or that Seed adds.
        /// </summary>
        static bool seeded;

        /// <summary>
        /// Every test calls this first, so the seeded rows exist before any form reads them,
        /// whatever order the tests run in.
        /// </summary>
        static Login Start()
        {
            Login login = Company.SignIn();
            if (!seeded)
            {
                Seed(Db.Session(Company.Firm, Company.Session));
                seeded = true;
            }
            return login;
        }

        /// <summary>
        /// Takes alternating column names and values; for every table except the customer and
        /// supplier masters it appends the pair Firm and the company's firm, leaving the caller's
        /// array untouched because Concat builds a new one.
        /// </summary>
        static void Ins(SqlConnection con, string table, params object[] colValue)
        {
            // Only these two tables are seeded without a Firm column.
            bool noFirm = table == "APOS_Customer" || table == "APOS_Supplier_Master";
            Db.Insert(con, table, noFirm ? colValue : colValue.Concat(new object[] { "Firm", Company.Firm }).ToArray());
        }

        // Bills G1 (registered inter-state customer: 200 at 18 %, 100 at 5 %), G2 (consumer: 100 at 18 %),
        // G3 (consumer: 40 untaxed), G4 (an N-type line: 60 at 5 %), credit note GCN1 (100 at 18 % back from G1), a purchase of 800 at 18 %
        // from a registered supplier, 300 untaxed from a composite one, and an unbilled purchase of 400 at 5 %.
        static void Seed(SqlConnection con)
        {
            Ins(con, "APOS_SaleInfo", "POS_Code", Pos);
            Ins(con, "APOS_LocationAssign", "POS_Code", Pos, "Location", Loc);
            Ins(con, "APOS_DefaultLocation", "Location", Loc, "Default_Set", "True");
            Ins(con, "APOS_Customer", "Cust_Code", "GC1", "Title", "M/S", "Cust_Name", "Acme Traders", "Cust_TINNO", B2bTin, "Cust_StateType", "INTER", "Cust_StateCode", "27");
            Ins(con, "APOS_Customer", "Cust_Code", "GC2", "Title", "Mr", "Cust_Name", "Ravi", "Cust_TINNO", "", "Cust_StateType", "INTRA", "Cust_StateCode", "09");
            Ins(con, "APOS_Group_Master", "GroupCode", "GG", "Commodity_Code", "301");
            Ins(con, "APOS_PurchaseMaster", "Item_Code", "GI1", "Item_Description", "Steel Tumbler", "HSN", "7323", "UOM", "PCS-PIECES", "Item_Group", "GG", "Location", Loc);
            Ins(con, "APOS_PurchaseMaster", "Item_Code", "GI2", "Item_Description", "Rice", "HSN", "1006", "UOM", "KGS-KILOGRAMS", "Item_Group", "GG", "Location", Loc);
            Ins(con, "APOS_Item_Master", "Item_Code", "GI1", "POS_Code", Pos);
            // Builds one bill or credit line from its taxable part, half the tax (the equal VT and
            // ST shares) and an untaxed part: Rate and NetAmount are taxable + 2 × half + nontax,
            // and the percentage is 200 × half / taxable, so 200 with half 18 gives 18 %, 100 with
            // 2.5 gives 5 %, and a zero taxable part gives 0 rather than dividing by zero.
            object[] Line(string bill, string cust, string item, string code, decimal taxable, decimal half, decimal nontax, string itype = "I") => new object[] {
                "Bill_No", bill, "Cust_Code", cust, "Item_Code", item, "Item_Description", item == "GI1" ? "Steel Tumbler" : "Rice", "Quantity", 1m,
                "Rate", taxable + 2 * half + nontax, "VAT_Percentage", taxable == 0 ? 0 : Math.Round(200 * half / taxable), "Taxable_Amt", taxable, "NonTax_Amt", nontax, "Tax_Code", code, "VT", "9", "ST", "9",
                "VT_Value", half, "ST_Value", half, "VAT", 2 * half, "NetAmount", taxable + 2 * half + nontax, "CessAmt", 0m, "ITYPE", itype,
                "Bill_Status", "Paid", "POS_Code", Pos, "Location", Loc, "Date", Day, "Session", Company.Session };
            // Builds a bill header whose BInvoiceType decides the GSTR-1 section; each Amount
            // equals the sum of its lines' NetAmount, e.g. G1 is 236 + 105 = 341 and G4 is 60 + 3
            // = 63.
            object[] Bill(string bill, string cust, decimal amount, string kind) => new object[] { "Bill_No", bill, "Cust_Code", cust, "Amount", amount,
                "Bill_Status", "Paid", "Sett_Type", "Bill", "Sett_Mode", "Cash", "BInvoiceType", kind, "POS_Code", Pos, "DPOS", Pos, "Date", Day, "Session", Company.Session };
            // Bill lines need these extra columns; the credit-note line below is stored without
            // them.
            object[] Billed(object[] line) => line.Concat(new object[] { "Type", "Billed", "Sett_Type", "Bill", "DPOS", Pos }).ToArray();
            Ins(con, "APOS_Billing", Billed(Line("G1", "GC1", "GI1", "GST18", 200, 18, 0)));
            Ins(con, "APOS_Billing", Billed(Line("G1", "GC1", "GI2", "GST5", 100, 2.5m, 0)));
            Ins(con, "APOS_Billing", Billed(Line("G2", "GC2", "GI1", "GST18", 100, 9, 0)));
            Ins(con, "APOS_Billing", Billed(Line("G3", "GC2", "GI2", "NT", 0, 0, 40)));
            // The only line with ITYPE N: the plain GSTR-3B and tax computation figures asserted
            // below leave its 60 out, while the GSTR-3B E figures consist of it.
            Ins(con, "APOS_Billing", Billed(Line("G4", "GC2", "GI2", "GST5", 60, 1.5m, 0, "N")));
            Ins(con, "APOS_BillPrint", Bill("G1", "GC1", 341, "B2B"));
            Ins(con, "APOS_BillPrint", Bill("G2", "GC2", 118, "B2CS"));
            Ins(con, "APOS_BillPrint", Bill("G3", "GC2", 40, "B2CS"));
            Ins(con, "APOS_BillPrint", Bill("G4", "GC2", 63, "B2CS"));
            // Credit note for 100 at 18 % against G1, so GSTR-3B nets 100 taxable and 9 of each
            // half from the 18 % sales.
            Ins(con, "APOS_Credit", Line("GCN1", "GC1", "GI1", "GST18", 100, 9, 0));
            Ins(con, "APOS_CreditPrint", "Bill_No", "GCN1", "Cust_Code", "GC1", "Amount", 118m, "OInvoice", "G1", "Bill_Status", "Paid", "POS_Code", Pos, "DPOS", Pos, "Date", Day, "Session", Company.Session);
            Ins(con, "APOS_Supplier_Master", "Supplier_Code", "GS1", "Supplier_Name", "Bharat Supply", "RegType", "REGULAR", "LST_No", "09BBBCS2222B1Z2", "StateType", "INTRA");
            Ins(con, "APOS_Supplier_Master", "Supplier_Code", "GS2", "Supplier_Name", "Local Farm", "RegType", "COMPOSITE", "LST_No", "", "StateType", "INTRA");
            // Builds a purchase line of 10 units: Rate is amount / 10 and NonTax_Amt is amount −
            // taxable − 2 × half, so GR1 gives 944 − 800 − 144 = 0, GR2 gives 300 − 0 − 0 = 300
            // and GR3 gives 420 − 400 − 20 = 0.
            object[] Purchase(string refno, string supp, string item, string tax, decimal taxable, decimal half, decimal amount) => new object[] {
                "Reference_No", refno, "Pur_EntryNo", refno, "S_No", "1", "Location", Loc, "Date", Day, "Supplier_Code", supp, "Supplier_Name", supp == "GS1" ? "Bharat Supply" : "Local Farm", "Item_Code", item,
                "Quantity", 10m, "Rate", amount / 10, "Amount", amount, "Tax", tax, "Tax_Amt", taxable, "Cal_Vat", 2 * half, "VT_Value", half,
                "ST_Value", half, "NonTax_Amt", amount - taxable - 2 * half, "CessAmt", 0m, "PESTATUS", "Done", "Session", Company.Session };
            Ins(con, "APOS_PurchaseEntry", Purchase("GR1", "GS1", "GI1", "GST18", 800, 72, 944));
            Ins(con, "APOS_PurchaseEntry", Purchase("GR2", "GS2", "GI2", "NT", 0, 0, 300));
            // Stored in the non-entry table, so only the E reports (Input Report E, GSTR-3B E) are
            // expected to show GR3.
            Ins(con, "APOS_PurchaseNonEntry", Purchase("GR3", "GS1", "GI2", "GST5", 400, 10, 420));
            // Purchase totals with TaxPayable Y or N; GR2, from the composite supplier, has no
            // taxable part and is the 300 of exempt inward supply.
            Ins(con, "APOS_PETotal", "Reference_No", "GR1", "Location", Loc, "TaxableAmt", 800m, "ST2", 72m, "VT5", 72m, "Amount", 944m, "TaxPayable", "Y", "Session", Company.Session);
            Ins(con, "APOS_PETotal", "Reference_No", "GR2", "Location", Loc, "TaxableAmt", 0m, "Amount", 300m, "TaxPayable", "N", "Session", Company.Session);
            Ins(con, "APOS_PENonTotal", "Reference_No", "GR3", "Location", Loc, "TaxableAmt", 400m, "VT1", 10m, "VT4", 10m, "Amount", 420m, "TaxPayable", "Y", "Session", Company.Session);
        }

        /// <summary>
        /// Takes the last owned form of type T, which is the one the menu item just opened when
        /// earlier tests left others of that type behind.
        /// </summary>
        static T Opened<T>(Login login, string item) where T : Form
        {
            Company.Open(login, "GST", item);
            return login.OwnedForms.OfType<T>().Last();
        }

        /// <summary>Sets the form's period to the seeded day (or the given one), its type and its POS or location box.</summary>
        static void Choose(Form form, string type, string box, string value, DateTime? day = null)
        {
            // From and To get the same value, so the period is exactly one day.
            Ui.Find<DateTimePicker>(form, "dateFROM").Value = day ?? Day;
            Ui.Find<DateTimePicker>(form, "dateTO").Value = day ?? Day;
            Ui.Find<ComboBox>(form, "cmbRPTTYPE").Text = type;
            Ui.Find<ComboBox>(form, box).Text = value;
        }

        /// <summary>
        /// Reaches the rows a report form shows: the viewer's first child control is cast to a grid
        /// and its DataSource to a DataTable, so any other layout throws an InvalidCastException.
        /// </summary>
        static DataTable Shown(Form report)
        {
            return (DataTable)((DataGridView)Ui.Find<CrystalReportViewer>(report, "crystalReportViewer1").Controls[0]).DataSource;
        }

        /// <summary>
        /// Exports the viewer's report to a fresh temporary file and reads back its tab-separated
        /// lines that start with PARAMETER, keying the second field to the third; a duplicate
        /// parameter name makes ToDictionary throw.
        /// </summary>
        static Dictionary<string, string> Parameters(Form report)
        {
            string file = Path.GetTempFileName();
            ((ReportDocument)Ui.Find<CrystalReportViewer>(report, "crystalReportViewer1").ReportSource).ExportToDisk(ExportFormatType.PortableDocFormat, file);
            return File.ReadAllLines(file).Where(l => l.StartsWith("PARAMETER\t")).Select(l => l.Split('\t')).ToDictionary(p => p[1], p => p[2]);
        }

        /// <summary>
        /// Report forms are looked up among all open forms, not the login's owned ones; the last of
        /// type T is the newest.
        /// </summary>
        static T Last<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().Last();
        }

        /// <summary>Runs an export with the working folder in a new temporary folder, where the relative PATHGSTR1/2 lead.</summary>
        static string InTempFolder(Action export)
        {
            // The folder name gets 32 hex digits from a new GUID ("N" format has no hyphens), so
            // each export writes into an empty folder of its own.
            string old = Environment.CurrentDirectory, dir = Path.Combine(Path.GetTempPath(), "gst" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            // The finally puts the old working directory back even when the export throws, so
            // later tests do not write into this folder; in that case the folder is never
            // returned.
            try { export(); }
            finally { Environment.CurrentDirectory = old; }
            return dir;
        }

        [Fact]
        public void OutputReportAsksForTypeThenShowsB2bLinesOfRegisteredCustomers()
        {
            Ui.Run(() =>
            {
                Login login = Start();
                GSTOUTPUTREPORT form = Opened<GSTOUTPUTREPORT>(login, "GST Output Report");
                // Cleared first so the assertion below sees only messages raised by this click.
                Ui.Messages.Clear();
                Ui.Find<Button>(form, "btnOK").PerformClick();
                Assert.Contains(Ui.Messages, m => m.Contains("PLEASE CHOOSE GST REPORT TYPE"));
                // With no report type chosen, the click has to stop at the prompt and open no B2B
                // report form.
                Assert.Empty(Application.OpenForms.OfType<GSTB2B>());

                Choose(form, "B2B", "cmbPOS", Pos);
                Ui.Find<Button>(form, "btnOK").PerformClick();
                Ui.Pump();
                DataTable rows = Shown(Last<GSTB2B>());
                // Two rows, both G1, because G1 has two item lines and GC1 is the only customer
                // with a tax number; G2 to G4 belong to GC2, whose number is empty.
                Assert.Equal(new[] { "G1", "G1" }, rows.Rows.Cast<DataRow>().Select(r => r["Bill_No"].ToString()));
                Assert.All(rows.Rows.Cast<DataRow>(), r => Assert.Equal(B2bTin, r["Cust_TINNO"]));
            });
        }

        [Fact]
        public void OutputExportWritesEachSectionWithItsReturnHeading()
        {
            Ui.Run(() =>
            {
                Login login = Start();
                GSTOUTPUTREPORT form = Opened<GSTOUTPUTREPORT>(login, "GST Output Report");
                // ALL makes the one click write every GSTR-1 section file checked below.
                Choose(form, "ALL", "cmbPOS", Pos);
                Ui.Messages.Clear();
                string dir = InTempFolder(() => Ui.Find<Button>(form, "btnGNEXCEL").PerformClick());
                Assert.Contains(Ui.Messages, m => m.Contains("GSTR1 EXPORTED SUCCESSFULLY"));
                string[] Lines(string name) => File.ReadAllLines(Path.Combine(dir, "GSTR1", name));
                string[] b2b = Lines("B2B.csv"), b2cs = Lines("B2CS.csv"), hsn = Lines("HSN.csv"), cdnr = Lines("CDNR.csv");
                Assert.Equal("GSTIN/UIN of Recipient,Receiver Name,Invoice No,Invoice Date,Invoice Value,Place of Supply,Reverse Charge,Applicable % of Tax Rate,Invoice Type,E-Commerce GSTIN,Rate,Taxable Value,CGST,SGST,IGST,Cess", b2b[0]);
                // Data lines are tab-separated and start with the bill number, unlike the
                // comma-separated heading line.
                Assert.Equal(2, b2b.Count(l => l.StartsWith("G1\t") && l.Contains(B2bTin)));
                Assert.Equal("Type,Place of Supply,Applicable % of Tax Rate,Rate,Taxable Value,CGST,SGST,IGST,Cess,E- Commerce GSTIN", b2cs[0]);
                // Expects the two consumer rates of the seeded day: G2 at 18.00 and G3 at 0.00; G4
                // is an N-type line and is not counted here.
                Assert.Equal(2, b2cs.Count(l => l.StartsWith("18.00\t") || l.StartsWith("0.00\t")));
                Assert.Equal("HSN Code,Description,UQC,Total Qty,Total Value,Rate,Taxable Value,IGST,CGST,SGST/UT,Cess", hsn[0]);
                Assert.Contains(hsn, l => l.Contains("7323") && l.Contains("PCS-PIECES"));
                // The credit note GCN1 raised to the registered customer lands in the CDNR
                // section.
                Assert.Contains(cdnr, l => l.Contains("GCN1") && l.Contains(B2bTin));
            });
        }

        // The JSON is converted from the GSTB2BCSV.rpt columns, which the Crystal stand-in does not lay out
        // (README); the button's own step, the chosen type's CSV, is what runs here.
        [Fact]
        public void OutputJsonButtonWritesTheChosenTypesCsv()
        {
            Ui.Run(() =>
            {
                Login login = Start();
                GSTOUTPUTREPORT form = Opened<GSTOUTPUTREPORT>(login, "GST Output Report");
                Choose(form, "B2B", "cmbPOS", Pos);
                Ui.Messages.Clear();
                string dir = InTempFolder(() => Ui.Find<Button>(form, "btnGENERATEJSON").PerformClick());
                Assert.Contains(Ui.Messages, m => m.Contains("B2B REPORT FOR GSTR1 EXPORT SUCCESSFULLY"));
                // Only the chosen B2B section is checked: its file holds G1's two lines.
                Assert.Equal(2, File.ReadAllLines(Path.Combine(dir, "GSTR1", "B2B.csv")).Count(l => l.StartsWith("G1\t")));
            });
        }

        [Fact]
        public void InputReportShowsPurchasesFromRegisteredSuppliersAndExportsEachSection()
        {
            Ui.Run(() =>
            {
                Login login = Start();
                GSTINPUTREPORT form = Opened<GSTINPUTREPORT>(login, "GST Input Report");
                // The input forms pick a location from the box named cmbPOS.
                Choose(form, "B2B", "cmbPOS", Loc);
                Ui.Find<Button>(form, "btnOK").PerformClick();
                Ui.Pump();
                // One row from GS1: GR1 is its only regular purchase, GR2 comes from the composite
                // supplier and GR3 sits in the non-entry table.
                Assert.Equal(new[] { "GS1" }, Shown(Last<GSTPURCHASE>()).Rows.Cast<DataRow>().Select(r => r["Supplier_Code"].ToString()));

                Choose(form, "ALL", "cmbPOS", Loc);
                Ui.Messages.Clear();
                string dir = InTempFolder(() => Ui.Find<Button>(form, "btnGNEXCEL").PerformClick());
                Assert.Contains(Ui.Messages, m => m.Contains("GSTR2 EXPORTED SUCCESSFULLY"));
                string b2b = File.ReadAllText(Path.Combine(dir, "GSTR2", "B2B.csv")), b2bur = File.ReadAllText(Path.Combine(dir, "GSTR2", "B2BUR.csv"));
                // The export is expected to split suppliers: the regular one (GS1) goes to
                // B2B.csv, the composite one (GS2) without a tax number to B2BUR.csv.
                Assert.StartsWith("GSTIN/UIN of Recipient,Invoice No,Invoice Date", b2b);
                Assert.Contains("Bharat Supply", b2b);
                Assert.DoesNotContain("Local Farm", b2b);
                Assert.StartsWith("Supply Type,Invoice No", b2bur);
                Assert.Contains("Local Farm", b2bur);
            });
        }

        [Fact]
        public void InputReportEShowsUnbilledPurchases()
        {
            Ui.Run(() =>
            {
                Login login = Start();
                GSTINPUTREPORTE form = Opened<GSTINPUTREPORTE>(login, "GST Input Report E");
                Choose(form, "B2B", "cmbPOS", Loc);
                Ui.Find<Button>(form, "btnOK").PerformClick();
                Ui.Pump();
                // Only GR3, the purchase stored in the non-entry table, is expected in the E
                // report.
                Assert.Equal(new[] { "GR3" }, Shown(Last<GSTPURCHASEE>()).Rows.Cast<DataRow>().Select(r => r["Reference_No"].ToString()));
            });
        }

        /// <summary>Answers the period prompt of a GSTR-3B or annexure item; the report form it opens.</summary>
        static Form Ask(Login login, string item, string type, string pick)
        {
            // These items first open a prompt form named ReportPrompt rather than a report.
            Company.Open(login, "GST", item);
            Form ask = login.OwnedForms.Last(f => f.Name == "ReportPrompt");
            // The prompt takes dates as dd/MM/yyyy text, both set to the seeded day.
            string day = Day.ToString("dd/MM/yyyy");
            // Annexure items filter by tax code, the GSTR-3B items by POS; the same pick value
            // goes to whichever box applies.
            Company.Fill(ask, "txtFromDate", day, "txtToDate", day, "txtType", type, item.StartsWith("Annexure") ? "txtTaxCode" : "txtPOS", pick);
            Ui.Find<Button>(ask, "btnOK").PerformClick();
            Ui.Pump();
            // The report opens as the login's newest MDI child, not as an owned form.
            return login.MdiChildren.Last();
        }

        [Fact]
        public void Gstr3bNetsCreditNotesPerTaxAndSumsInputTax()
        {
            Ui.Run(() =>
            {
                Dictionary<string, string> p = Parameters(Ask(Start(), "GSTR-3B", "OS", Pos));
                // Expected: taxable 200 + 100 + 100 = 400 less the credit note's 100 is 300; each
                // half is 18 + 2.5 + 9 = 29.5 less 9 = 20.5; the 40 untaxed is G3; IGST stays 0;
                // G4's N-type line is left out of all of them.
                Assert.Equal(new[] { "300.00", "40.00", "20.50", "20.50", "0.00" }, new[] { p["TTAXAMT"], p["TNONTAXAMT"], p["TSGST"], p["TCGST"], p["TIGST"] });
                // Input side is GR1 alone: 800 taxable and 72 of each half; GR2 has no tax and GR3
                // is in the non-entry table.
                Assert.Equal(new[] { "800.00", "72.00", "72.00" }, new[] { p["PTAXAMT"], p["PSGST"], p["PCGST"] });
            });
        }

        [Fact]
        public void Gstr3bSplitsExemptInwardByStateAndListsInterStateSupplies()
        {
            Ui.Run(() =>
            {
                Login login = Start();
                Dictionary<string, string> p = Parameters(Ask(login, "GSTR-3B", "IE", Pos));
                // Exempt inward supply by state type: GR2's 300 from the INTRA composite supplier,
                // none INTER; these two values come back without decimals.
                Assert.Equal(new[] { "0", "300" }, new[] { p["INTER"], p["INTRA"] });
                // The OSIS type lists inter-state supplies, expected to be G1's two lines, as GC1
                // is the only INTER customer.
                Assert.Equal(new[] { "G1", "G1" }, Shown(Ask(login, "GSTR-3B", "OSIS", Pos)).Rows.Cast<DataRow>().Select(r => r["Bill_No"].ToString()));
            });
        }

        [Fact]
        public void Gstr3bECountsNTypeSalesAndUnbilledPurchases()
        {
            Ui.Run(() =>
            {
                Dictionary<string, string> p = Parameters(Ask(Start(), "GSTR-3B E", "OS", Pos));
                // E figures: the N-type G4 (60 taxable, 1.50 per half) and the unbilled GR3 (400
                // taxable, 10 per half).
                Assert.Equal(new[] { "60.00", "1.50", "400.00", "10.00", "10.00" }, new[] { p["TTAXAMT"], p["TSGST"], p["PTAXAMT"], p["PSGST"], p["PCGST"] });
            });
        }

        [Fact]
        public void AnnexureBListsSalesOfTheTaxCodeAndAnnexureAPurchasesFromRegisteredSuppliers()
        {
            Ui.Run(() =>
            {
                Login login = Start();
                // A blank tax code is expected to give only the untaxed bill G3.
                Assert.Equal(new[] { "G3" }, Shown(Ask(login, "Annexure A / B", "B", "")).Rows.Cast<DataRow>().Select(r => r["Bill_No"].ToString()));
                // Sorted before comparing, because only the set of bills, G1 and G2 with their
                // GST18 lines, is asserted, not the order of the rows.
                Assert.Equal(new[] { "G1", "G2" }, Shown(Ask(login, "Annexure A / B", "B", "GST18")).Rows.Cast<DataRow>().Select(r => r["Bill_No"].ToString()).OrderBy(b => b));
                // Annexure A with a blank code is expected to show only GR1, the regular
                // supplier's billed purchase.
                Assert.Equal(new[] { "GR1" }, Shown(Ask(login, "Annexure A / B", "A", "")).Rows.Cast<DataRow>().Select(r => r["Pur_EntryNo"].ToString()));
            });
        }

        [Fact]
        public void TaxComputationGivesPayableTaxPerCode()
        {
            Ui.Run(() =>
            {
                Login login = Start();
                TAXCOMPUTATIONE form = Opened<TAXCOMPUTATIONE>(login, "Tax Computation");
                Ui.Find<DateTimePicker>(form, "dateFROM").Value = Day;
                Ui.Find<DateTimePicker>(form, "dateTO").Value = Day;
                Ui.Find<ComboBox>(form, "cmbLOCATION").Text = Loc;
                Ui.Find<Button>(form, "btnOK").PerformClick();
                Ui.Pump();
                // Keys each row by its tax code and joins the remaining columns with spaces,
                // giving a string per code to compare.
                var rows = Shown(Last<TAXCOMPUTATIONFORME>()).Rows.Cast<DataRow>().ToDictionary(r => r["Tax_Code"].ToString(), r => string.Join(" ", r.ItemArray.Skip(1)));
                // For GST18: sales taxable 200 + 100 = 300 with tax 36 + 18 = 54, purchases 800
                // with tax 144, and 54 − 144 = −90 payable; the credit note is not netted here.
                Assert.Equal("300 54 800 144 -90", rows["GST18"]);
                // For GST5 only G1's 100 with tax 5 counts, as G4 is N-type and GR3 is unbilled,
                // so the payable amount is 5.
                Assert.Equal("100 5 0 0 5", rows["GST5"]);
                Assert.Equal("0 0 0 0 0", rows["NT"]);
            });
        }

        [Fact]
        public void SaleExportFillsTheBlankFormatWithBillLines()
        {
            Ui.Run(() =>
            {
                Login login = Start();
                // The export reads every bill line of the session, of every test: lines that other tests
                // store without amounts or date (billing always stores them) would end it early.
                Db.Execute(Db.Session(Company.Firm, Company.Session), "update APOS_Billing set Taxable_Amt=isnull(Taxable_Amt,0), NonTax_Amt=isnull(NonTax_Amt,0), Date=isnull(Date,@Day)", "@Day", Day);
                SaleExport form = Opened<SaleExport>(login, "Sale Export");
                string dir = Path.Combine(Path.GetTempPath(), "sale" + Guid.NewGuid().ToString("N"));
                // The export folder is a new path under the temporary folder, and the workbook is
                // then read from it as SaleImport.xlsx.
                Ui.Find<TextBox>(form, "txtPATH").Text = dir;
                Ui.Messages.Clear();
                Ui.Find<Button>(form, "btnEXPORT").PerformClick();
                // Exporting before a blank format has been made is refused with this message.
                Assert.Contains(Ui.Messages, m => m.Contains("First click on a Blank Format"));

                Ui.Find<Button>(form, "btnBLANKFORMAT").PerformClick();
                Ui.Find<Button>(form, "btnEXPORT").PerformClick();
                Assert.Contains(Ui.Messages, m => m.Contains("Sale Exported Successfully"));
                using (XLWorkbook book = new XLWorkbook(dir + @"\SaleImport.xlsx"))
                {
                    IXLWorksheet sheet = book.Worksheet(1);
                    Assert.Equal("Invoice No.", sheet.Cell(1, 1).GetString());
                    // Single throws unless G2 fills exactly one used row, its only line.
                    IXLRow g2 = sheet.RowsUsed().Single(r => r.Cell(1).GetString() == "G2");
                    // Checks by column number: date, sale type, item, sales ledger with its rate,
                    // taxable 100, one tax half of 9 % and 9.00, and the net 118.00.
                    Assert.Equal(new[] { Day.ToString("dd/MM/yyyy"), "Cash Sale", "Steel Tumbler", "Sales @ 18.00%", "100", "Output Vat @ 9%", "9.00", "118.00" },
                        new[] { 2, 3, 4, 8, 9, 16, 17, 24 }.Select(c => g2.Cell(c).GetString()));
                }
            });
        }

        [Fact]
        public void EInvoiceSettingsAreRefusedWithoutProviderAndSavedWithHiddenPassword()
        {
            Ui.Run(() =>
            {
                Login login = Start();
                Company.Open(login, "GST", "E-Invoice Configuration");
                Form form = login.OwnedForms.Last();
                Ui.Messages.Clear();
                // Saving with no provider chosen is refused.
                Ui.Find<Button>(form, "btnSAVE").PerformClick();
                Assert.Contains(Ui.Messages, m => m.Contains("Please Choose valid E-Invoice Provider Type"));

                Company.Fill(form, "cmbEInvoiceProvider", "Master India", "txtEInvoiceUserId", "acme.api", "txtEInvoicePassword", "S3cret!");
                Ui.Find<CheckBox>(form, "chkEnbaled").Checked = true;
                Ui.Find<Button>(form, "btnSAVE").PerformClick();
                // Read straight from the table, one row per firm and provider.
                DataRow row = Db.Query(Db.Session(Company.Firm, Company.Session), "select * from AUTO_ConfigEInvoice where Firm=@Firm", "@Firm", Company.Firm).Rows[0];
                Assert.Equal(new object[] { "Master India", "acme.api", true }, new[] { row["EInvoiceProvider"], row["EInvoiceUserId"], row["EInvoiceStatus"] });
                // The stored password must differ from the text typed in, while the other fields
                // are stored as typed.
                Assert.NotEqual("S3cret!", row["EInvoicePassword"]);

                // Switching to another provider and back reloads the saved row, and the password
                // box must show the plain text again.
                Company.Fill(form, "cmbEInvoiceProvider", "GST Hero", "cmbEInvoiceProvider", "Master India");
                Assert.Equal("S3cret!", Ui.Find<TextBox>(form, "txtEInvoicePassword").Text);
                Company.Fill(form, "txtEInvoiceUserId", "acme.new");
                Ui.Find<Button>(form, "btnSAVE").PerformClick();
                // Leaves the box on the second provider with a new user and password, ready to be
                // enabled and saved.
                Company.Fill(form, "cmbEInvoiceProvider", "GST Hero", "cmbEInvoiceProvider", "Master India", "cmbEInvoiceProvider", "GST Hero", "txtEInvoiceUserId", "hero.api", "txtEInvoicePassword", "H3ro!");
                // Enabling a second provider disables the first: one provider is active at a time.
                Ui.Find<CheckBox>(form, "chkEnbaled").Checked = true;
                Ui.Find<Button>(form, "btnSAVE").PerformClick();
                // After both saves, ordered by provider name: the second provider enabled with its
                // user, the first disabled and keeping the user changed by the earlier save.
                Assert.Equal(new[] { "GST Hero hero.api True", "Master India acme.new False" }, Db.Query(Db.Session(Company.Firm, Company.Session), "select EInvoiceProvider,EInvoiceUserId,EInvoiceStatus from AUTO_ConfigEInvoice where Firm=@Firm order by EInvoiceProvider", "@Firm", Company.Firm)
                    .Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1] + " " + r[2]));
            });
        }

        [Fact]
        public void OutputExportPutsAConsumerBillAboveTheLimitInB2clAndNotInB2cs()
        {
            Ui.Run(() =>
            {
                Login login = Start();
                // A day after the seeded one, so the period holds only this bill and the seeded
                // totals are untouched.
                DateTime later = Day.AddDays(1);
                SqlConnection con = Db.Session(Company.Firm, Company.Session);
                // A consumer bill of 250000 taxable with 22500 per half, so the net is 250000 +
                // 45000 = 295000, tagged B2CL in its header.
                Ins(con, "APOS_Billing", "Bill_No", "GL1", "Cust_Code", "GC2", "Item_Code", "GI1", "Item_Description", "Steel Tumbler", "Quantity", 1m, "Rate", 295000m,
                    "VAT_Percentage", 18m, "Taxable_Amt", 250000m, "NonTax_Amt", 0m, "Tax_Code", "GST18", "VT", "9", "ST", "9", "VT_Value", 22500m, "ST_Value", 22500m, "VAT", 45000m,
                    "NetAmount", 295000m, "CessAmt", 0m, "ITYPE", "I", "Bill_Status", "Paid", "POS_Code", Pos, "Location", Loc, "Date", later, "Session", Company.Session,
                    "Type", "Billed", "Sett_Type", "Bill", "DPOS", Pos);
                Ins(con, "APOS_BillPrint", "Bill_No", "GL1", "Cust_Code", "GC2", "Amount", 295000m, "Bill_Status", "Paid", "Sett_Type", "Bill", "Sett_Mode", "Cash",
                    "BInvoiceType", "B2CL", "POS_Code", Pos, "DPOS", Pos, "Date", later, "Session", Company.Session);
                GSTOUTPUTREPORT form = Opened<GSTOUTPUTREPORT>(login, "GST Output Report");
                // Exports one section for the later day and returns that section's CSV lines; the
                // success message has to name the type.
                string[] Export(string type)
                {
                    Choose(form, type, "cmbPOS", Pos, later);
                    Ui.Messages.Clear();
                    string dir = InTempFolder(() => Ui.Find<Button>(form, "btnGNEXCEL").PerformClick());
                    Assert.Contains(Ui.Messages, m => m.Contains(type + " REPORT FOR GSTR1 EXPORT SUCCESSFULLY"));
                    return File.ReadAllLines(Path.Combine(dir, "GSTR1", type + ".csv"));
                }
                Assert.Contains(Export("B2CL"), l => l.StartsWith("GL1\t"));
                // The same bill must not also appear among the consumer summaries.
                Assert.DoesNotContain(Export("B2CS"), l => l.Contains("250000"));
            });
        }

        [Fact]
        public void InputReportECdnrExportJoinsEachReturnToItsOwnLocationsTotal()
        {
            Ui.Run(() =>
            {
                Login login = Start();
                // A later day again, so only the return added here falls in the period.
                DateTime later = Day.AddDays(1);
                SqlConnection con = Db.Session(Company.Firm, Company.Session);
                Ins(con, "APOS_Return", "Reference_No", "GRN1", "S_No", "1", "POS_Code", Loc, "Date", later, "Supplier_Code", "GS1", "Supplier_Name", "Bharat Supply",
                    "Item_Code", "GI1", "Quantity", 1m, "Rate", 100m, "Amount", 118m, "Tax", "GST18", "Session", Company.Session);
                // Two totals share the reference GRN1 but differ in location; only the one at the
                // chosen location, with PINV1, is expected to join the return.
                Ins(con, "APOS_RTotal", "Reference_No", "GRN1", "Location", Loc, "PurInvoice", "PINV1", "Amount", 118m, "Session", Company.Session);
                Ins(con, "APOS_RTotal", "Reference_No", "GRN1", "Location", "GSTLOC2", "PurInvoice", "PINV2", "Amount", 59m, "Session", Company.Session);
                GSTINPUTREPORTE form = Opened<GSTINPUTREPORTE>(login, "GST Input Report E");
                Choose(form, "CDNR", "cmbPOS", Loc, later);
                Ui.Messages.Clear();
                string dir = InTempFolder(() => Ui.Find<Button>(form, "btnGNEXCEL").PerformClick());
                Assert.Contains(Ui.Messages, m => m.Contains("CDNR REPORT FOR GSTR2 EXPORT SUCCESSFULLY"));
                // Only this return's lines are kept; Single then fails if the join with both
                // totals doubled it.
                string[] rows = File.ReadAllLines(Path.Combine(dir, "GSTR2", "CDNRE.csv")).Where(l => l.Contains("GRN1")).ToArray();
                Assert.Single(rows);
                Assert.Contains("PINV1", rows[0]);
            });
        }
    }
}
