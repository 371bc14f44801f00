using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using POS.Class;

namespace POS.Tests
{
    /// <summary>Reads and writes the program's databases directly, to check what a job stored.</summary>
    public static class Db
    {
        /// <summary>The login database, through the program's own settings.</summary>
        public static SqlConnection Login()
        {
            DataMAccess dmac = new DataMAccess();
            dmac.CreateConnection();
            return dmac.SqlCon;
        }

        /// <summary>A firm's session database, as the forms reach it.</summary>
        public static SqlConnection Session(string firm, string session)
        {
            DataLAccess dlac = new DataLAccess();
            dlac.CreateConnection(firm, session);
            return dlac.SqlCon;
        }

        /// <summary>A new database of its own (a copy of model, as the server makes it), through the program's server-level connection.</summary>
        public static SqlConnection Scratch()
        {
            DataGAccess dgac = new DataGAccess();
            dgac.CreateConnection();
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(dgac.SqlCon.ConnectionString);
            builder.InitialCatalog = "T" + Guid.NewGuid().ToString("N");
            Execute(dgac.SqlCon, "CREATE DATABASE [" + builder.InitialCatalog + "]");
            return new SqlConnection(builder.ConnectionString);
        }

        /// <summary>Inserts one row: column, value, column, value …</summary>
        public static int Insert(SqlConnection con, string table, params object[] columnValues)
        {
            string[] columns = columnValues.Where((v, i) => i % 2 == 0).Cast<string>().ToArray();
            return Execute(con, "insert into " + table + "(" + string.Join(",", columns) + ")values(@" + string.Join(",@", columns) + ")",
                columnValues.Select((v, i) => i % 2 == 0 ? "@" + v : v).ToArray());
        }

        public static DataTable Query(SqlConnection con, string sql, params object[] nameValues)
        {
            SqlDataAdapter da = new SqlDataAdapter(sql, con);
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                da.SelectCommand.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1]);
            }
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }

        public static int Execute(SqlConnection con, string sql, params object[] nameValues)
        {
            using (SqlCommand cmd = new SqlCommand(sql, con))
            {
                for (int i = 0; i + 1 < nameValues.Length; i += 2)
                {
                    cmd.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1]);
                }
                con.Open();
                try { return cmd.ExecuteNonQuery(); }
                finally { con.Close(); }
            }
        }
    }
}
