// Stands in for Microsoft.SqlServer.Management.Smo (SQL Server Management Objects): a full database backup to disk
// files, sent to the server as BACKUP DATABASE through System.Data.SqlClient with the ServerConnection's login.
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Management.Smo
{
    public enum BackupActionType { Database }

    public enum DeviceType { File }

    public class Server
    {
        public Server(ServerConnection serverConnection) { Connection = serverConnection; }

        internal readonly ServerConnection Connection;
    }

    public class BackupDeviceList
    {
        internal readonly List<string> Names = new List<string>();

        public void AddDevice(string name, DeviceType deviceType) { Names.Add(name); }
    }

    public class Backup
    {
        public BackupActionType Action { get; set; }
        public string Database { get; set; }
        public BackupDeviceList Devices { get; } = new BackupDeviceList();

        /// <summary>Backs Database up to every device, on the server; blocks until the server has answered.
        /// A failure comes back as the server's SqlException.</summary>
        public void SqlBackup(Server srv)
        {
            ServerConnection c = srv.Connection;
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder
            {
                DataSource = c.ServerInstance,
                UserID = c.Login,
                Password = c.Password,
                InitialCatalog = "master"
            };
            using (SqlConnection con = new SqlConnection(csb.ConnectionString))
            using (SqlCommand cmd = new SqlCommand { Connection = con })
            {
                StringBuilder sql = new StringBuilder("BACKUP DATABASE @db TO ");
                cmd.Parameters.AddWithValue("@db", Database);
                for (int i = 0; i < Devices.Names.Count; i++)
                {
                    sql.Append(i == 0 ? "" : ", ").Append("DISK = @disk" + i);
                    cmd.Parameters.AddWithValue("@disk" + i, Devices.Names[i]);
                }
                cmd.CommandText = sql.ToString();
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }
    }
}
