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

        public static IniFile Settings()
        {
            return new IniFile(AppDomain.CurrentDomain.BaseDirectory + "SETTING.ini");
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
