/*
 * Exercises the Reports menu windows against rows that Seed writes once into the signed-in test
 * company's session. Report-style windows go through Report: it opens the menu item, fills the
 * ReportPrompt boxes, presses OK, exports the viewer's ReportDocument and returns its text. Rows
 * and Parameter then count the tab-separated data lines or read a PARAMETER value. Grid windows go
 * through Sheet, which presses SHOW and then EXCEL and finds the newly written workbook by its
 * write time. The seeded bills, day book, bank, coupon, staff, enquiry and stock rows are chosen
 * so that May ranges include some rows and exclude others.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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
    /// The Reports menu on the sales, day book, bank, coupon, staff, enquiry and stock rows that
    /// Seed writes into the test company's session (days past the 12th, as the dd/MM/yyyy text
    /// that the report windows read shows).
    /// </summary>
    public class ReportsTests
    {
        /// <summary>
        /// All seeded dates fall in April to June of Company.StartYear. The May text values feed
        /// the dd/MM/yyyy prompts, while the DateTime values go into rows.
        /// </summary>
        static readonly int Y = Company.StartYear;
        static readonly string May1 = "01/05/" + Y, May31 = "31/05/" + Y, May14 = "14/05/" + Y;
        static readonly DateTime Apr10 = new DateTime(Y, 4, 10), May = new DateTime(Y, 5, 14), May20 = new DateTime(Y, 5, 20), June = new DateTime(Y, 6, 20);
        /// <summary>
        /// The flag is set before any row is written, so Seed runs at most once per process even if
        /// it fails partway.
        /// </summary>
        static bool seeded;

        /// <summary>
        /// Sign-in must come before Seed, because Row reads Company.Firm and Company.Session.
        /// </summary>
        static void Run(Action<Login> body)
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                Seed();
                body(login);
            });
        }

        /// <summary>
        /// Values come as name/value pairs. Tables outside the list get a "Firm" pair appended, so
        /// Row("APOS_SaleInfo", "POS_Code", "RP1", ...) also writes Firm = Company.Firm.
        /// </summary>
        static void Row(string table, params object[] columnValue)
        {
            if (!new[] { "APOS_Customer", "APOS_Supplier_Master", "APOS_DayBook_Master", "AUTO_Employee", "AUTO_EMPATTENDANCE", "AUTO_CUSTOMERENQUIRY", "AUTO_CUSTOMERFOLLOWUP" }.Contains(table))
            {
                columnValue = columnValue.Concat(new object[] { "Firm", Company.Firm }).ToArray();
            }
            Db.Insert(Db.Session(Company.Firm, Company.Session), table, columnValue);
        }

        static void Bill(string no, DateTime date, string status, decimal amount, params object[] itemQtyNet)
        {
            Row("APOS_BillPrint", "Bill_No", no, "Prefix", "RB", "POS_Code", "RP1", "DPOS", "RP1", "Location", "RL1", "Date", date, "Bill_Status", status, "Sett_Type", "Bill", "Cust_Code", "RC1",
                "Taxable_Amt", amount - 10, "NonTax_Amt", 0m, "VT_Value", 5m, "ST_Value", 5m, "IGST", 0m, "Cess", 0m, "Round_Value", 0m, "Amount", amount, "Session", Company.Session);
            for (int i = 0; i < itemQtyNet.Length; i += 3)
            {
                Row("APOS_Billing", "Bill_No", no, "POS_Code", "RP1", "DPOS", "RP1", "Location", "RL1", "Date", date, "Bill_Status", status, "Sett_Type", "Bill", "ITYPE", i == 0 ? "N" : "I",
                    "Item_Code", itemQtyNet[i], "Item_Description", "Item " + itemQtyNet[i], "Quantity", itemQtyNet[i + 1], "NetAmount", itemQtyNet[i + 2], "Item_Rate", 50m,
                    "UnitType", "SU", "UC", itemQtyNet[i] as string == "R102" ? 2m : 0m, "APur_Cost", 30m, "Pur_Cost", 40m, "Taxable_Amt", itemQtyNet[i + 2], "Session", Company.Session);
            }
        }

        static void Seed()
        {
            if (seeded) return;
            seeded = true;
            Row("APOS_SaleInfo", "POS_Code", "RP1", "Company_Name", Company.Firm);
            Row("APOS_Customer", "Cust_Code", "RC1", "Cust_Name", "Asha Rao", "Cust_MobileNo", "9811111111");
            Row("APOS_Supplier_Master", "Supplier_Code", "RS1", "Supplier_Name", "Sun Foods");
            Row("APOS_Supplier_Master", "Supplier_Code", "RS2", "Supplier_Name", "Star Mills");
            foreach (var it in new[] { new object[] { "R101", "RG1", "RS1", 2m }, new object[] { "R102", "RG2", "RS2", 80m } })
            {
                Row("APOS_PurchaseMaster", "Item_Code", it[0], "Item_Description", "Item " + it[0], "Item_Group", it[1], "Supplier_Code", it[2], "QOH", it[3], "Minimum_Level", 5m,
                    "Maximum_Level", 50m, "Location", "RL1", "Brand", "RB1", "Category", "RC", "Expire", "Y", "MRP", 60m);
                Row("APOS_Item_Master", "Item_Code", it[0], "Location", "RL1", "POS_Code", "RP1", "Purchase_Tax", "5");
            }
            // RB1 (May, 150) is the only billed May sale. RB2 falls in June, and RB3 is cancelled,
            // so the May reports count it nowhere.
            Bill("RB1", May, "Billed", 150m, "R101", 2m, 100m, "R102", 1m, 50m);
            Bill("RB2", June, "Billed", 160m, "R101", 3m, 160m);
            Bill("RB3", May, "Cancelled", 999m, "R102", 9m, 999m);
            // R101's expiry on 20 May puts it inside the May range of the Expired Items report.
            Row("APOS_TempRate", "Item_Code", "R101", "Item_Description", "Item 101", "Location", "RL1", "Expiry_Date", May20, "MRP", 60m);
            // Rent is an indirect expense, Commission indirect income and Cartage a direct
            // expense. The profit and loss and trading tests split the heads by these types.
            Row("APOS_DayBook_Master", "DBHead", "Rent", "DBType", "Indirect Expense");
            Row("APOS_DayBook_Master", "DBHead", "Commission", "DBType", "Indirect Income");
            Row("APOS_DayBook_Master", "DBHead", "Cartage", "DBType", "Direct Expense");
            foreach (var d in new[] { new object[] { "Rent", "Payment", 700m }, new object[] { "Commission", "Receipt", 250m }, new object[] { "Cartage", "Payment", 80m } })
            {
                Row("APOS_DayBook_Management", "DayBook_Head", d[0], "DayBook_Type", d[1], "Amount", d[2], "Date", May, "Status", "Saved", "Settlement_Mode", "Cash", "Session", Company.Session);
            }
            // The April receipt of 1000 becomes May's opening balance (CRAMT). The May payment of
            // 400 (RPY1) is the period's debit, so closing = 1000 - 400 = 600. The cancelled 300
            // and June's 500 are left out.
            Row("AUTO_BANKBALANCE", "Bank_Name", "Reports Bank", "Receipt", 1000m, "Payment", 0m, "Date", Apr10, "Status", "Saved", "Session", Company.Session);
            Row("AUTO_BANKBALANCE", "Bank_Name", "Reports Bank", "Receipt", 0m, "Payment", 400m, "Date", May, "Status", "Saved", "Session", Company.Session, "RPNO", "RPY1");
            Row("AUTO_BANKBALANCE", "Bank_Name", "Reports Bank", "Receipt", 0m, "Payment", 300m, "Date", May, "Status", "Cancelled", "Session", Company.Session);
            Row("AUTO_BANKBALANCE", "Bank_Name", "Reports Bank", "Receipt", 500m, "Payment", 0m, "Date", June, "Status", "Saved", "Session", Company.Session);
            Row("AUTO_COUPON", "Cust_Code", "RC1", "CouponNo", "RCP1", "CouponAmt", 20m, "CouDate", May, "GU", "Y", "Session", Company.Session);
            Row("AUTO_COUPON", "Cust_Code", "RC1", "CouponNo", "RCP2", "CouponAmt", 30m, "CouDate", May, "GU", "N", "Session", Company.Session);
            // Each employee is present once in May with a daily salary of 500, so the May salary
            // report lists both.
            foreach (var e in new[] { new[] { "RE1", "Ravi Kumar" }, new[] { "RE2", "Meena Das" } })
            {
                Row("AUTO_Employee", "Employee_Id", e[0], "Employee_Name", e[1]);
                Row("AUTO_EMPATTENDANCE", "Employee_Id", e[0], "Date", May, "Present", "1", "Dsalary", 500m);
            }
            // The enquiry is dated May but its follow-up falls in June. A May range therefore
            // finds it by enquiry date and not by follow-up date.
            Row("AUTO_CUSTOMERENQUIRY", "MobileNo", "9822222222", "Name", "Kiran Shah", "EnquiryDate", May);
            Row("AUTO_CUSTOMERFOLLOWUP", "MobNo", "9822222222", "EnqDate", May, "Followupdate", June, "FollowupStatus", "Open");
        }

        /// <summary>Opens a report window through its menu item and prompt; returns what its report exports (null: no report).</summary>
        static string Report(Login login, string item, params string[] boxText)
        {
            // The prompt is taken as the last owned form named ReportPrompt, and boxText is given
            // to Company.Fill.
            Company.Open(login, "Reports", item);
            Form ask = login.OwnedForms.Last(f => f.Name == "ReportPrompt");
            Company.Fill(ask, boxText);
            Ui.Find<Button>(ask, "btnOK").PerformClick();
            Ui.Pump();
            ReportDocument doc = (ReportDocument)Ui.Find<CrystalReportViewer>(login.MdiChildren.Last(), "crystalReportViewer1").ReportSource;
            if (doc == null) return null;
            // The export goes to a fresh temp file, and its whole text is returned.
            string file = Path.GetTempFileName();
            doc.ExportToDisk(ExportFormatType.PortableDocFormat, file);
            return File.ReadAllText(file);
        }

        /// <summary>The exported data rows that hold that value in a column.</summary>
        static int Rows(string text, string value)
        {
            // PARAMETER lines are skipped, and a line counts only when one whole tab field equals
            // value. "RB1" therefore never matches "RB10".
            return text.Split('\n').Count(l => !l.StartsWith("PARAMETER\t") && l.Split('\t').Contains(value));
        }

        static decimal Parameter(string text, string name)
        {
            // Single throws unless exactly one PARAMETER line has that name. The third field is
            // parsed with the invariant culture, so "75.00" reads the same on any machine.
            return decimal.Parse(text.Split('\n').Single(l => l.StartsWith("PARAMETER\t" + name + "\t")).Split('\t')[2], CultureInfo.InvariantCulture);
        }

        /// <summary>Shows a date-range sheet (SHOW), then writes it with EXCEL; returns the grid and the workbook.</summary>
        static XLWorkbook Sheet(Login login, string item, string grid, out DataGridView rows)
        {
            // SHOW must run before the grid is read. The grid then stays bound for the caller's
            // checks after EXCEL.
            Company.Open(login, "Reports", item);
            Form form = login.OwnedForms.Last();
            Ui.Find<Button>(form, "btnSHOW").PerformClick();
            rows = Ui.Find<DataGridView>(form, grid);
            // The start time is taken one second back to cover coarse file timestamps. Single then
            // requires exactly one Export_*.xlsx written since then, and the caller disposes the
            // workbook.
            DateTime start = DateTime.Now.AddSeconds(-1);
            Ui.Find<Button>(form, "btnEXCEL").PerformClick();
            return new XLWorkbook(Directory.GetFiles(Path.GetTempPath(), "Export_*.xlsx").Single(f => File.GetLastWriteTime(f) >= start));
        }

        [Fact]
        public void MonthlySaleReportSumsEachMonthAndTheYearAndExportsAWorkbook()
        {
            Run(login =>
            {
                Company.Open(login, "Reports", "Monthly Sale Report");
                // The grid columns read here are 0 month, 1 bill count, 2 taxable amount and 9
                // amount.
                Form form = login.OwnedForms.OfType<MonthlySaleReport>().Single();
                ComboBox pos = Ui.Find<ComboBox>(form, "cmbPOS");
                pos.SelectedIndex = pos.FindStringExact("RP1");
                Assert.Equal("RP1", pos.Text);
                Ui.Find<Button>(form, "btnGET").PerformClick();
                DataGridView grid = Ui.Find<DataGridView>(form, "dgvMONTHLYSR");
                // Row 1 is May and row 13 is Total. May counts only RB1 (140 taxable, 150 in all),
                // because RB3 is cancelled.
                Assert.Equal(14, grid.Rows.Count);
                Assert.Equal(new[] { "May", "1", "140.00", "150.00" }, new[] { 0, 1, 2, 9 }.Select(c => grid.Rows[1].Cells[c].Value.ToString()));
                // Total = RB1 + RB2: two bills, 140 + 150 = 290 taxable and 150 + 160 = 310 in
                // all.
                Assert.Equal(new[] { "Total", "2", "290.00", "310.00" }, new[] { 0, 1, 2, 9 }.Select(c => grid.Rows[13].Cells[c].Value.ToString()));
                DateTime start = DateTime.Now;
                Ui.Find<Button>(form, "btnEXPORTTOEXCEL").PerformClick();
                // The same one-second window, applied to Book_*.xlsx files, identifies this
                // export.
                string book = Directory.GetFiles(Path.GetTempPath(), "Book_*.xlsx").Single(f => File.GetLastWriteTime(f) >= start.AddSeconds(-1));
                using (XLWorkbook wb = new XLWorkbook(book))
                {
                    Assert.Equal(Company.Firm, wb.Worksheet(1).Cell("A2").GetString());
                    Assert.Equal("Total", wb.Worksheet(1).Cell("A22").GetString());
                    Assert.Equal(310d, wb.Worksheet(1).Cell("J22").GetDouble());
                }
                // A lower-case "june" is still accepted, and the grid then holds just June's row:
                // RB2 with 160.
                Ui.Find<ComboBox>(form, "cmbMONTH").Text = "june";
                Ui.Find<Button>(form, "btnGET").PerformClick();
                Assert.Equal(new[] { "June", "1", "160.00" }, new[] { 0, 1, 9 }.Select(c => grid.Rows[0].Cells[c].Value.ToString()));
                // An unknown month ends in a message starting "Error 387" instead of an exception
                // escaping.
                Ui.Find<ComboBox>(form, "cmbMONTH").Text = "Smarch";
                Ui.Find<Button>(form, "btnGET").PerformClick();
                Assert.StartsWith("Error 387", Ui.Messages.Last());
            });
        }

        [Fact]
        public void BankLedgerCarriesOpeningAndClosingBalances()
        {
            Run(login =>
            {
                string text = Report(login, "Bank Ledger", "txtBank", "Reports Bank", "txtFromDate", May1, "txtToDate", May31);
                Assert.Contains("PARAMETER\tCRAMT\t1000.00\n", text);
                Assert.Contains("PARAMETER\tTRDR\t400.00\n", text);
                Assert.Contains("PARAMETER\tTCRDR\t600.00\n", text);
                Assert.True(Rows(text, "RPY1") == 1 && Rows(text, "Reports Bank") == 1);
                // An impossible date (month 13) yields no report and exactly one message.
                int shown = Ui.Messages.Count;
                Assert.Null(Report(login, "Bank Ledger", "txtBank", "Reports Bank", "txtFromDate", "31/13/" + Y, "txtToDate", May31));
                Assert.Equal(shown + 1, Ui.Messages.Count);
                // A month-first machine reads the dd/MM/yyyy range as the balances do.
                CultureInfo shop = CultureInfo.CurrentCulture;
                // The range text stays dd/MM/yyyy while the culture is month-first, and the ledger
                // must still find RPY1. The finally block restores the culture for later tests.
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                try { text = Report(login, "Bank Ledger", "txtBank", "Reports Bank", "txtFromDate", May1, "txtToDate", May31); }
                finally { CultureInfo.CurrentCulture = shop; }
                Assert.True(text != null && Rows(text, "RPY1") == 1);
            });
        }
    
        [Fact]
        public void ProfitAndLossAccountShowsTheYearAndExportsAWorkbook()
        {
            Run(login =>
            {
                // Left out as the reports leave them out: a cancelled, a finished and a credit entry (of June, past the May reports).
                foreach (var d in new[] { new[] { "Rent", "Cancelled", "Cash" }, new[] { "Commission", "Finished", "Cash" }, new[] { "Commission", "Saved", "Credit" } })
                {
                    // These June rows of 1000 would swing both sides if any were counted, so the
                    // exact figures below prove all three are left out.
                    Row("APOS_DayBook_Management", "DayBook_Head", d[0], "DayBook_Type", "Payment", "Amount", 1000m, "Date", June, "Status", d[1], "Settlement_Mode", d[2], "Session", Company.Session);
                }
                using (XLWorkbook wb = Sheet(login, "Profit & Loss Account", "dgvPLACCOUNT", out DataGridView grid))
                {
                    DataGridViewRow[] rows = grid.Rows.Cast<DataGridViewRow>().ToArray();
                    // Columns 0/1 hold expense labels and amounts, and columns 2/3 hold income.
                    // side(c) keys each string label in column c to the amount in c + 1, and a
                    // duplicate label throws.
                    Func<int, Dictionary<string, decimal>> side = c => rows.Where(r => r.Cells[c].Value is string).ToDictionary(r => (string)r.Cells[c].Value, r => Convert.ToDecimal(r.Cells[c + 1].Value));
                    Dictionary<string, decimal> expenses = side(0), income = side(2);
                    // Indirect heads on their sides; the direct expense (Cartage) is in the gross profit, as in the trading account.
                    Assert.Equal(700m, expenses["Rent"]);
                    Assert.Equal(250m, income["Commission"]);
                    Assert.False(expenses.ContainsKey("Cartage") || expenses.ContainsKey("Commission") || income.ContainsKey("Rent"));
                    // The year's gross is the procedure's (other tests' bills of the year count too); the net adds 250 and takes 700.
                    decimal net = (income.ContainsKey("Gross Profit") ? income["Gross Profit"] : -expenses["Gross Loss"]) + 250m - 700m;
                    Assert.Equal(Math.Abs(net), net >= 0 ? expenses["Net Profit"] : income["Net Loss"]);
                    // The balancing figure makes both sides sum to the same total.
                    Assert.Equal(expenses.Values.Sum(), income.Values.Sum());
                    Assert.Equal("PROFIT AND LOSS SHEET", wb.Worksheet(1).Cell("A2").GetString());
                    Assert.Contains(wb.Worksheet(1).CellsUsed(), c => c.GetString() == "Rent");
                }
            });
        }

        [Fact]
        public void TradingAccountShowsTheYearAndExportsAWorkbook()
        {
            Run(login =>
            {
                // Direct expenses of both types (Cartage 80 of May, Freight 30 of June); the cancelled Freight entry is left out.
                Row("APOS_DayBook_Master", "DBHead", "Freight", "DBType", "Direct Expenses");
                foreach (var d in new[] { new object[] { "Saved", 30m }, new object[] { "Cancelled", 1000m } })
                {
                    Row("APOS_DayBook_Management", "DayBook_Head", "Freight", "DayBook_Type", "Payment", "Amount", d[1], "Date", June, "Status", d[0], "Settlement_Mode", "Cash", "Session", Company.Session);
                }
                // The gross that the Profit & Loss Account window carries for the same year.
                Company.Open(login, "Reports", "Profit & Loss Account");
                Ui.Find<Button>(login.OwnedForms.Last(), "btnSHOW").PerformClick();
                DataGridViewRow g = Ui.Find<DataGridView>(login.OwnedForms.Last(), "dgvPLACCOUNT").Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value is "Gross Loss" || r.Cells[2].Value is "Gross Profit");
                decimal plGross = g.Cells[2].Value is "Gross Profit" ? Convert.ToDecimal(g.Cells[3].Value) : -Convert.ToDecimal(g.Cells[1].Value);
                using (XLWorkbook wb = Sheet(login, "Trading Account", "dgvTRADINGACCOUNT", out DataGridView grid))
                {
                    Dictionary<string, DataGridViewRow> rows = grid.Rows.Cast<DataGridViewRow>().Where(r => r.Cells["Particulars"].Value is string).ToDictionary(r => (string)r.Cells["Particulars"].Value);
                    Func<string, string, decimal> amt = (p, c) => Convert.ToDecimal(rows[p].Cells[c].Value);
                    // This is at least 310 rather than equal, because other rows of the year may
                    // add to sales.
                    Assert.True(amt("Sales", "Credit") >= 310m);
                    Assert.True(amt("Cartage", "Debit") == 80m && amt("Freight", "Debit") == 30m && !rows.ContainsKey("Rent"));
                    Assert.Equal(plGross, rows.ContainsKey("Gross Profit") ? amt("Gross Profit", "Debit") : -amt("Gross Loss", "Credit"));
                    // 110 = Cartage 80 + Freight 30, the direct expenses that sit between sales
                    // and gross.
                    Assert.Equal(amt("Sales", "Credit") - amt("Sales Return", "Debit") - amt("Purchases", "Debit") - 110m, plGross);
                    Assert.Contains(wb.Worksheet(1).CellsUsed(), c => c.GetString() == "Sales");
                }
            });
        }

        [Fact]
        public void ProfitAndLossReportSplitsTheDayBookAndSumsTheBilledCost()
        {
            Run(login =>
            {
                string text = Report(login, "Profit & Loss Report", "txtFromDate", May1, "txtToDate", May31);
                // parts[0] is the main body, and each later part is one subreport.
                string[] parts = text.Split(new[] { "SUBREPORT\t" }, StringSplitOptions.None);
                // The first subreport holds only Rent (indirect expense) and the second only
                // Commission (indirect income). The main body lists all three heads.
                Assert.Equal(new[] { 1, 1, 1 }, new[] { "Rent", "Commission", "Cartage" }.Select(h => Rows(parts[0], h)));
                Assert.Equal(new[] { 1, 0, 0 }, new[] { "Rent", "Commission", "Cartage" }.Select(h => Rows(parts[1], h)));
                Assert.Equal(new[] { 0, 1, 0 }, new[] { "Rent", "Commission", "Cartage" }.Select(h => Rows(parts[2], h)));
                // 2 x 30 + 1 x 30 / 2 (a unit conversion of 2) without tax, 2 x 40 + 40 / 2 with it.
                Assert.Equal(75m, Parameter(text, "WOTAXBILLPURCHASE"));
                Assert.Equal(100m, Parameter(text, "WTAXBILLPURCHASE"));
                // BAMOUNT is the May billed amount: RB1's 150 alone.
                Assert.Equal(150m, Parameter(text, "BAMOUNT"));
            });
        }

        [Fact]
        public void TradingAccountReportListsDirectExpenses()
        {
            Run(login =>
            {
                string text = Report(login, "Trading Account Report", "txtFromDate", May1, "txtToDate", May31);
                // The first subreport lists the direct expenses only, so Cartage appears there and
                // Rent does not.
                string sub = text.Split(new[] { "SUBREPORT\t" }, StringSplitOptions.None)[1];
                Assert.True(Rows(sub, "Cartage") == 1 && Rows(sub, "Rent") == 0);
                Assert.Equal(150m, Parameter(text, "BAMOUNT"));
            });
        }

        [Fact]
        public void CouponDetailListsAllOrOnlyTheCouponsNotApplied()
        {
            Run(login =>
            {
                Assert.Equal(2, Rows(Report(login, "Coupon Detail", "txtType", "ALL", "txtFromDate", May1, "txtToDate", May31), "RC1"));
                string open = Report(login, "Coupon Detail", "txtType", "N", "txtFromDate", May1, "txtToDate", May31);
                Assert.True(Rows(open, "RC1") == 1 && Rows(open, "RCP2") == 1);
            });
        }

        [Fact]
        public void SaleReportsOfATillListTheBilledLines()
        {
            Run(login =>
            {
                // Bill RB1 of 14 May: item R101 (type N) and R102; RB2 falls in June, RB3 is cancelled.
                string range = "txtPOS|RP1|txtFromDate|" + May1 + "|txtToDate|" + May31;
                string dept = Report(login, "Department Summary", range.Split('|'));
                Assert.Equal(2, Rows(dept, "RP1"));
                Assert.StartsWith("REPORT\tDEPTSALEREPORT.rpt\n", dept);
                string items = Report(login, "Item Summary", range.Split('|')), itemsE = Report(login, "Item Summary (E)", range.Split('|'));
                // The plain item summary shows R102 and the (E) summary shows R101, matching RB1's
                // ITYPE "I" and "N" lines.
                Assert.True(Rows(items, "R102") == 1 && Rows(items, "R101") == 0 && Rows(itemsE, "R101") == 1 && Rows(itemsE, "R102") == 0);
                Assert.Equal(1, Rows(Report(login, "Item Sale History Bill Wise", range.Split('|')), "RB1"));
                string groups = Report(login, "Group Wise Item Sale", (range + "|txtGroup|RG2").Split('|'));
                Assert.True(Rows(groups, "R102") == 1 && Rows(groups, "R101") == 0);
                // An empty POS box with a single day still finds RB1 and its customer.
                string day = Report(login, "E-Sale Report", "txtPOS", "", "txtDate", May14);
                Assert.True(Rows(day, "RB1") == 1 && Rows(day, "Asha Rao") == 1);
            });
        }

        [Fact]
        public void StockReportsListExpiredLowAndHighStock()
        {
            Run(login =>
            {
                Assert.Equal(1, Rows(Report(login, "Expired Items", "txtLocation", "RL1", "txtFromDate", May1, "txtToDate", May31), "R101"));
                Assert.Equal(1, Rows(Report(login, "Min-Max Stock", "txtLocation", "RL1", "txtStock", "MIN"), "R101"));
                Assert.Equal(1, Rows(Report(login, "Min-Max Stock", "txtLocation", "RL1", "txtStock", "MAX"), "R102"));
                // Two stock lines at RL1 come from the two seeded items.
                Assert.Equal(2, Rows(Report(login, "GBC Stock", "txtDate", May14), "RL1"));
            });
        }

        [Fact]
        public void EmployeeSalaryForAllOrOneEmployee()
        {
            Run(login =>
            {
                string all = Report(login, "Employee Salary", "txtFromDate", May1, "txtToDate", May31);
                Assert.True(Rows(all, "RE1") == 1 && Rows(all, "RE2") == 1);
                string one = Report(login, "Employee Salary", "txtFromDate", May1, "txtToDate", May31, "txtFromEmployee", "RE2", "txtChoice", "ONE");
                // With ONE and RE2 the report holds two lines carrying RE2 and none with RE1. The
                // text is passed as the failure message so it shows when the check fails.
                Assert.True(Rows(one, "RE2") == 2 && Rows(one, "RE1") == 0, one);
            });
        }

        [Fact]
        public void EnquiryFollowUpByEnquiryOrFollowUpDate()
        {
            Run(login =>
            {
                Assert.Equal(1, Rows(Report(login, "Enquiry Follow-up", "txtFromDate", May1, "txtToDate", May31, "txtType", "Enquiry"), "9822222222"));
                Assert.Equal(0, Rows(Report(login, "Enquiry Follow-up", "txtFromDate", May1, "txtToDate", May31, "txtType", "Followup"), "9822222222"));
            });
        }
    
        [Fact]
        public void SupplierWiseSaleListsTheSalesOfTheSupplierPickedFromTheList()
        {
            Run(login =>
            {
                Company.Open(login, "Reports", "Supplier Wise Sale");
                SUPPLIERWISESALE form = login.OwnedForms.OfType<SUPPLIERWISESALE>().Single();
                Ui.Find<ComboBox>(form, "cmbPOS").Text = "RP1";
                Ui.Find<DateTimePicker>(form, "dateTimePicker1").Value = new DateTime(Y, 5, 1);
                Ui.Find<DateTimePicker>(form, "dateTimePicker2").Value = new DateTime(Y, 5, 31);
                // The help click opens the ListofUser list. Enter on the RS1 row has to fill both
                // the from and the to supplier boxes.
                Ui.Call(form, "pbFRMHELP_Click", form, EventArgs.Empty);
                Ui.Pump();
                ListofUser list = Application.OpenForms.OfType<ListofUser>().Single();
                DataGridView grid = Ui.Find<DataGridView>(list, "dgvHELP");
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => "RS1".Equals(r.Cells[0].Value));
                grid.CurrentCell = row.Cells[0];
                Ui.Call(list, "dataGridView1_KeyDown", list, new KeyEventArgs(Keys.Return));
                Ui.Pump();
                Assert.Equal(new[] { "RS1", "RS1" }, new[] { "cmbFSupp", "cmbTSupp" }.Select(c => Ui.Find<ComboBox>(form, c).Text));
                Ui.Find<Button>(form, "btnOK").PerformClick();
                Ui.Pump();
                // The report opens in its own SUPPLIERWISESALEFORM window rather than the prompt
                // path Report uses, so it is exported here directly.
                ReportDocument doc = (ReportDocument)Ui.Find<CrystalReportViewer>(Application.OpenForms.OfType<SUPPLIERWISESALEFORM>().Single(), "crystalReportViewer1").ReportSource;
                string file = Path.GetTempFileName();
                doc.ExportToDisk(ExportFormatType.PortableDocFormat, file);
                string text = File.ReadAllText(file);
                // RB1 sold R101 (of RS1) and R102 (of RS2) on 14 May; RB2 is June's, RB3 was cancelled.
                Assert.True(Rows(text, "R101") == 1 && Rows(text, "R102") == 0 && Rows(text, "Sun Foods") == 1, text);
            });
        }
    }
}
