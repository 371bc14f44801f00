using System;
using POS.Class;
using System.Data.SqlClient;

namespace POS
{
    /// <summary>
    /// Connection to the login (master) database named in the [DB] section of SETTING.ini, which
    /// ships beside POS.exe: SERVER, DATABASE, UID and PWD.
    /// </summary>
    public class DataMAccess
    {
        public SqlConnection SqlCon;

        /// <summary>The program's folder, ending in a separator as the forms' report path does.</summary>
        public static string ProgramFolder()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\') + System.IO.Path.DirectorySeparatorChar;
        }

        public static IniFile Settings()
        {
            return new IniFile(ProgramFolder() + "SETTING.ini");
        }

        public static string ConnectionString(string server, string database, string uid, string pwd)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = server;
            if (!string.IsNullOrEmpty(database))
            {
                builder.InitialCatalog = database;
            }
            builder.UserID = uid;
            builder.Password = pwd;
            // A database that does not exist yet (the login database before the first company) is
            // reported at once instead of after a reconnect attempt.
            builder["ConnectRetryCount"] = 0;
            return builder.ConnectionString;
        }

        public void CreateConnection()
        {
            IniFile ini = Settings();
            SqlCon = new SqlConnection(ConnectionString(ini.IniReadValue("DB", "SERVER"), ini.IniReadValue("DB", "DATABASE"),
                ini.IniReadValue("DB", "UID"), ini.IniReadValue("DB", "PWD")));
        }
    }
}
