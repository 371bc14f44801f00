// Part of the stand-in for Microsoft SQL Server: the server's databases. Each database is one SQLite file
// <dataFolder>/<name>.db (names compare case-insensitively). 'master' and 'model' always exist; 'model' is built from
// the scripts <scriptsFolder>/*.sql (in file-name order, batches split on lines holding only GO) whenever it is
// missing or older than a script, and CREATE DATABASE copies it, as SQL Server copies its model database (the ON
// PRIMARY/LOG ON file clauses are accepted and ignored). DROP DATABASE deletes the file.
// BACKUP DATABASE x TO DISK = 'path' writes a copy of the file (an SQLite database) to that path. The path is the
// client's: backslashes become '/'; a Windows path with a drive letter, e.g. D:\Backup\x.bak, is put under
// <dataFolder>/backups/D/Backup/x.bak; a relative path under <dataFolder>/backups; an absolute Unix path is used as is.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using SqlServer.Engine;

namespace SqlServer
{
    public sealed class SqlEngine : IEngine
    {
        readonly string data, scripts;
        readonly object gate = new();
        readonly List<Session> sessions = new();
        readonly ConcurrentDictionary<string, ProcedureStatementBody> procs = new();

        public SqlEngine(string dataFolder, string scriptsFolder)
        {
            data = Path.GetFullPath(dataFolder);
            scripts = scriptsFolder;
            Directory.CreateDirectory(data);
            if (PathOf("master") == null) using (Connect(Path.Combine(data, "master.db"))) { }
            EnsureModel();
        }

        public ISession Open(string database)
        {
            var name = string.IsNullOrWhiteSpace(database) ? "master" : database.Trim();
            var path = PathOf(name) ?? throw new EngineException(4060, $"Cannot open database \"{name}\" requested by the login. The login failed.");
            return new Session(this, path);
        }

        internal static string NameOf(string path) => Path.GetFileNameWithoutExtension(path);

        internal string PathOf(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.Contains("..")) return null;
            return Directory.EnumerateFiles(data, "*.db").FirstOrDefault(p => NameOf(p).Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        internal SqliteConnection Connect(string path)
        {
            var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false, DefaultTimeout = 30 }.ToString());
            c.Open();
            Functions.Register(c);
            using var cmd = c.CreateCommand();
            cmd.CommandText = "PRAGMA busy_timeout=30000; PRAGMA journal_mode=WAL; PRAGMA synchronous=NORMAL;";
            cmd.ExecuteNonQuery();
            return c;
        }

        internal void Register(Session s, bool open) { lock (sessions) { sessions.Remove(s); if (open) sessions.Add(s); } }

        internal ProcedureStatementBody ParseProc(string text) => procs.GetOrAdd(text, t =>
        {
            var script = (TSqlScript)new TSql160Parser(true).Parse(new StringReader(t), out var errors);
            if (errors.Count > 0) throw new SqlError(102, errors[0].Message, Abort.Scope);
            return (ProcedureStatementBody)script.Batches[0].Statements[0];
        });

        /// <summary>Builds model from the scripts when it is missing or older than one of them.</summary>
        internal void EnsureModel()
        {
            lock (gate)
            {
                var model = PathOf("model");
                var files = Directory.Exists(scripts ?? "") ? Directory.GetFiles(scripts, "*.sql").OrderBy(Path.GetFileName, StringComparer.Ordinal).ToArray() : Array.Empty<string>();
                var newest = files.Select(File.GetLastWriteTimeUtc).DefaultIfEmpty(DateTime.MinValue).Max();
                if (model != null && File.GetLastWriteTimeUtc(model) >= newest) return;
                var tmp = Path.Combine(data, "model.building");
                Delete(tmp);
                using (var s = new Session(this, tmp))
                {
                    s.Cat.EnsureProcTable();
                    foreach (var file in files)
                        foreach (var (batch, line) in SplitGo(File.ReadAllText(file)))
                            foreach (var r in s.ExecuteBatch(batch, Array.Empty<Parameter>()))
                                if (r is Error e) Console.Error.WriteLine($"model: {Path.GetFileName(file)}, line {line + e.Line - 1}: error {e.Number}: {e.Message}");
                }
                var target = model ?? Path.Combine(data, "model.db");
                Delete(target);
                File.Move(tmp, target);
            }
        }

        /// <summary>A script's batches (split on lines holding only GO) with the line each starts on.</summary>
        internal static IEnumerable<(string, int)> SplitGo(string text)
        {
            var lines = text.Replace("\r\n", "\n").Split('\n');
            var sb = new System.Text.StringBuilder(); int start = 1;
            for (int i = 0; i < lines.Length; i++)
            {
                if (Regex.IsMatch(lines[i], @"^\s*GO\s*$", RegexOptions.IgnoreCase))
                {
                    if (sb.ToString().Trim().Length > 0) yield return (sb.ToString(), start);
                    sb.Clear(); start = i + 2;
                }
                else sb.Append(lines[i]).Append('\n');
            }
            if (sb.ToString().Trim().Length > 0) yield return (sb.ToString(), start);
        }

        static void Delete(string path)
        {
            foreach (var p in new[] { path, path + "-wal", path + "-shm", path + "-journal" }) if (File.Exists(p)) File.Delete(p);
        }

        void VacuumInto(string from, string to)
        {
            using var c = Connect(from);
            using var cmd = c.CreateCommand();
            cmd.CommandText = "VACUUM INTO @p";
            cmd.Parameters.AddWithValue("@p", to);
            cmd.ExecuteNonQuery();
        }

        internal void CreateDatabase(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.Contains(".."))
                throw new SqlError(102, $"Incorrect syntax near '{name}'.", Abort.Batch);
            EnsureModel();
            lock (gate)
            {
                if (PathOf(name) != null) throw new SqlError(1801, $"Database '{name}' already exists. Choose a different database name.", Abort.Batch);
                VacuumInto(PathOf("model"), Path.Combine(data, name + ".db"));
            }
        }

        internal void DropDatabase(string name)
        {
            if (name.ToLowerInvariant() is "master" or "model" or "tempdb" or "msdb")
                throw new SqlError(3708, $"Cannot drop the database '{name}' because it is a system database.", Abort.Batch);
            lock (gate)
            {
                var path = PathOf(name) ?? throw new SqlError(3701, $"Cannot drop the database '{name}', because it does not exist or you do not have permission.", Abort.Batch);
                lock (sessions)
                    if (sessions.Any(s => s.FilePath == path))
                        throw new SqlError(3702, $"Cannot drop database \"{name}\" because it is currently in use.", Abort.Batch);
                Delete(path);
            }
        }

        /// <summary>BACKUP DATABASE name TO DISK = disk; gives the number of pages written.</summary>
        internal long Backup(string name, string disk)
        {
            var path = PathOf(name) ?? throw new SqlError(911, $"Database '{name}' does not exist. Make sure that the name is entered correctly.", Abort.Batch);
            var target = BackupPath(disk);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            Delete(target);
            VacuumInto(path, target);
            return new FileInfo(target).Length / 8192 + 1;
        }

        internal string BackupPath(string disk)
        {
            var p = disk.Trim().Replace('\\', '/');
            var root = Path.Combine(data, "backups");
            if (Regex.IsMatch(p, "^[A-Za-z]:")) return Path.Combine(root, char.ToUpperInvariant(p[0]).ToString(), p.Substring(2).TrimStart('/'));
            if (p.StartsWith("//")) return Path.Combine(root, "unc", p.TrimStart('/'));
            return Path.IsPathRooted(p) ? p : Path.Combine(root, p);
        }
    }
}
