/*
 * Drives the Purchase menu's screens on the UI thread through the Ui and Company helpers and
 * checks what they produce: report exports, the grid filled from a PDF bill, and the label queue
 * of the barcode screen. Run signs in, seeds the session once through Seed and Row, clears
 * recorded messages and then runs the test body, so each test starts with no leftover messages.
 * Report tests open a menu item, fill its prompt, export the viewer's ReportDocument to a
 * temporary file and read its tab-separated lines with Rows. Barcode tests first empty the firm's
 * AUTO_SUBITEM queue, add items of their own at the form's location, then compare the queued rows
 * and the filled label template.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace POS.Tests
{
    /// <summary>
    /// The Purchase menu on purchases, returns, orders, acknowledgements and bills of materials that Seed
    /// writes into the test company's session under codes of their own (location PL1, till PP1, suppliers
    /// PS1/PS2, items 501–503), and the barcode screen on items of its own at the location it works in.
    /// </summary>
    public class ItemsPurchaseTests
    {
        /// <summary>
        /// May and May20 fall inside the 1–31 May window the reports are asked for and June falls
        /// outside it, so each report's expected rows depend on which seeded date each row carries.
        /// </summary>
        static readonly int Y = Company.StartYear;
        static readonly DateTime May = new DateTime(Y, 5, 14), May20 = new DateTime(Y, 5, 20), June = new DateTime(Y, 6, 20);
        /// <summary>
        /// Dates as dd/MM/yyyy text, typed into the report prompts' date boxes.
        /// </summary>
        static readonly string May1 = "01/05/" + Y, May31 = "31/05/" + Y;
        /// <summary>
        /// Static, so Seed writes its rows once for all tests of the class; seeding a second time
        /// would add second copies of rows whose exact sets the assertions compare.
        /// </summary>
        static bool seeded;

        /// <summary>
        /// Sign-in comes first and seeding second; Messages is cleared after both so messages
        /// raised by either never reach assertions such as Assert.Empty(Ui.Messages).
        /// </summary>
        static void Run(Action<Login> body)
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                Seed();
                Ui.Messages.Clear();
                body(login);
            });
        }

        /// <summary>
        /// Appends a "Firm", Company.Firm pair for every table except the three listed, then
        /// inserts through a fresh session connection. Example: Row("APOS_BOM", "ItemCode", "601",
        /// …) is stored with Firm set as well, while Row("APOS_POTotal", …) is stored without it.
        /// </summary>
        static void Row(string table, params object[] columnValue)
        {
            if (!new[] { "APOS_Supplier_Master", "AUTO_Employee", "APOS_POTotal" }.Contains(table))
            {
                columnValue = columnValue.Concat(new object[] { "Firm", Company.Firm }).ToArray();
            }
            Db.Insert(Db.Session(Company.Firm, Company.Session), table, columnValue);
        }

        /// <summary>
        /// Seeded data: purchases PR1–PR4 (PR3 cancelled, PR4 in June), returns DN1–DN3 (DN3
        /// cancelled), orders PO1 in May and PO2 in June, acknowledgements AK1 in May and AK2 in
        /// June, and two bills of materials.
        /// </summary>
        static void Seed()
        {
            if (seeded) return;
            // The flag is set before the inserts, so if one of them throws, later tests do not try
            // to seed again.
            seeded = true;
            Row("APOS_Supplier_Master", "Supplier_Code", "PS1", "Supplier_Name", "Paper Co");
            Row("APOS_Supplier_Master", "Supplier_Code", "PS2", "Supplier_Name", "Pulse Mills");
            Row("AUTO_Employee", "Employee_Id", "PE1", "Employee_Name", "Ravi");
            // Each array holds reference, supplier code, date, item code, quantity, amount and
            // status, in that order.
            foreach (var p in new[] { new object[] { "PR1", "PS1", May, "501", 4m, 200m, "Billed" }, new object[] { "PR2", "PS2", May20, "502", 2m, 90m, "Billed" },
                new object[] { "PR3", "PS1", May, "501", 9m, 999m, "Cancelled" }, new object[] { "PR4", "PS2", June, "503", 1m, 10m, "Billed" } })
            {
                // One purchase line per reference; Supplier_Name is the code plus " name", and
                // Rate is 50 for every line.
                Row("APOS_PurchaseNonEntry", "Reference_No", p[0], "Supplier_Code", p[1], "Supplier_Name", p[1] + " name", "Date", p[2], "Item_Code", p[3], "Item_Description",
                    "Item " + p[3], "Quantity", p[4], "Amount", p[5], "Rate", 50m, "PESTATUS", p[6], "Location", "PL1", "Session", Company.Session);
                // A total row per reference, carrying the same amount as its line.
                Row("APOS_PENonTotal", "Reference_No", p[0], "Amount", p[5], "Location", "PL1", "Session", Company.Session);
            }
            // Each array holds reference, supplier, date and status; DN3 is the only return marked
            // "Canceled".
            foreach (var r in new[] { new object[] { "DN1", "PS1", May, "Returned" }, new object[] { "DN2", "PS2", May20, "Returned" }, new object[] { "DN3", "PS1", May, "Canceled" } })
            {
                // Here the location goes into POS_Code, while the matching total row below stores
                // it as Location.
                Row("APOS_Return", "Reference_No", r[0], "Supplier_Code", r[1], "Supplier_Name", r[1] + " name", "Date", r[2], "RISTATUS", r[3], "Item_Code", "501",
                    "Item_Description", "Item 501", "Quantity", 1m, "Rate", 50m, "Amount", 50m, "POS_Code", "PL1", "Session", Company.Session);
                Row("APOS_RTotal", "Reference_No", r[0], "Amount", 50m, "REDATE", r[2], "Location", "PL1", "Session", Company.Session);
            }
            // PO1 is dated in May and PO2 in June, so a May window yields PO1 alone.
            Row("APOS_PurchaseOrder", "Reference_No", "PO1", "Pur_OrderNo", "1", "Supplier_Code", "PS1", "Date", May, "Item_Code", "501", "Quantity", 5m, "Amount", 250m, "Location", "PL1", "Session", Company.Session);
            Row("APOS_PurchaseOrder", "Reference_No", "PO2", "Pur_OrderNo", "2", "Supplier_Code", "PS2", "Date", June, "Item_Code", "502", "Quantity", 3m, "Amount", 150m, "Location", "PL1", "Session", Company.Session);
            Row("APOS_POTotal", "Reference_No", "PO1", "Location", "PL1", "Amount", 250m);
            Row("APOS_POTotal", "Reference_No", "PO2", "Location", "PL1", "Amount", 150m);
            // Receivedby PE1 points at the employee seeded above, whose name Ravi is what the
            // invoice-wise acknowledgement report shows.
            Row("APOS_Acknowledge", "AcknowledgeNo", "AK1", "SupplierCode", "PS1", "InvoiceNo", "INV7", "Amount", 700m, "Receivedby", "PE1", "Date", May, "POSCode", "PP1", "Session", Company.Session);
            Row("APOS_Acknowledge", "AcknowledgeNo", "AK2", "SupplierCode", "PS2", "InvoiceNo", "INV8", "Amount", 800m, "Receivedby", "PE1", "Date", June, "POSCode", "PP1", "Session", Company.Session);
            // Product 601 (Cake) takes 2 of component 501 and product 602 (Bun) takes 1 of
            // component 502, so asking which products use 502 gives Bun.
            Row("APOS_BOM", "ItemCode", "601", "Item", "Cake", "MItemCode", "501", "MItem", "Flour", "MQty", 2m, "POS_Code", "PP1", "Location", "PL1");
            Row("APOS_BOM", "ItemCode", "602", "Item", "Bun", "MItemCode", "502", "MItem", "Sugar", "MQty", 1m, "POS_Code", "PP1", "Location", "PL1");
        }

        /// <summary>The report window's export: its name, parameters and data rows.</summary>
        static string Export(Control window)
        {
            // The viewer's ReportSource is cast to ReportDocument, so the window must already have
            // a loaded report when this runs.
            ReportDocument doc = (ReportDocument)Ui.Find<CrystalReportViewer>(window, "crystalReportViewer1").ReportSource;
            string file = Path.GetTempFileName();
            doc.ExportToDisk(ExportFormatType.PortableDocFormat, file);
            // The exported file is read back as text; Rows relies on its REPORT, HEADER, TABLE and
            // PARAMETER lines.
            return File.ReadAllText(file);
        }

        /// <summary>Opens a Purchase report through its prompt, with the named boxes filled, and exports it.</summary>
        static string Report(Login login, string item, params string[] nameText)
        {
            Company.Open(login, "Purchase", item);
            // Last rather than Single, because a test that opens two reports leaves an earlier
            // prompt among the owned forms.
            Form ask = login.OwnedForms.Last(f => f.Name == "ReportPrompt");
            Company.Fill(ask, nameText);
            Ui.Find<Button>(ask, "btnOK").PerformClick();
            // Pumping lets the report window open and load before the last MDI child is exported.
            Ui.Pump();
            return Export(login.MdiChildren.Last());
        }

        /// <summary>
        /// Finds the first line starting with TABLE, treats the line after it as tab-separated
        /// column names, and returns the given column's field from every later non-empty line that
        /// is not a PARAMETER line. Example: header "Reference_No\tAmount" followed by "PR2\t90"
        /// returns { "PR2" }.
        /// </summary>
        static string[] Rows(string export, string column)
        {
            string[] lines = export.Split('\n');
            int header = Array.FindIndex(lines, l => l.StartsWith("TABLE")) + 1;
            // A column that is not in the header gives -1 here, and the Split indexing below then
            // throws.
            int at = Array.IndexOf(lines[header].Split('\t'), column);
            return lines.Skip(header + 1).Where(l => l.Length > 0 && !l.StartsWith("PARAMETER")).Select(l => l.Split('\t')[at]).ToArray();
        }

        [Fact]
        public void ItemWisePurchaseEntryShowsThePeriodsPurchasesOfTheItemRange()
        {
            Run(login =>
            {
                Company.Open(login, "Purchase", "Item Wise Purchase Entry (E)");
                Form dialog = login.OwnedForms.Single(f => f is ITEMWISEPURCHASEENTRYE);
                // Blank item boxes ask for every item at location PL1.
                Company.Fill(dialog, "cmbLocation", "PL1", "cmbFrmItem", "", "cmbToItem", "");
                Ui.Find<DateTimePicker>(dialog, "Frmdate").Value = new DateTime(Y, 5, 1);
                Ui.Find<DateTimePicker>(dialog, "Todate").Value = new DateTime(Y, 5, 31);
                Ui.Find<Button>(dialog, "btnOk").PerformClick();
                Ui.Pump();
                string all = Export(Application.OpenForms.OfType<Report.ItemWisePurchaseEntryFormE>().Last());
                Assert.StartsWith("REPORT\tITEMPURCHASEREPORT.rpt", all);
                Assert.Contains("HEADER\tITEM WISE PURCHASE FROM 01 May " + Y + " TO 31 May " + Y, all);
                // In May the lines are PR1 (501), PR2 (502) and PR3 (501, cancelled), so exactly
                // one 501 shows that the cancelled line is left out; PR4's item 503 is dated in
                // June.
                Assert.Equal(new[] { "501", "502" }, Rows(all, "Item_Code").OrderBy(c => c));
                // Narrowing the range to 502–503 leaves only 502, because 503 was bought only in
                // June.
                Company.Fill(dialog, "cmbFrmItem", "502", "cmbToItem", "503");
                Ui.Find<Button>(dialog, "btnOk").PerformClick();
                Ui.Pump();
                // The report window is looked up again because clicking OK a second time opens a
                // new one.
                Assert.Equal(new[] { "502" }, Rows(Export(Application.OpenForms.OfType<Report.ItemWisePurchaseEntryFormE>().Last()), "Item_Code"));
            });
        }

        [Fact]
        public void SupplierWisePurchaseReportsListThePeriodsPurchasesOfTheSupplierRange()
        {
            Run(login =>
            {
                // With the supplier range PS2–PS2 in May, only PR2 qualifies; PR4 is PS2's as well
                // but dated in June.
                string detail = Report(login, "Supplier Wise Purchase (E)", "txtLocation", "PL1", "txtFromSupplier", "PS2", "txtToSupplier", "PS2", "txtFromDate", May1, "txtToDate", May31);
                Assert.StartsWith("REPORT\tPurSupplierWiseRpt.rpt", detail);
                Assert.Equal(new[] { "PR2" }, Rows(detail, "Reference_No"));
                string summary = Report(login, "Supplier Wise Purchase Summary (E)", "txtLocation", "PL1", "txtFromDate", May1, "txtToDate", May31);
                // The summary covers every supplier, and it does list the cancelled PR3 along with
                // PR1 and PR2.
                Assert.Equal(new[] { "PR1", "PR2", "PR3" }, Rows(summary, "Reference_No").OrderBy(r => r));
            });
        }

        [Fact]
        public void ReturnReportsLeaveOutCancelledReturns()
        {
            Run(login =>
            {
                string returns = Report(login, "Purchase Return Report", "txtLocation", "PL1", "txtFromDate", May1, "txtToDate", May31);
                Assert.StartsWith("REPORT\tPurchaseReturnReport.rpt", returns);
                // DN1 and DN2 fall in May; DN3 is in May too but is left out because it is
                // cancelled.
                Assert.Equal(new[] { "DN1", "DN2" }, Rows(returns, "Reference_No"));
                string goods = Report(login, "Goods Return Supplier Wise", "txtLocation", "PL1", "txtFromSupplier", "PS1", "txtToSupplier", "PS1", "txtFromDate", May1, "txtToDate", May31,
                    "txtReportType", "Summary");
                Assert.StartsWith("REPORT\tGoodsReturnSupplierWiseSummaryReport.rpt", goods);
                // Restricted to supplier PS1, DN2 (PS2) drops out and DN3 is cancelled, so DN1 is
                // the only row.
                Assert.Equal(new[] { "DN1" }, Rows(goods, "Reference_No"));
            });
        }

        [Fact]
        public void PurchaseOrderReportListsTheOrdersOfThePeriod()
        {
            Run(login =>
            {
                string orders = Report(login, "Purchase Order Report", "txtType", "DATE", "txtLocation", "PL1", "txtFromDate", May1, "txtToDate", May31);
                // PO2 is dated in June, outside the window, so only PO1 appears.
                Assert.Equal(new[] { "PO1" }, Rows(orders, "Reference_No"));
                // The order amount arrives in a column named Expr1, formatted with two decimals
                // (250 becomes "250.00").
                Assert.Equal(new[] { "250.00" }, Rows(orders, "Expr1"));
            });
        }

        [Fact]
        public void AcknowledgementReportListsThePeriodsAcknowledgementsBySupplierOrInvoice()
        {
            Run(login =>
            {
                // The window runs from 1 May to 30 June, so it takes in both AK1 (May) and AK2
                // (June).
                string bySupplier = Report(login, "Material Acknowledgement Payment", "txtPOS", "PP1", "txtFromDate", May1, "txtToDate", "30/06/" + Y);
                Assert.StartsWith("REPORT\tACKNOWLEDGESUPPLIERREPORT.rpt", bySupplier);
                Assert.Equal(new[] { "AK1", "AK2" }, Rows(bySupplier, "AcknowledgeNo").OrderBy(a => a));
                // The invoice range INV8–INV9 matches AK2 only, and its receiver PE1 is shown by
                // name.
                string byInvoice = Report(login, "Material Acknowledgement Payment", "txtType", "INVOICE", "txtPOS", "PP1", "txtFrom", "INV8", "txtTo", "INV9",
                    "txtFromDate", May1, "txtToDate", "30/06/" + Y);
                Assert.StartsWith("REPORT\tACKNOWLEDGEINVOICEREPORT.rpt", byInvoice);
                Assert.Equal(new[] { "Ravi" }, Rows(byInvoice, "Employee_Name"));
            });
        }

        [Fact]
        public void BomReportListsProductsOrTheProductsThatUseAComponent()
        {
            Run(login =>
            {
                // Without a type, the report lists every product made at till PP1 and location
                // PL1.
                string items = Report(login, "Item BOM Report", "txtPOS", "PP1", "txtLocation", "PL1");
                Assert.StartsWith("REPORT\tItemBOMReport.rpt", items);
                Assert.Equal(new[] { "601", "602" }, Rows(items, "ItemCode"));
                // The "Item Uses" type with component range 502–502 lists the products that
                // consume 502.
                string uses = Report(login, "Item BOM Report", "txtType", "Item Uses", "txtPOS", "PP1", "txtLocation", "PL1", "txtFromCode", "502", "txtToCode", "502");
                Assert.StartsWith("REPORT\tItemUsesBOMReport.rpt", uses);
                Assert.Equal(new[] { "Bun" }, Rows(uses, "Item"));
            });
        }

        [Fact]
        public void ReportRefusesADateThatIsNoDate()
        {
            Run(login =>
            {
                Company.Open(login, "Purchase", "Purchase Return Report");
                Form ask = login.OwnedForms.Last(f => f.Name == "ReportPrompt");
                // 31 February does not exist, so the date text cannot be parsed.
                Company.Fill(ask, "txtLocation", "PL1", "txtFromDate", "31/02/" + Y);
                Ui.Find<Button>(ask, "btnOK").PerformClick();
                Ui.Pump();
                Assert.Contains(Ui.Messages, m => m.Contains("not recognized as a valid DateTime"));
                // The window still opens, but its viewer was never given a report.
                Assert.Null(Ui.Find<CrystalReportViewer>(login.MdiChildren.Last(), "crystalReportViewer1").ReportSource);
            });
        }

        /// <summary>A supplier's bill with the given text lines, as a PDF file.</summary>
        static string Pdf(string folder, params string[] lines)
        {
            PdfDocumentBuilder builder = new PdfDocumentBuilder();
            PdfDocumentBuilder.AddedFont font = builder.AddStandard14Font(Standard14Font.Helvetica);
            PdfPageBuilder page = builder.AddPage(PageSize.A4);
            // Each line sits 15 points below the previous one, starting at y = 800 near the top of
            // the A4 page, so the third line is at 770 and the text reads back in list order.
            for (int i = 0; i < lines.Length; i++)
            {
                page.AddText(lines[i], 10, new PdfPoint(30, 800 - 15 * i), font);
            }
            // The file name is fixed, so each call overwrites bill.pdf in the given folder.
            string file = Path.Combine(folder, "bill.pdf");
            File.WriteAllBytes(file, builder.Build());
            return file;
        }

        [Fact]
        public void UploadPurchaseFromPdfReadsTheBillsProductLinesIntoTheMappedColumns()
        {
            Run(login =>
            {
                // The import keeps a dump of the bill's text in D:\NORVENO, which the working folder must hold.
                string folder = Path.Combine(Path.GetTempPath(), "pdfbill" + Guid.NewGuid().ToString("N")), before = Directory.GetCurrentDirectory();
                // Creates the dump folder and makes the scratch folder current; the finally block
                // below undoes both.
                Directory.CreateDirectory(Path.Combine(folder, "D:", "NORVENO"));
                Directory.SetCurrentDirectory(folder);
                try
                {
                    // A heading with no product fields, four product lines, and one line ("abc")
                    // whose price is not a number.
                    string pdf = Pdf(folder, "TAX INVOICE Sun Foods", "PKT 10.50 SOAP BAR 2 3401 30.00 18 2.00 8.50", "BOX 120 TEA DUST 1 0902 150 5 0 114",
                        "PCS abc JUNK 1 2 3", "PCS 7.25 PEN 500 10 9608 10 12 0.25 7", "PKT 5.00 SALT 1 2501 20.00 5 % 1.00 4.00");
                    string mapping = Path.Combine(folder, "map.json");
                    // Maps the import's fields to column headings; the "Unknown" key produces no
                    // column, as the six-column check below shows.
                    File.WriteAllText(mapping, "{\"SerialNo\":\"S.No\",\"ProductName\":\"Item\",\"Price\":\"Rate\",\"MRP\":\"MRP\",\"TaxRate\":\"GST\",\"NetRate\":\"Net\",\"Unknown\":\"X\"}");
                    Company.Open(login, "Purchase", "Upload Purchase from PDF");
                    Form form = login.OwnedForms.Single(f => f is UploadPurchasefromPDF);
                    Company.Fill(form, "txtFILEPATHPDF", pdf, "txtFILEPATHMAPPING", mapping);
                    Ui.Find<Button>(form, "btnImport").PerformClick();
                    DataTable grid = (DataTable)Ui.Find<DataGridView>(form, "dgvIMPORTPURCHASEBILL").DataSource;
                    // Columns follow the order of the mapping, each named by its mapped heading.
                    Assert.Equal(new[] { "S.No", "Item", "Rate", "MRP", "GST", "Net" }, grid.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                    // Serial numbers count the kept product lines in order, and the tax rate gets
                    // a percent sign appended (18 becomes "18%").
                    Assert.Equal(new object[] { "1", "SOAP BAR", "10.50", "30.00", "18%", "8.50" }, grid.Rows[0].ItemArray);
                    // A price written without decimals stays as written ("120").
                    Assert.Equal(new object[] { "2", "TEA DUST", "120", "150", "5%", "114" }, grid.Rows[1].ItemArray);
                    // A line whose price is no number is dropped; a name ends at its first number ("PEN 500": 500 is skipped, 10 is the HSN).
                    Assert.Equal(new object[] { "3", "PEN", "7.25", "9608", "10%", "0.25" }, grid.Rows[2].ItemArray);
                    // A tax rate with its percent sign apart leaves discount and net rate in their places.
                    Assert.Equal(new object[] { "4", "SALT", "5.00", "20.00", "5%", "4.00" }, grid.Rows[3].ItemArray);
                    // Four rows: the heading line and the "abc" line produce none.
                    Assert.Equal(4, grid.Rows.Count);
                    Assert.Contains("SOAP BAR", File.ReadAllText(@"D:\NORVENO\pdf_dump.txt"));
                    Assert.Empty(Ui.Messages);
                    // A path to a file that does not exist is refused with a message instead of an
                    // import.
                    Company.Fill(form, "txtFILEPATHPDF", Path.Combine(folder, "none.pdf"));
                    Ui.Find<Button>(form, "btnImport").PerformClick();
                    Assert.Contains(Ui.Messages, m => m.Contains("No file exists"));
                }
                finally
                {
                    // The previous current directory is restored first, so the scratch folder is
                    // no longer current when it is deleted with everything under it.
                    Directory.SetCurrentDirectory(before);
                    Directory.Delete(folder, true);
                }
            });
        }

        /// <summary>Purchase > Barcode Printing with an empty label queue, and the location it works in.</summary>
        static Form Barcodes(Login login, out string location)
        {
            // Emptying the firm's label queue first means Queue shows only the labels this test
            // adds.
            Db.Execute(Db.Session(Company.Firm, Company.Session), "delete from AUTO_SUBITEM where Firm=@Firm", "@Firm", Company.Firm);
            Company.Open(login, "Purchase", "Barcode Printing");
            Form form = login.OwnedForms.Single(f => f is BarCodePrinting);
            // Items must be seeded at the location the form holds in its private location field,
            // because that is where the form looks them up.
            location = Ui.Field<string>(form, "location");
            // Till PP1 matches the POS_Code that Item gives each rate row.
            Company.Fill(form, "cmbPOS", "PP1");
            return form;
        }

        /// <summary>An item at the location: its barcode, 12 in stock, MRP 30, rates 28, the given second rate and 0.</summary>
        static void Item(string location, string code, string barcode, double rateS = 0)
        {
            // QOH 12 is what the form then shows as "12.000".
            Row("APOS_PurchaseMaster", "Item_Code", code, "Item_Description", "Item " + code, "BarCode", barcode, "BarCode_Print", "P" + code, "QOH", 12m, "Location", location);
            // MRP 30 and first rate 28 come back as "30.00" and "28.00"; the third rate is 0.
            Row("APOS_TempRate", "Item_Code", code, "POS_Code", "PP1", "Location", location, "MRP", 30m, "Rate_F", 28.0, "Rate_S", rateS, "Rate_T", 0.0, "ModifyDate", May);
        }

        static void Add(Form form, string code, string qty)
        {
            // The item code is set directly on the box; the quantity then goes in through
            // Company.Fill, and Add queues the labels.
            Ui.Find<TextBox>(form, "textBox1").Text = code;
            Company.Fill(form, "textBox2", qty);
            Ui.Find<Button>(form, "btnADD").PerformClick();
        }

        /// <summary>Prints the queue in a one-across size through its template; the filled template of the last label.</summary>
        static string Print(Form form, string size)
        {
            // Writes a template named after the size into the program folder; printing fills its
            // placeholders from the last queued label.
            File.WriteAllText(DataMAccess.ProgramFolder() + size + ".prn", "FIRM1|DESCRIPTION1|!10500746679|00746679|MRP1|RATE1|BBD1|IPKDDATE1|B/B6MONTHS1|BATCH021926|FSSAINo1|WQTY1");
            Ui.Find<ComboBox>(form, "cmbPSIZE").SelectedItem = size;
            Ui.Find<Button>(form, "btnPRINT").PerformClick();
            // Trimmed, so a trailing line break does not affect comparisons.
            return File.ReadAllText(DataMAccess.ProgramFolder() + "PCSNPTEMPBAT.txt").TrimEnd();
        }

        static DataTable Queue()
        {
            // Only rows with VPRINT '1' are returned, ordered by ID, which is the order in which
            // they were queued.
            return Db.Query(Db.Session(Company.Firm, Company.Session), "select Code,MRP,SaleRate,BATCHNO,BBD,FSSAI,BTYPE from AUTO_SUBITEM where Firm=@Firm and VPRINT='1' order by ID", "@Firm", Company.Firm);
        }

        [Fact]
        public void BarcodeLabelsOfChosenItemsAndRatesAreQueuedAndPrintedThroughTheSizesTemplate()
        {
            Run(login =>
            {
                Form form = Barcodes(login, out string location);
                Item(location, "511", "8901234");
                Item(location, "512", "89012345", 25);
                // A quantity of "x" fails to parse, shows the format message and queues nothing.
                Add(form, "511", "x");
                Assert.Contains("Input string was not in a correct format.", Ui.Messages.Last());
                Assert.Empty(Queue().Rows);
                Ui.Find<TextBox>(form, "textBox1").Text = "511";
                // Entering the code alone fills the description, stock, MRP and rate boxes.
                Assert.Equal(new[] { "Item 511", "12.000", "30.00", "28.00" }, new[] { "txtPARTICULAR", "label9", "textBox3", "textBox4" }.Select(n => Ui.Find<Control>(form, n).Text));
                // A quantity of 2 queues two rows for 511, as the queue check below shows.
                Add(form, "511", "2");
                // A second rate at the item's MRP opens the rate list; the rate chosen there goes on the label.
                Timer pick = new Timer { Interval = 100 };
                pick.Tick += (s, e) =>
                {
                    RATELIST list = Application.OpenForms.OfType<RATELIST>().FirstOrDefault(f => f.Visible);
                    if (list == null) return;
                    DataGridView rates = Ui.Find<DataGridView>(list, "dgvRATE");
                    // The second row is picked; for item 512 it carries the rate 25 that is
                    // checked below.
                    rates.CurrentCell = rates.Rows[1].Cells[0];
                    Ui.Call(list, "RATELIST_KeyDown", list, new KeyEventArgs(Keys.Return));
                };
                pick.Start();
                Ui.Find<TextBox>(form, "textBox1").Text = "512";
                // Stopped so that the timer cannot act on any later rate list.
                pick.Stop();
                Assert.Equal("25", Ui.Find<TextBox>(form, "textBox4").Text);
                // Batch B7, best-before of 6 MONTHS and weight "500 G"; the checkboxes below put
                // the packed date, best-before and FSSAI lines on the label.
                Company.Fill(form, "txtBATCHNO", "B7", "txtYMD", "6", "cmbYMD", "MONTHS", "txtWQTY", "500 G");
                Ui.Find<DateTimePicker>(form, "datePKD").Value = May;
                foreach (string box in new[] { "chkPKD", "chkBBD", "chkFSSAI" }) Ui.Find<CheckBox>(form, box).Checked = true;
                Company.Fill(form, "textBox2", "1");
                Ui.Find<Button>(form, "btnADD").PerformClick();
                // Six columns are compared, leaving out BTYPE: the two 511 rows carry no batch,
                // best-before or FSSAI, while the 512 row carries rate 25, batch B7 and both
                // texts.
                Assert.Equal(new[] { "511|30.00|28.00|||", "511|30.00|28.00|||", "512|30.00|25|B7|BBD - 90 days|FSSAI No. 12345678901234" },
                    Queue().Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray.Take(6))));
                // Labels added by item code are typed NOR, unlike the PUR labels queued from a
                // purchase.
                Assert.All(Queue().Rows.Cast<DataRow>(), r => Assert.Equal("NOR", r["BTYPE"]));
                Assert.Equal("Test Traders|Item 512|!10589012345|89012345|30.00|25|BBD - 90 days|PKD. 14/05/" + Y + "|B/B 6 MONTHS|BATCH  B7|FSSAI No. 12345678901234|500 G",
                    Print(form, "T50X25S"));
                // Printing empties the firm's queue and leaves no rows for the firm in
                // APOS_TEMPSI.
                Assert.Empty(Queue().Rows);
                Assert.Empty(Db.Query(Db.Session(Company.Firm, Company.Session), "select IROW from APOS_TEMPSI where IFIRMCOL1=@Firm", "@Firm", Company.Firm).Rows);
            });
        }

        [Fact]
        public void LabelBarcodeCommandFollowsTheBarcodesLength()
        {
            Run(login =>
            {
                Form form = Barcodes(login, out string location);
                // Barcodes of 1, 7 and 8 characters each lead to a different command in the filled
                // template; each pass queues and prints a single label, so the output reflects
                // that item.
                foreach (var (code, barcode, command) in new[] { ("521", "7", "!1047|7|"), ("522", "8901234", "!105890123!1004|8901234|"), ("523", "89012345", "!10589012345|89012345|") })
                {
                    Item(location, code, barcode);
                    Add(form, code, "1");
                    Assert.Contains("|Item " + code + "|" + command, Print(form, "T25X25S"));
                }
            });
        }

        [Fact]
        public void PurchaseWiseLabelsComeFromThePurchaseChosenInTheReferenceList()
        {
            Run(login =>
            {
                Form form = Barcodes(login, out string location);
                Item(location, "531", "5310");
                Item(location, "532", "5320");
                foreach (var (code, qty) in new[] { ("531", 2m), ("532", 1m) })
                {
                    // Two lines of purchase PB1 with quantities 2 and 1, and batches X531 and
                    // X532.
                    Row("APOS_PurchaseEntry", "Reference_No", "PB1", "Pur_EntryNo", "PE1", "Supplier_Name", "Paper Co", "PESTATUS", "Completed", "Item_Code", code, "Item_Description", "Item " + code,
                        "Quantity", qty, "Batch_No", "X" + code, "Location", location, "Session", Company.Session);
                }
                // Purchase-wise mode; the reference list then opens through pictureBox2's click
                // handler.
                Ui.Find<RadioButton>(form, "radioButton4").Checked = true;
                Ui.Call(form, "pictureBox2_Click", form, EventArgs.Empty);
                ListofUser list = Application.OpenForms.OfType<ListofUser>().Single();
                DataGridView refs = Ui.Find<DataGridView>(list, "dgvHELP");
                // The first reference row is picked; the queue check below shows it was PB1's
                // lines that were queued.
                refs.CurrentCell = refs.Rows[0].Cells[0];
                Ui.Call(list, "dataGridView1_KeyDown", list, new KeyEventArgs(Keys.Return));
                Ui.Find<Button>(form, "btnADD").PerformClick();
                // One label per purchased unit, with the purchase's batch and type PUR, at the
                // item's MRP and first rate.
                Assert.Equal(new[] { "531|30.00|28.00|X531|PUR", "531|30.00|28.00|X531|PUR", "532|30.00|28.00|X532|PUR" },
                    Queue().Rows.Cast<DataRow>().Select(r => string.Join("|", r["Code"], r["MRP"], r["SaleRate"], r["BATCHNO"], r["BTYPE"])));
            });
        }

        [Fact]
        public void LabelSheetShowsTheQueuedLabelsWithReadableBarcodes()
        {
            Run(login =>
            {
                Form form = Barcodes(login, out string location);
                Item(location, "541", "8905541");
                Add(form, "541", "2");
                // Size A46X3 is used to show the label sheet instead of printing straight away.
                Ui.Find<ComboBox>(form, "cmbPSIZE").SelectedItem = "A46X3";
                Ui.Find<Button>(form, "btnSHOW").PerformClick();
                Ui.Pump();
                Form sheet = Application.OpenForms.OfType<Report.PrintBarcodes>().Single();
                // Two rows, one for each label of quantity 2.
                Assert.Equal(2, Ui.Field<DataTable>(sheet, "labels").Rows.Count);
                // The drawn sheet must contain a barcode that can be decoded back to the item's
                // barcode.
                ZXing.Result read = new ZXing.BarcodeReader().Decode((System.Drawing.Bitmap)Ui.Find<PictureBox>(sheet, "picSheet").Image);
                Assert.Equal("8905541", read.Text);
                Ui.Find<Button>(sheet, "btnPrint").PerformClick();
                // Printing the sheet with no printer installed ends in a message.
                Assert.Contains("No printer is installed.", Ui.Messages.Last());
            });
        }
    }
}
