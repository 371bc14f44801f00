using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using POS.Class;
using Xunit;

namespace POS.Tests
{
    /// <summary>The program's procedures (src/Database/10x), called as their callers call them, in a fresh scratch database.</summary>
    public class ProcedureTests
    {
        private const string Firm = "Test Traders", Session = "2024-2025";

        /// <summary>Inputs with AddWithValue (name, value …), outputs as VarChar of the caller's size (name, size …); gives the outputs' text.</summary>
        private static Dictionary<string, string> Call(SqlConnection con, string procedure, object[] inputs, params object[] outputs)
        {
            SqlCommand cmd = new SqlCommand(procedure, con);
            cmd.CommandType = CommandType.StoredProcedure;
            for (int i = 0; i < inputs.Length; i += 2)
            {
                cmd.Parameters.AddWithValue((string)inputs[i], inputs[i + 1]);
            }
            for (int i = 0; i < outputs.Length; i += 2)
            {
                cmd.Parameters.Add((string)outputs[i], SqlDbType.VarChar, (int)outputs[i + 1]).Direction = ParameterDirection.Output;
            }
            con.Open();
            try { cmd.ExecuteNonQuery(); }
            finally { con.Close(); }
            return cmd.Parameters.Cast<SqlParameter>().Where(p => p.Direction == ParameterDirection.Output)
                .ToDictionary(p => p.ParameterName, p => p.Value.ToString());
        }

        [Fact]
        public void NumberSeriesHandsOutNextNumberAndMovesOn()
        {
            SqlConnection con = Db.Scratch();
            // Transfer issues count per location (TransferIssue.cs); bills per POS, SBS and type (POSBilling.9/.20.cs).
            foreach (string location in new[] { "Main", "Shop" })
            {
                Db.Insert(con, "APOS_Transaction_Type", "Transaction_Description", "Transfer Issue", "Transaction_Location", location, "Prefix", "TI/",
                    "Reference_No", "000009", "Session", Session, "Firm", Firm);
            }
            Db.Insert(con, "APOS_Series_Master", "OrderBill", "Bill", "POS_Code", "P1", "SBS", "Y", "Type", "1", "Series_No", "INV/", "Current_No", "INV/9",
                "Manual", "N", "Session", Session, "Firm", Firm);
            Func<string, string, string, Dictionary<string, string>> issue = (procedure, location, output) => Call(con, procedure,
                new object[] { "@Transaction_Description", "Transfer Issue", "@Transaction_Location", location, "@Session", Session, "@Firm", Firm }, output, 30);
            Func<string, Dictionary<string, string>> bill = procedure => Call(con, procedure,
                new object[] { "@OrderBill", "Bill", "@POS_Code", "P1", "@SBS", "Y", "@Type", "1", "@Session", Session, "@Firm", Firm },
                procedure == "GETSERIES" ? new object[] { "@CurrSeries", 30, "@Manual", 10 } : new object[] { "@CurrNo", 30, "@Prefix", 15, "@Manual", 10 });

            Assert.Equal("TI/000009", issue("GETTISERIES", "Main", "@CurrSeries")["@CurrSeries"]);
            Assert.Equal("TI/000009", issue("GETTICURRSERIES", "Main", "@CurrNo")["@CurrNo"]);
            Assert.Equal("TI/000010", issue("GETTISERIES", "Main", "@CurrSeries")["@CurrSeries"]);
            Assert.Equal("TI/000009", issue("GETTISERIES", "Shop", "@CurrSeries")["@CurrSeries"]);

            Assert.Equal(new Dictionary<string, string> { { "@CurrNo", "INV/9" }, { "@Prefix", "INV/" }, { "@Manual", "N" } }, bill("GETCURRSERIES"));
            Assert.Equal("INV/10", bill("GETSERIES")["@CurrSeries"]);
        }

        [Fact]
        public void SaleTakesStockOutAndCancelledBillPutsItBack()
        {
            SqlConnection con = Db.Scratch();
            Db.Insert(con, "APOS_PurchaseMaster", "Item_Code", "I1", "Location", "Main", "Firm", Firm, "QOH", 10m, "Free_Qty", 0m, "FQOH", 10m);
            Db.Insert(con, "APOS_TempRate", "Item_Code", "I1", "Location", "Main", "Firm", Firm, "MRP", 50m, "QOH", 10m);
            Db.Insert(con, "APOS_TempRate", "Item_Code", "I1", "Location", "Main", "Firm", Firm, "MRP", 60m, "QOH", 5m);
            Func<string> stock = () => string.Join(" ", Db.Query(con, "select QOH from APOS_PurchaseMaster union all select FQOH from APOS_PurchaseMaster union all select QOH from APOS_TempRate order by 1")
                .Rows.Cast<DataRow>().Select(r => r[0].ToString()));
            // A bill line of 6 in the alternate unit (2 to a main unit), as POSBilling.7.cs sends it: Action 1, then 2.
            foreach (string action in new[] { "1", "2" })
            {
                Call(con, "SP_MANAGEQOH", new object[] { "@Action", action, "@Item_Code", "I1", "@imfqoh", "6", "@imqoh", "6", "@imfreeqty", "6",
                    "@ItemType", "Billed", "@MRP", "50.00", "@UC", 2m, "@UnitType", "AU", "@SameMRP", "False", "@Location", "Main", "@Firm", Firm });
            }
            Assert.Equal("5.000 7.000 7.000 7.000", stock());

            // The bill's saved line, put back when the bill is cancelled (BillOperation.3.cs).
            Db.Insert(con, "APOS_Billing", "Bill_No", "B1", "Item_Code", "I1", "MRP", 50m, "Quantity", 6m, "Type", "Billed", "UC", 2m, "UnitType", "AU",
                "POS_Code", "P1", "Location", "Main", "Session", Session, "Firm", Firm);
            foreach (string action in new[] { "1", "2" })
            {
                Call(con, "SP_MANAGEBBMQOH", new object[] { "@Action", action, "@Bill_No", "B1", "@SameMRP", "False", "@MachName", "PC1",
                    "@POS_Code", "P1", "@Location", "Main", "@Session", Session, "@Firm", Firm });
            }
            Assert.Equal("5.000 10.000 10.000 10.000", stock());
        }

        [Fact]
        public void CustomerFoundByMobileOrCardUnlessInactive()
        {
            SqlConnection con = Db.Scratch();
            Db.Insert(con, "APOS_Customer", "Cust_Code", "C1", "Cust_Name", "Asha Verma", "Cust_MobileNo", "9876543210", "Cust_Identifier", "CARD7",
                "Cust_City", "Kanpur", "Cust_Status", "Active");
            Db.Insert(con, "APOS_Customer", "Cust_Code", "C2", "Cust_Name", "Ravi Kumar", "Cust_MobileNo", "9000000001", "Cust_Status", "InActive");
            // Every output as POSBILLING.3.cs declares it.
            object[] outputs = { "@GTitle", 20, "@GCust_Name", 120, "@GCust_Code", 20, "@GCust_MobileNo", 20, "@GCust_Identifier", 20, "@GCust_TINNO", 20,
                "@GCust_EmailId", 100, "@GCust_City", 80, "@GValue", 20, "@GPoint", 20, "@GMember_Type", 25, "@GAD", 10, "@GCust_StateType", 25,
                "@GCust_SalePerson", 60, "@TEXTRETURN", 35 };
            Func<string, Dictionary<string, string>> search = number => Call(con, "CUSTMOBILECARDSEARCH",
                new object[] { "@Action", "CUSTMOBILE", "@Cust_Code", null, "@Cust_CardMobileNo", number, "@Cust_Status", "InActive" }, outputs);

            Dictionary<string, string> byCard = search("CARD7");
            Assert.Equal("Asha Verma C1 9876543210 Kanpur ", byCard["@GCust_Name"] + " " + byCard["@GCust_Code"] + " " + byCard["@GCust_MobileNo"] + " " +
                byCard["@GCust_City"] + " " + byCard["@TEXTRETURN"]);
            Assert.Equal("C1", search("9876543210")["@GCust_Code"]);
            Assert.Equal("Customer Not Found", search("9000000001")["@TEXTRETURN"]);
        }

        [Fact]
        public void PlanCheckRefusesWithoutPlanAndAllowsOnlyUnderIt()
        {
            SqlConnection con = Db.Scratch();
            // As SALERETURN.cs reads the plan and SALERETURN.5.cs asks before a sale return is saved.
            Dictionary<string, string> plan = Call(con, "SP_DBCONFIGCHECK", new object[] { "@Action", "SReturn", "@Session", Session, "@Firm", Firm },
                "@TN", 120, "@PLANTYPE", 120, "@DF", 120);
            Assert.Equal("", plan["@TN"]);
            Func<string, string, string, string> check = (tn, plantype, df) => Call(con, "SP_CHECKDBCONFIG", new object[] { "@Action", "SReturn",
                "@TN", tn, "@PLANTYPE", plantype, "@DF", df, "@TranDate", DateTime.Today, "@Session", Session, "@Firm", Firm }, "@TEXTRETURN", 45)["@TEXTRETURN"];
            Assert.Equal("Limit Reached", check(EDLicense.Decrypt(plan["@TN"]), EDLicense.Decrypt(plan["@PLANTYPE"]), EDLicense.Decrypt(plan["@DF"])));

            // The test's own plan values: one sale return a month. Last month's does not count.
            Func<DateTime, int> credit = date => Db.Insert(con, "APOS_CreditPrint", "Date", date, "Session", Session, "Firm", Firm);
            credit(DateTime.Today.AddMonths(-1));
            Assert.Equal("Allow", check("1", "M", ""));
            credit(DateTime.Today);
            Assert.Equal("Limit Reached", check("1", "M", ""));
        }
    }
}
