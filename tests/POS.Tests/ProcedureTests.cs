using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using POS.Class;
using Xunit;

namespace POS.Tests
{
    /// <summary>The plan check (src/Database/100_procedures.sql), called as its callers call it, in a fresh scratch database.</summary>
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
        public void PlanCheckRefusesWithoutPlanAndAllowsOnlyUnderIt()
        {
            SqlConnection con = Db.Scratch();
            // As SALERETURN.cs reads the plan and SALERETURN.SaveBill.cs asks before a sale return is saved.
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
