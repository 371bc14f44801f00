using POS.Class;
using System.Data.SqlClient;

namespace POS
{
    /// <summary>
    /// Connection to the database server itself (its master database), for work that is done at
    /// server level such as creating databases.
    /// </summary>
    public class DataGAccess
    {
        public SqlConnection SqlCon;

        public void CreateConnection()
        {
            IniFile ini = DataMAccess.Settings();
            SqlCon = new SqlConnection(DataMAccess.ConnectionString(ini.IniReadValue("DB", "SERVER"), "master",
                ini.IniReadValue("DB", "UID"), ini.IniReadValue("DB", "PWD")));
        }
    }
}
