// Stand-in for Microsoft SQL Server: the server's start. Reads sqlserver.ini (or the file that SQLSERVER_INI or
// `--ini <path>` names), builds the engine and answers each TDS connection on 127.0.0.1 in its own thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using SqlServer.Tds;

namespace SqlServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            string ini = Environment.GetEnvironmentVariable("SQLSERVER_INI");
            for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--ini") ini = args[i + 1];
            ini = Path.GetFullPath(ini ?? FindIni());
            var settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var raw in File.ReadAllLines(ini))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (eq > 0 && !line.StartsWith(";") && !line.StartsWith("#")) settings[line[..eq].Trim()] = line[(eq + 1)..].Trim();
            }
            string Setting(string key) => settings.TryGetValue(key, out var v) ? v : throw new InvalidDataException($"{ini}: {key} is missing");
            string folder = Path.GetDirectoryName(ini);
            int port = int.Parse(Setting("PORT"));
            string user = Setting("USER"), password = Setting("PASSWORD");

            IEngine engine = new SqlEngine(Path.GetFullPath(Setting("DATAFOLDER"), folder), Path.GetFullPath(Setting("SCRIPTS"), folder));
            // The server listens only on the loopback address, so clients on other machines cannot
            // connect, whereas SQL Server can listen on every network interface.
            var listener = new TcpListener(IPAddress.Loopback, port);
            var stop = new CancellationTokenSource();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Cancel(); };
            using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Cancel(); });
            stop.Token.Register(listener.Stop);
            listener.Start();
            Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
            ushort spid = 50;
            while (!stop.IsCancellationRequested)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException) when (stop.IsCancellationRequested) { break; }
                catch (ObjectDisposedException) { break; }
                spid = (ushort)(spid >= 30000 ? 51 : spid + 1);
                var connection = new Connection(client, engine, user, password, spid);
                new Thread(connection.Run) { IsBackground = true }.Start();
            }
            (engine as IDisposable)?.Dispose();
            return 0;
        }

        /// <summary>sqlserver.ini in the program's folder or the nearest folder above it (the project folder).</summary>
        static string FindIni()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                if (File.Exists(Path.Combine(dir.FullName, "sqlserver.ini"))) return Path.Combine(dir.FullName, "sqlserver.ini");
            throw new FileNotFoundException("sqlserver.ini not found; set SQLSERVER_INI or pass --ini <path>");
        }
    }
}
