// Stand-in for Microsoft SQL Server: the contract between the TDS protocol layer (Tds/) and the T-SQL engine (Engine/)
// of the replacement server. The protocol layer turns TDS packets into calls on ISession; the engine carries them out on
// SQLite files and hands back results in the order SQL Server would send them.
using System;
using System.Collections.Generic;
using System.Data;

namespace SqlServer
{
    /// <summary>A parameter of an RPC call or of sp_executesql: name with its '@', type, value (DBNull.Value for NULL).</summary>
    public sealed class Parameter
    {
        public string Name = "";
        public SqlDbType Type = SqlDbType.NVarChar;
        public int Size;            // declared length in characters/bytes (0 = max/unknown)
        public byte Precision, Scale;
        public object Value = DBNull.Value;
        public bool IsOutput;       // set for OUTPUT parameters; the engine writes the final value back into Value
    }

    /// <summary>A column of a result set, typed as SQL Server would type it.</summary>
    public sealed class Column
    {
        public string Name = "";
        public SqlDbType Type = SqlDbType.NVarChar;
        public int Size;            // chars for (n)varchar/(n)char (-1 = max), bytes for varbinary
        public byte Precision = 18, Scale;
        public bool Nullable = true;
        public bool IsIdentity;
    }

    /// <summary>One item of what a batch or a procedure call produces, in order.</summary>
    public abstract class Result { }

    /// <summary>A result set. Values are .NET values matching Column.Type (string, int, long, short, byte, bool, decimal,
    /// double, float, DateTime, byte[], Guid) or DBNull.Value.</summary>
    public sealed class RowSet : Result
    {
        public List<Column> Columns = new List<Column>();
        public List<object[]> Rows = new List<object[]>();
    }

    /// <summary>Rows affected by an INSERT, UPDATE or DELETE (a DONE token with a count).</summary>
    public sealed class RowCount : Result { public long Count; }

    /// <summary>An error, as SQL Server numbers it (e.g. 208 invalid object name, 2627 unique key, 50000 RAISERROR).</summary>
    public sealed class Error : Result
    {
        public int Number; public byte State = 1; public byte Severity = 16; public string Message = ""; public int Line = 1;
        public string Procedure = "";
    }

    /// <summary>A PRINT or low-severity message.</summary>
    public sealed class Info : Result { public int Number; public string Message = ""; }

    /// <summary>The RETURN value of a stored procedure call.</summary>
    public sealed class ReturnStatus : Result { public int Value; }

    /// <summary>The connected database changed (USE, or login); the protocol layer sends an ENVCHANGE.</summary>
    public sealed class DatabaseChanged : Result { public string Database = ""; }

    /// <summary>Transaction state changed (BEGIN TRAN / COMMIT / ROLLBACK); the protocol layer sends an ENVCHANGE.</summary>
    public sealed class TransactionChanged : Result { public bool Active; public long Descriptor; }

    /// <summary>The whole server state: settings, the data folder, the databases and the model built from src/Database.</summary>
    public interface IEngine
    {
        /// <summary>Opens a session for a login. database may be empty (the default database, "master").
        /// Throws EngineException (number 4060) when the database does not exist.</summary>
        ISession Open(string database);
    }

    /// <summary>One connection's state: current database, open transaction, temporary #tables, @@IDENTITY.</summary>
    public interface ISession : IDisposable
    {
        string Database { get; }

        /// <summary>A SQL batch (may hold several statements). parameters is empty for a plain batch and holds the typed
        /// parameters of sp_executesql. Errors do not throw: they come back as Error items (and the batch stops
        /// as SQL Server would stop it).</summary>
        IEnumerable<Result> ExecuteBatch(string sql, IList<Parameter> parameters);

        /// <summary>An RPC call of a stored procedure by name (system procedures that the client sends, e.g.
        /// sp_executesql, are handled by the protocol layer or the engine as fits). Output parameters get their values.</summary>
        IEnumerable<Result> ExecuteProcedure(string name, IList<Parameter> parameters);

        /// <summary>Column types of a table, for INSERT BULK (SqlBulkCopy asks for them with a SET FMTONLY select first,
        /// which goes through ExecuteBatch).</summary>
        IList<Column> DescribeTable(string table);

        /// <summary>Rows sent by SqlBulkCopy after an INSERT BULK statement.</summary>
        long BulkInsert(string table, IList<Column> columns, IEnumerable<object[]> rows);

        /// <summary>Transaction manager requests (TDS packet type 14).</summary>
        IEnumerable<Result> BeginTransaction();
        IEnumerable<Result> CommitTransaction();
        IEnumerable<Result> RollbackTransaction();
    }

    public sealed class EngineException : Exception
    {
        public int Number;
        public EngineException(int number, string message) : base(message) { Number = number; }
    }
}

// The engine's entry point (Engine/SqlEngine.cs):
//   public sealed class SqlEngine : IEngine { public SqlEngine(string dataFolder, string scriptsFolder) … }
// The TDS layer (Tds/, Program.cs) reads sqlserver.ini, builds one SqlEngine and opens an ISession per connection.
