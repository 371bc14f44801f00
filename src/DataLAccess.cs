using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace POS
{
    /// <summary>
    /// Connection to a firm's session database. AUTO_Session (login database) names, for each firm
    /// and session, the connection file under the report path (APOS_ReportPath) that holds one
    /// encrypted line "database,server,user id,password,…" (see CreateDeleteSession). Without such a
    /// file the session's data stays in the login database.
    /// </summary>
    public class DataLAccess
    {
        public SqlConnection SqlCon;

        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("POS.TerminalInfo");

        public void CreateConnection(string firm, string session)
        {
            DataMAccess dmac = new DataMAccess();
            dmac.CreateConnection();
            // A connection of its own: dmac's is opened below, and an opened connection's string no
            // longer holds the password that the forms copy it with.
            SqlCon = new SqlConnection(dmac.SqlCon.ConnectionString);
            DataTable dt = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter("select top 1 s.FileName, (select top 1 ReportPath from APOS_ReportPath) as ReportPath from AUTO_Session s where s.Firm=@Firm and s.Session=@Session", dmac.SqlCon);
            da.SelectCommand.Parameters.AddWithValue("@Firm", firm ?? "");
            da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
            da.Fill(dt);
            if (dt.Rows.Count == 0)
            {
                return;
            }
            string file = dt.Rows[0]["ReportPath"].ToString() + dt.Rows[0]["FileName"].ToString();
            if (dt.Rows[0]["FileName"].ToString().Trim().Length == 0 || !File.Exists(file))
            {
                return;
            }
            string[] fields = Decrypt(File.ReadAllLines(file)[0].Trim()).Split(',');
            // The server may carry its port after a comma ("127.0.0.1,1433"): the database comes
            // first and the user id, the password and six flags last, so the server lies between.
            int n = fields.Length;
            SqlCon = new SqlConnection(DataMAccess.ConnectionString(string.Join(",", fields, 1, n - 9), fields[0], fields[n - 8], fields[n - 7]));
        }

        public static string Encrypt(string text)
        {
            using (Aes aes = CreateAes())
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public static string Decrypt(string text)
        {
            using (Aes aes = CreateAes())
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] cipher = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        private static Aes CreateAes()
        {
            Rfc2898DeriveBytes key = new Rfc2898DeriveBytes("POS connection file", Salt, 1000);
            Aes aes = Aes.Create();
            aes.Key = key.GetBytes(32);
            aes.IV = key.GetBytes(16);
            return aes;
        }
    }
}
