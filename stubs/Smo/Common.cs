// Stands in for Microsoft.SqlServer.Management.Common (SQL Server Management Objects): the server connection that
// the program builds from a server name, a login and a password.
namespace Microsoft.SqlServer.Management.Common
{
    public class ServerConnection
    {
        public ServerConnection(string serverInstance, string login, string password)
        {
            ServerInstance = serverInstance;
            Login = login;
            Password = password;
        }

        internal readonly string ServerInstance, Login, Password;
    }
}
