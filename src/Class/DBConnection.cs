namespace POS.Class
{
    /// <summary>The connection string a form starts with: the login database of SETTING.ini.</summary>
    public static class DBConnection
    {
        public static string GetConnectionString()
        {
            DataMAccess dmac = new DataMAccess();
            dmac.CreateConnection();
            return dmac.SqlCon.ConnectionString;
        }
    }
}
