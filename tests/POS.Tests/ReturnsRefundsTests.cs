using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace POS.Tests
{
    /// <summary>
    /// The Returns menu on a till of its own (RR1 at location RRLOC) with a customer (RC1), two items
    /// taxed at 5 % inclusive (RI1 at 105, RI2 at 21) and bills of both items made here as the billing
    /// screen saves them.
    /// </summary>
    public class ReturnsRefundsTests
    {
        const string Pos = "RR1", Loc = "RRLOC";

        static SqlConnection Con => Db.Session(Company.Firm, Company.Session);

        static void Said(string text) => Assert.Contains(Ui.Messages, m => m.Contains(text));

        static DataTable Rows(string sql, params object[] nameValues) => Db.Query(Con, sql, nameValues);

        static object[] Flat(DataTable t) => t.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray).ToArray();

        static decimal Qoh(string item) => (decimal)Rows("select QOH from APOS_PurchaseMaster where Item_Code=@I", "@I", item).Rows[0][0];

        static void Till()
        {
            if (Rows("select POS_Code from APOS_SaleInfo where POS_Code=@P", "@P", Pos).Rows.Count > 0)
            {
                return;
            }
            Db.Insert(Con, "APOS_SaleInfo", "POS_Code", Pos, "Firm", Company.Firm, "SBS", "N", "Default_SettlementMode", "Cash", "Company_Name", Company.Firm);
            Db.Insert(Con, "APOS_LocationAssign", "POS_Code", Pos, "Location", Loc, "Firm", Company.Firm);
            Db.Insert(Con, "APOS_Customer", "Cust_Code", "RC1", "Cust_Name", "Ravi", "Cust_MobileNo", "9000000001");
            Db.Insert(Con, "APOS_Tax_Structure", "Tax_Structure_Code", "RGST5", "TaxOn", "On Value", "Factor", 5m, "STax", "Inclusive", "Cummulative_Type", "Percentage",
                "Tax_Type", "T-Taxable", "Status", "A-Active", "Tax_Serial_No", "0");
            foreach (string kind in new[] { "C-Credit", "R-Refund" })
            {
                Db.Insert(Con, "APOS_Series_Master", "OrderBill", kind, "Series_No", kind.Substring(0, 1) + "N", "Current_No", kind.Substring(0, 1) + "N1", "POS_Code", Pos,
                    "SBS", "N", "Type", "0", "Manual", "N", "Session", Company.Session, "Firm", Company.Firm);
            }
            foreach (var item in new[] { new object[] { "RI1", 105m }, new object[] { "RI2", 21m } })
            {
                Db.Insert(Con, "APOS_Item_Master", "Item_Code", item[0], "Description", "Item " + item[0], "Rate", item[1], "MRP", item[1], "UOM", "PCS", "IMActAltUOM", false,
                    "IMUnitConversion", 1m, "Tax", "RGST5", "Active", "Y", "Expire", "N", "POS_Code", Pos, "Firm", Company.Firm);
                Db.Insert(Con, "APOS_PurchaseMaster", "Item_Code", item[0], "Item_Description", "Item " + item[0], "QOH", 10m, "FQOH", 10m, "Free_Qty", 0m, "MRP", item[1],
                    "UOM", "PCS", "IType", "I", "CessPer", 0m, "Disc_Type", "P - Percentage", "Expire", "N", "Purchase_Cost", 10m, "ReOrder_Level", 0m, "Location", Loc, "Firm", Company.Firm);
                Db.Insert(Con, "APOS_TempRate", "Item_Code", item[0], "MRP", item[1], "Rate_F", item[1], "QOH", 10m, "Pur_Cost", 10m, "POS_Code", Pos, "Location", Loc, "Firm", Company.Firm);
            }
        }

        /// <summary>A bill of 2 × RI1 and 3 × RI2 (273.00) to customer RC1, dated today.</summary>
        static void Bill(string no)
        {
            Till();
            object[] keys = { "Bill_No", no, "Date", DateTime.Today, "Sett_Type", "Bill", "POS_Code", Pos, "DPOS", Pos, "Location", Loc, "Session", Company.Session, "Firm", Company.Firm };
            Db.Insert(Con, "APOS_BillPrint", keys.Concat(new object[] { "Bill_Status", "Paid", "Amount", 273m, "Cust_Code", "RC1" }).ToArray());
            int sno = 1;
            foreach (var line in new[] { new object[] { "RI1", 105m, 2m }, new object[] { "RI2", 21m, 3m } })
            {
                decimal net = (decimal)line[1] * (decimal)line[2];
                Db.Insert(Con, "APOS_Billing", keys.Concat(new object[] { "S_No", (sno++).ToString(), "Item_Code", line[0], "Item_Description", "Item " + line[0],
                    "Item_Rate", line[1], "Rate", line[1], "MRP", line[1], "Quantity", line[2], "SubTotal", net, "NetAmount", net, "Discount_Percentage", 0m, "Discount", 0m,
                    "Tax_Code", "RGST5", "VAT_Percentage", 5m, "Taxable_Amt", Math.Round(net / 1.05m, 2), "VAT", net - Math.Round(net / 1.05m, 2), "NonTax_Amt", 0m,
                    "Type", "Billed", "Bill_Status", "Paid", "SUOM", "PCS", "MUOM", "PCS", "UC", 1m, "UnitType", "MU", "Cust_Code", "RC1", "ITYPE", "I", "CessPer", 0m, "CessAmt", 0m }).ToArray());
            }
        }

        static Form SaleReturn(Login login)
        {
            Ui.Messages.Clear();
            Company.Open(login, "Returns", "Sale Return");
            Form form = login.MdiChildren.Single(f => f is SALERETURN);
            ComboBox pos = Ui.Find<ComboBox>(form, "cmbPOS");
            pos.SelectedIndex = pos.FindStringExact(Pos);
            Ui.Pump(50);
            return form;
        }

        static void Invoice(Form form, string bill)
        {
            Ui.Find<TextBox>(form, "txtOINVOICE").Text = bill;
            Ui.Call(form, "txtOINVOICE_Leave", form, EventArgs.Empty);
        }

        /// <summary>Types the item code, leaves the box (the item is filled in), sets the quantity and presses Add.</summary>
        static void Item(Form form, string code, int qty)
        {
            Ui.Find<TextBox>(form, "txtCode").Text = code;
            Ui.Call(form, "txtCode_Leave", form, EventArgs.Empty);
            Ui.Find<NumericUpDown>(form, "numericUpDown1").Value = qty;
            Ui.Find<Button>(form, "btnADD").PerformClick();
            Ui.Pump(50);
        }

        static void Plan(Form form) => typeof(SALERETURN).GetField("tn", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(form, "100");

        [Fact]
        public void SaleReturnAgainstABillSavesItsCreditNote()
        {
            Ui.Run(() =>
            {
                Login login = Company.SignIn();
                Bill("RB1");
                Form form = SaleReturn(login);
                Invoice(form, "RB1");
                Assert.Equal("RC1", Ui.Find<TextBox>(form, "txtCustomer").Text);
                Item(form, "RI1", 1);
                Item(form, "RI2", 2);
                Assert.Equal("", string.Join("|", Ui.Messages));
                Assert.Equal(2, Ui.Find<DataGridView>(form, "dgvCREDIT").Rows.Count);
                Assert.Equal("147.00", Ui.Find<TextBox>(form, "txtNAmount").Text);
                Ui.Find<Button>(form, "btnSave").PerformClick();
                Ui.Find<Button>(form, "btnSaveBill").PerformClick();
                Said("You can't create more than");
                Ui.Messages.Clear();
                Plan(form);
                Ui.Find<Button>(form, "btnSaveBill").PerformClick();
                Assert.Equal(": SALE RETURN SAVED SUCCESSFULLY", string.Join("|", Ui.Messages));
                DataRow note = Rows("select Bill_No,Amount,Taxable_Amt,VAT,Round_Value,OInvoice,Cust_Code,DPOS,Bill_Status,AdjOut from APOS_CreditPrint where OInvoice='RB1'").Rows[0];
                Assert.Equal(new object[] { "CN1", 147m, 140m, 7m, 0m, "RB1", "RC1", Pos, "Pending", 0m }, note.ItemArray);
                DataTable lines = Rows("select Item_Code,Quantity,NetAmount,Taxable_Amt,VAT from APOS_Credit where Bill_No='CN1' order by S_No");
                Assert.Equal(new object[] { "RI1", 1m, 105m, 100m, 5m, "RI2", 2m, 42m, 40m, 2m }, Flat(lines));
                Assert.Equal(new[] { 11m, 12m }, new[] { Qoh("RI1"), Qoh("RI2") });
            });
        }
    }
}
