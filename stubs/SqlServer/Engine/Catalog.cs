// Part of the stand-in for Microsoft SQL Server: what a database holds, read from its SQLite file. Tables keep their
// T-SQL column types as SQLite's declared types (text columns with COLLATE SSCI); an IDENTITY column is declared
// 'INTEGER PRIMARY KEY AUTOINCREMENT' (so it is always an int, counting up by one from its seed). Procedures and
// functions are kept as their CREATE text in the table __procs. #temporary tables and table variables are SQLite
// TEMP tables of the session's connection.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace SqlServer.Engine
{
    internal sealed class Col
    {
        public string Name; public TType Type; public bool NotNull, Identity; public string Sql; public string Default;
        public Col Clone() => (Col)MemberwiseClone();
    }

    internal sealed class TableInfo
    {
        public string Name; public bool Temp; public List<Col> Cols = new();
        public Col Find(string name) => Cols.Find(c => c.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        public Col Identity => Cols.Find(c => c.Identity);
        public List<string> UniqueIndexes = new();
    }

    internal sealed class Catalog
    {
        readonly Func<SqliteConnection> conn;
        readonly Dictionary<string, TableInfo> tables = new(StringComparer.OrdinalIgnoreCase);
        long version = -1;
        public Catalog(Func<SqliteConnection> conn) { this.conn = conn; }

        public static bool IsTemp(string name) => name.StartsWith("#") || name.StartsWith("@");
        public static string Q(string id) => "\"" + id.Replace("\"", "\"\"") + "\"";

        /// <summary>Forgets what it read when another connection changed the database's schema.</summary>
        public void Refresh()
        {
            var v = Scalar("PRAGMA main.schema_version");
            if (v is long l && l != version) { tables.Clear(); version = l; }
        }
        public void Clear() => tables.Clear();

        object Scalar(string sql, params (string, object)[] ps)
        {
            using var cmd = conn().CreateCommand();
            cmd.CommandText = sql;
            foreach (var (n, v) in ps) cmd.Parameters.AddWithValue(n, v ?? DBNull.Value);
            var r = cmd.ExecuteScalar();
            return r is DBNull ? null : r;
        }

        public TableInfo Table(string name)
        {
            if (tables.TryGetValue(name, out var t)) return t;
            var schema = IsTemp(name) ? "temp" : "main";
            var real = Scalar($"SELECT name FROM {schema}.sqlite_master WHERE type='table' AND name=@n COLLATE NOCASE", ("@n", name)) as string;
            if (real == null) return null;
            t = new TableInfo { Name = real, Temp = schema == "temp" };
            using (var cmd = conn().CreateCommand())
            {
                cmd.CommandText = $"PRAGMA {schema}.table_info({Q(real)})";
                using var r = cmd.ExecuteReader();
                while (r.Read())
                {
                    var type = r.GetString(2);
                    bool ident = type == "INTEGER" && r.GetInt64(5) == 1;
                    t.Cols.Add(new Col
                    {
                        Name = r.GetString(1), Type = ident ? TType.Int : TType.Parse(type), Identity = ident,
                        NotNull = r.GetInt64(3) == 1 || r.GetInt64(5) > 0, Default = r.IsDBNull(4) ? null : r.GetString(4),
                    });
                }
            }
            using (var cmd = conn().CreateCommand())
            {
                cmd.CommandText = $"SELECT name FROM {schema}.sqlite_master WHERE type='index' AND tbl_name=@n AND sql LIKE 'CREATE UNIQUE%'";
                cmd.Parameters.AddWithValue("@n", real);
                using var r = cmd.ExecuteReader();
                while (r.Read()) t.UniqueIndexes.Add(r.GetString(0));
            }
            tables[name] = t;
            return t;
        }

        public void EnsureProcTable()
        {
            using var cmd = conn().CreateCommand();
            cmd.CommandText = "CREATE TABLE IF NOT EXISTS main.__procs(name TEXT PRIMARY KEY COLLATE NOCASE, kind TEXT, body TEXT)";
            cmd.ExecuteNonQuery();
        }

        bool HasProcTable() => Scalar("SELECT 1 FROM main.sqlite_master WHERE name='__procs'") != null;

        /// <summary>The CREATE text of a procedure (kind 'P') or function (kind 'FN'), or null.</summary>
        public (string kind, string body) Proc(string name)
        {
            if (!HasProcTable()) return (null, null);
            using var cmd = conn().CreateCommand();
            cmd.CommandText = "SELECT kind, body FROM main.__procs WHERE name=@n";
            cmd.Parameters.AddWithValue("@n", name);
            using var r = cmd.ExecuteReader();
            return r.Read() ? (r.GetString(0), r.GetString(1)) : (null, null);
        }

        public void SaveProc(string name, string kind, string body)
        {
            EnsureProcTable();
            using var cmd = conn().CreateCommand();
            cmd.CommandText = "INSERT OR REPLACE INTO main.__procs(name, kind, body) VALUES(@n, @k, @b)";
            cmd.Parameters.AddWithValue("@n", name); cmd.Parameters.AddWithValue("@k", kind); cmd.Parameters.AddWithValue("@b", body);
            cmd.ExecuteNonQuery();
        }

        public bool DropProc(string name)
        {
            if (!HasProcTable()) return false;
            using var cmd = conn().CreateCommand();
            cmd.CommandText = "DELETE FROM main.__procs WHERE name=@n";
            cmd.Parameters.AddWithValue("@n", name);
            return cmd.ExecuteNonQuery() > 0;
        }

        /// <summary>OBJECT_ID: a number for a table, view, procedure or function of that name, or null.</summary>
        public long? ObjectId(string name, string type)
        {
            if (name == null) return null;
            name = name.Split('.').Last().Trim('[', ']', '"');
            type = type?.Trim().ToUpperInvariant();
            var schema = IsTemp(name) ? "temp" : "main";
            if (type is null or "U" or "V")
                if (Scalar($"SELECT rowid FROM {schema}.sqlite_master WHERE type IN ('table','view') AND name=@n COLLATE NOCASE", ("@n", name)) is long id) return id;
            if (type is null or "P" or "FN" or "IF" or "TF" && !IsTemp(name) && HasProcTable())
                if (Scalar("SELECT rowid FROM main.__procs WHERE name=@n AND (@k IS NULL OR kind=@k OR (@k IN ('IF','TF') AND kind='FN'))", ("@n", name), ("@k", type)) is long pid) return 1_000_000 + pid;
            return null;
        }
    }
}
