using System;
using System.Data;
using System.Data.SqlClient;
using Xunit;

namespace POS.Tests
{
    /// <summary>The SQL Server replacement's own rules, through the program's client and settings, each in a scratch database.</summary>
    public class SqlServerTests
    {
        // One column of each type that src/Database/010_tables.sql uses.
        private const string Kinds = "CREATE TABLE Kinds (ID int IDENTITY(1,1) NOT NULL PRIMARY KEY, Name nvarchar(50) NULL, Note nvarchar(max) NULL, " +
            "Code varchar(12) NULL, Amt decimal(18,2) NULL, Qty decimal(18,3) NULL, Day datetime NULL, Active bit NULL, Num int NULL, Pic varbinary(max) NULL)";
        private static readonly object[] Row = { 1, "Cafe ₹", new string('x', 5000), "AB-1", 12.5m, 2.5m, new DateTime(2024, 3, 31, 18, 45, 10), true, 7, new byte[] { 0, 1, 255 } };

        private static SqlConnection WithKinds(bool insert)
        {
            SqlConnection con = Db.Scratch();
            Db.Execute(con, Kinds);
            if (insert)
            {
                // Quantities come from text boxes as strings, as the forms pass them.
                Db.Execute(con, "INSERT INTO Kinds (Name, Note, Code, Amt, Qty, Day, Active, Num, Pic) VALUES (@Name, @Note, @Code, @Amt, @Qty, @Day, @Active, @Num, @Pic)",
                    "@Name", Row[1], "@Note", Row[2], "@Code", Row[3], "@Amt", Row[4], "@Qty", "2.5", "@Day", Row[6], "@Active", Row[7], "@Num", Row[8], "@Pic", Row[9]);
            }
            return con;
        }

        private static void AssertRow(SqlConnection con)
        {
            // Text compares without regard to case, as SQL Server's default collation does; decimals keep their scale.
            DataRow row = Db.Query(con, "SELECT * FROM Kinds WHERE Name = @Name", "@Name", "CAFE ₹").Rows[0];
            Assert.Equal(Row, row.ItemArray);
            Assert.Equal("12.50 2.500", row["Amt"] + " " + row["Qty"]);
        }

        [Fact]
        public void ParameterisedInsertReadsBackEachColumnType()
        {
            AssertRow(WithKinds(true));
        }

        [Fact]
        public void BulkCopyFromReaderIntoAnotherDatabase()
        {
            // As src/CreateDeleteSession.3.cs copies a table into a new session's database: a reader on one
            // connection, SqlBulkCopy on the other, columns by position.
            SqlConnection con = WithKinds(true), ncon = WithKinds(false);
            con.Open();
            ncon.Open();
            SqlBulkCopy bulk = new SqlBulkCopy(ncon);
            bulk.DestinationTableName = "Kinds";
            bulk.WriteToServer(new SqlCommand("select * from  Kinds", con).ExecuteReader());
            bulk.Close();
            ncon.Close();
            con.Close();
            AssertRow(ncon);
        }

        [Fact]
        public void ProcedureGivesRowsOutputAndReturnValue()
        {
            SqlConnection con = Db.Scratch();
            Db.Execute(con, @"CREATE PROCEDURE Twice @N int, @Text varchar(20) = NULL OUTPUT
AS
BEGIN
    SELECT @N * 2 AS Twice
    SET @Text = 'N' + CAST(@N AS varchar(10))
    RETURN @N + 1
END");
            SqlCommand cmd = new SqlCommand("Twice", con);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@N", 21);
            cmd.Parameters.Add("@Text", SqlDbType.VarChar, 20).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("@Return", SqlDbType.Int).Direction = ParameterDirection.ReturnValue;
            DataTable dt = new DataTable();
            new SqlDataAdapter(cmd).Fill(dt);
            Assert.Equal(42, dt.Rows[0]["Twice"]);
            Assert.Equal("N21", cmd.Parameters["@Text"].Value);
            Assert.Equal(22, cmd.Parameters["@Return"].Value);
        }

        [Fact]
        public void ErrorReachesSqlExceptionAndConnectionGoesOn()
        {
            using (SqlConnection con = Db.Scratch())
            {
                con.Open();
                SqlException ex = Assert.Throws<SqlException>(() => new SqlCommand("select * from APOS_NoSuchTable", con).ExecuteScalar());
                Assert.Equal(208, ex.Number);
                Assert.Contains("APOS_NoSuchTable", ex.Message);
                Assert.Equal(1, new SqlCommand("select 1", con).ExecuteScalar());
            }
        }

        [Fact]
        public void RolledBackTransactionLeavesNoRow()
        {
            using (SqlConnection con = WithKinds(false))
            {
                con.Open();
                SqlTransaction tx = con.BeginTransaction();
                SqlCommand insert = new SqlCommand("INSERT INTO Kinds (Num) VALUES (@Num)", con, tx);
                insert.Parameters.AddWithValue("@Num", 1);
                insert.ExecuteNonQuery();
                Assert.Equal(1, new SqlCommand("SELECT COUNT(*) FROM Kinds", con, tx).ExecuteScalar());
                tx.Rollback();
                Assert.Equal(0, new SqlCommand("SELECT COUNT(*) FROM Kinds", con).ExecuteScalar());
            }
        }
    }
}
