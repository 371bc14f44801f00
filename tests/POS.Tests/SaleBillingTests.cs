using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using POS.Class;
using Xunit;

namespace POS.Tests
{
    public class SaleBillingTests
    {
        static SqlConnection Con => Db.Session(Company.Firm, Company.Session);

        static void Said(string text) => Assert.True(Ui.Messages.Any(m => m.Contains(text)), text + " not in: " + string.Join(" | ", Ui.Messages));

        static bool laid;

        /// <summary>The POS, its location, series, settlement modes, tax structures and the item database of this machine.</summary>
        static Login Start()
        {
            Login login = Company.SignIn();
            if (!laid)
            {
                SqlConnectionStringBuilder b = new SqlConnectionStringBuilder(Con.ConnectionString);
                Db.Execute(Con, "delete from LOCAL_DB");
                Db.Insert(Con, "LOCAL_DB", "mnameldb", Environment.MachineName, "ServerId", "1", "ServerNameldb", b.DataSource, "dbnameldb", b.InitialCatalog, "uidldb", b.UserID, "pwdldb", EDLConn.Encrypt(b.Password));
                Db.Insert(Con, "APOS_SaleInfo", "POS_Code", "POS1", "Firm", Company.Firm, "SBS", "N", "Bill_Printing", "N", "Bill_Type", "GA4-B1", "Copies", 1, "Default_SettlementMode", "CASH", "ED", "False", "Coupon_Print", "False", "Coupon_Copies", 1);
                Db.Insert(Con, "APOS_DefaultLocation", "Default_Set", "True", "Firm", Company.Firm, "Location", "Main");
                Db.Insert(Con, "APOS_LocationAssign", "POS_Code", "POS1", "Firm", Company.Firm, "Location", "Main");
                Db.Insert(Con, "APOS_Series_Master", "OrderBill", "B-Bill", "POS_Code", "POS1", "SBS", "N", "Type", "0", "Series_No", "INV", "Current_No", "INV1", "Manual", "N", "Session", Company.Session, "Firm", Company.Firm);
                foreach (string[] t in new[] { new[] { "Voucher", "VR" }, new[] { "Receipt", "RC" }, new[] { "HOLD", "H" }, new[] { "Customer Code", "C" } })
                {
                    Db.Insert(Con, "APOS_Transaction_Type", "Transaction_Description", t[0], "Transaction_Location", "POS1", "Prefix", t[1], "Reference_No", "000001", "Ref_Auto", 1, "Session", Company.Session, "Firm", Company.Firm);
                }
                foreach (string[] s in new[] { new[] { "CASH", "C - CASH PAYMENT" }, new[] { "CARD", "R - CREDIT CARD" }, new[] { "UPI", "U - UPI" }, new[] { "CREDIT", "G - CUSTOMER CREDIT" } })
                {
                    Db.Insert(Con, "APOS_Settlement_Master", "Settlement_Code", s[0], "Settlement_Mode", s[1], "Commision", 0);
                }
                Db.Insert(Con, "APOS_Tax_Structure", "S_No", "1", "Tax_Structure_Code", "SGST9", "Tax_Code", "SGST", "Factor", 9, "TaxOn", "On Discounted Value", "STax", "Extra", "Cummulative_Type", "Percentage", "Tax_Type", "T-Taxable", "Tax_Serial_No", "0");
                Db.Insert(Con, "APOS_Tax_Structure", "S_No", "2", "Tax_Structure_Code", "GST18", "Tax_Code", "CGST", "Factor", 9, "TaxOn", "On Tax", "STax", "Extra", "Cummulative_Type", "Percentage", "Tax_Type", "T-Taxable", "Tax_Serial_No", "1");
                Db.Insert(Con, "APOS_Tax_Structure", "S_No", "3", "Tax_Structure_Code", "GST5I", "Tax_Code", "GST", "Factor", 5, "TaxOn", "On Discounted Value", "STax", "Inclusive", "Cummulative_Type", "Percentage", "Tax_Type", "T-Taxable", "Tax_Serial_No", "0");
                Db.Insert(Con, "APOS_RoundOff", "RoundOffTax", 0, "RoundOffValue", 50, "Tax_Type", "Both", "Value_Type", "Both");
                Item("PEN", "Blue Pen", 10, 12, "GST18", 100);
                Item("INK", "Ink Bottle", 105, 110, "GST5I", 20);
                laid = true;
            }
            Ui.Messages.Clear();
            return login;
        }

        static void Item(string code, string name, decimal rate, decimal mrp, string tax, int qoh)
        {
            Db.Insert(Con, "APOS_Item_Master", "Item_Code", code, "Description", name, "Rate", rate, "MRP", mrp, "Tax", tax, "UOM", "PCS", "Active", "Y", "POS_Code", "POS1", "Firm", Company.Firm, "Item_Group", "GEN", "Item_Category", "GEN", "Expiry_Date", new DateTime(2099, 12, 31), "Open_Rate", "N");
            Db.Insert(Con, "APOS_PurchaseMaster", "Item_Code", code, "Item_Description", name, "Category", "GEN", "Item_Group", "GEN", "UOM", "PCS", "Purchase_Cost", rate / 2, "MRP", mrp, "QOH", qoh, "Free_Qty", 0, "FQOH", qoh, "Expire", "No", "Location", "Main", "Firm", Company.Firm, "BarCode", "B" + code);
            Db.Insert(Con, "APOS_TempRate", "Item_Code", code, "Item_Description", name, "MRP", mrp, "QOH", qoh, "Rate_F", rate, "Rate_S", 0, "Rate_T", 0, "POS_Code", "POS1", "Location", "Main", "Firm", Company.Firm, "Pur_Cost", rate / 2, "ModifyDate", DateTime.Today);
        }

        static POSBilling Open(Login login)
        {
            Company.Open(login, "Billing", "POS Billing");
            return login.MdiChildren.OfType<POSBilling>().Last();
        }

        [Fact]
        public void Explore()
        {
            Ui.Run(() =>
            {
                Login login = Start();
                POSBilling form = Open(login);
                Ui.Pump(300);
                Console.WriteLine("MSG: " + string.Join(" | ", Ui.Messages));
                Console.WriteLine("getpos=" + form.getposcode + " defloc=" + form.defloc + " POS=" + Ui.Find<ComboBox>(form, "cmbPOS").Text + " cust=" + Ui.Find<TextBox>(form, "txtCustomer").Text + " smode=" + form.cmbSMode.Text);
                form.txtCode.Text = "PEN";
                Ui.Call(form, "txtCode_Leave", form, EventArgs.Empty);
                Console.WriteLine("desc=" + Ui.Find<TextBox>(form, "txtDescription").Text + " rate=" + form.txtRate.Text + " mrp=" + form.txtMRP.Text);
                form.numericUpDown1.Value = 2;
                form.btnADDITEM.PerformClick();
                Ui.Pump(100);
                Console.WriteLine("MSG: " + string.Join(" | ", Ui.Messages));
                Console.WriteLine("rows=" + form.dgvBILL.Rows.Count + " bill=" + Ui.Find<TextBox>(form, "txtBillNo").Text + " net=" + form.txtNAmount.Text + " vat=" + form.txtVAT.Text);
                form.txtCode.Text = "BINK";
                Ui.Call(form, "txtCode_Leave", form, EventArgs.Empty);
                form.btnADDITEM.PerformClick();
                Console.WriteLine("rows=" + form.dgvBILL.Rows.Count + " net=" + form.txtNAmount.Text + " vat=" + form.txtVAT.Text + " MSG: " + string.Join(" | ", Ui.Messages));
                foreach (DataGridViewRow r in form.dgvBILL.Rows) Console.WriteLine("ROW " + string.Join(",", r.Cells.Cast<DataGridViewCell>().Select(c => form.dgvBILL.Columns[c.ColumnIndex].Name + "=" + c.FormattedValue)));
                Ui.Messages.Clear();
                Ui.Call(form, "POS_Billing_KeyDown", form, new KeyEventArgs(Keys.F10));
                Console.WriteLine("refuse MSG: " + string.Join(" | ", Ui.Messages));
                Ui.Messages.Clear();
                form.GetType().GetField("tn", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, "100");
                Console.WriteLine("scatbill=" + Ui.Field<string>(form, "scatbill") + " custN=" + Ui.Find<RadioButton>(form, "rbtnCUSTN").Checked + " cust=" + Ui.Find<TextBox>(form, "txtCustomer").Text);
                Ui.Call(form, "POS_Billing_KeyDown", form, new KeyEventArgs(Keys.F10));
                Ui.Pump(200);
                Console.WriteLine("save MSG: " + string.Join(" | ", Ui.Messages));
                foreach (string t in new[] { "APOS_Billing", "APOS_BillPrint", "APOS_DayBook_Management", "APOS_CustBill", "APOS_OperationalLog", "APOS_Customer" })
                {
                    DataTable d = Db.Query(Con, "select * from " + t);
                    Console.WriteLine(t + ": " + d.Rows.Count + " " + string.Join(";", d.Rows.Cast<DataRow>().Take(2).Select(r => string.Join(",", d.Columns.Cast<DataColumn>().Where(c => r[c] != DBNull.Value).Select(c => c.ColumnName + "=" + r[c])))));
                }
                Assert.True(false, "show log");
                Console.WriteLine("after: bill=" + Ui.Find<TextBox>(form, "txtBillNo").Text + " rows=" + form.dgvBILL.Rows.Count);
            });
        }
    }
}
