// Part of the stand-in for Microsoft SQL Server: one client connection. Pre-login (no encryption), LOGIN7, then SQL
// batches, RPC calls, transaction manager requests, bulk loads and attentions, each answered from an ISession.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer.Tds
{
    sealed class Connection
    {
        readonly TcpClient client;
        readonly Stream net;
        readonly PacketWriter w;
        readonly IEngine engine;
        readonly string user, password;
        ISession session;
        string loginDatabase, database;
        long transaction, nextTransaction;    // descriptor of the open transaction (0 = none)
        string bulkTable;                     // set by INSERT BULK, used by the BULK LOAD message that follows

        // State of the response being written: the DONE of the last statement waits until we know whether more follows.
        bool hasPending, errorSeen, returnStatusSent, transactionChangeSent;
        int pendingStatus, pendingCmd;
        long pendingCount;

        public Connection(TcpClient client, IEngine engine, string user, string password, ushort spid)
        {
            this.client = client; this.engine = engine; this.user = user; this.password = password;
            client.NoDelay = true;
            net = client.GetStream();
            w = new PacketWriter(net, spid);
            nextTransaction = spid * 0x100000000L;
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    var m = PacketReader.Read(net);
                    if (m == null) return;
                    if (m.Data == null) continue;
                    if (session == null)
                    {
                        if (m.Type == PacketType.PreLogin) PreLogin(m.Data);
                        else if (m.Type != PacketType.Login7 || !Login(m.Data)) return;
                        continue;
                    }
                    if (m.ResetConnection) Reset();
                    var r = new BinaryReader(new MemoryStream(m.Data), Encoding.Unicode);
                    switch (m.Type)
                    {
                        case PacketType.Batch: SkipAllHeaders(r); Batch(Encoding.Unicode.GetString(Rest(r))); break;
                        case PacketType.Rpc: SkipAllHeaders(r); Rpc(r); break;
                        case PacketType.TransactionManager: SkipAllHeaders(r); TransactionRequest(r); break;
                        case PacketType.BulkLoad: BulkLoad(r); break;
                        // An attention is acknowledged at once with a DONE. Each request runs to
                        // completion before the next packet is read, so nothing is cancelled,
                        // whereas SQL Server stops the request that is running.
                        case PacketType.Attention: w.Done(Token.Done, Token.DoneAttn, 0, 0); break;
                        default: return;
                    }
                    w.End();
                }
            }
            catch (Exception e) when (e is SocketException || e.InnerException is SocketException || e is ObjectDisposedException) { }
            catch (Exception e) { Console.Error.WriteLine("sqlserver: connection closed after error: " + e); }
            finally
            {
                session?.Dispose();
                client.Close();
            }
        }

        // ---- pre-login and login ----

        void PreLogin(byte[] request)
        {
            // The client's ENCRYPTION option: 1 = ON, 3 = REQ. We answer NOT_SUP (2); the client then refuses by itself.
            for (int i = 0; i + 4 < request.Length && request[i] != 0xFF; i += 5)
                if (request[i] == 1 && (request[(request[i + 1] << 8) | request[i + 2]] & 0x01) != 0)
                    Console.Error.WriteLine("sqlserver: the client asks for encryption, which this server does not support");
            // The reply turns MARS off, so clients get no multiple active result sets, whereas SQL
            // Server can offer them.
            byte[][] options = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)   // VERSION, ENCRYPTION, INSTOPT, THREADID, MARS
            {
                w.Byte(i); w.Byte(offset >> 8); w.Byte(offset); w.Byte(0); w.Byte(options[i].Length);
                offset += options[i].Length;
            }
            w.Byte(0xFF);
            foreach (var o in options) w.Bytes(o);
            w.End();
        }

        bool Login(byte[] d)
        {
            string Field(int at) => Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, at), 2 * BitConverter.ToUInt16(d, at + 2));
            string login = Field(40);
            var pwd = new byte[2 * BitConverter.ToUInt16(d, 46)];
            for (int i = 0; i < pwd.Length; i++)
            {
                int b = d[BitConverter.ToUInt16(d, 44) + i] ^ 0xA5;
                pwd[i] = (byte)((b << 4) | (b >> 4));
            }
            int packetSize = Math.Clamp(BitConverter.ToInt32(d, 8), 512, 32767);
            loginDatabase = Field(68);
            // Only the one user and password from the settings are accepted, whereas SQL Server
            // checks the client against the logins it stores.
            if (login != user || Encoding.Unicode.GetString(pwd) != password)
                return LoginFailed(login, null);
            try { session = engine.Open(loginDatabase); }
            catch (EngineException e) { return LoginFailed(login, e); }
            database = session.Database;
            w.EnvChange(Token.EnvDatabase, database, "master");
            w.Message(5701, 2, 0, $"Changed database context to '{database}'.");
            w.EnvChange(Token.EnvCollation, TypeInfo.DefaultCollation, new byte[0]);
            w.EnvChange(Token.EnvLanguage, "us_english", "");
            w.Message(5703, 1, 0, "Changed language setting to us_english.");
            w.LoginAck();
            w.EnvChange(Token.EnvPacketSize, packetSize.ToString(), w.PacketSize.ToString());
            w.Done(Token.Done, 0, 0, 0);
            w.End();
            w.PacketSize = packetSize;
            return true;
        }

        bool LoginFailed(string login, EngineException e)
        {
            if (e != null) w.Message(e.Number, 1, 11, e.Message);
            w.Message(18456, 1, 14, $"Login failed for user '{login}'.");
            w.Done(Token.Done, Token.DoneError, 0, 0);
            w.End();
            return false;
        }

        /// <summary>A pooled connection taken again: a fresh session in the login database.</summary>
        void Reset()
        {
            session.Dispose();
            session = null;
            transaction = 0; bulkTable = null;
            session = engine.Open(loginDatabase);
            database = session.Database;
        }

        // ---- requests ----

        static void SkipAllHeaders(BinaryReader r)
        {
            int total = r.ReadInt32();   // ALL_HEADERS; the transaction descriptor in it is the one we handed out
            r.BaseStream.Position += total - 4;
        }

        static byte[] Rest(BinaryReader r) => r.ReadBytes((int)(r.BaseStream.Length - r.BaseStream.Position));

        static readonly Regex InsertBulk = new Regex(@"^\s*insert\s+bulk\s+(.+?)\s*\(", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex BulkCopyQuery = new Regex(
            @"^\s*select\s+@@trancount;\s*SET\s+FMTONLY\s+ON\s+select\s+\*\s+from\s+(.+?)\s+SET\s+FMTONLY\s+OFF\s*(exec\s+\S*sp_tablecollations\w*\s+N'.*')?\s*;?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        void Batch(string sql)
        {
            Begin();
            Match m;
            if ((m = InsertBulk.Match(sql)).Success) bulkTable = TableName(m.Groups[1].Value);
            else if ((m = BulkCopyQuery.Match(sql)).Success) BulkCopyDescribe(TableName(m.Groups[1].Value));
            else Emit(() => session.ExecuteBatch(sql, new List<Parameter>()), Token.Done);
            FinishBatch();
        }

        /// <summary>The table part of a [db].[schema].[table] name, without brackets.</summary>
        static string TableName(string name) =>
            Regex.Match(name, @"(\[[^\]]*\]|""[^""]*""|[^.\s]+)\s*$").Value.Trim().Trim('[', ']', '"');

        /// <summary>What SqlBulkCopy asks before INSERT BULK: @@TRANCOUNT, the table's columns (no rows) and their collations.</summary>
        void BulkCopyDescribe(string table)
        {
            IList<Column> columns;
            try { columns = session.DescribeTable(table); }
            catch (Exception e) { WriteError(e); return; }
            var trancount = new RowSet();
            trancount.Columns.Add(new Column { Name = "", Type = System.Data.SqlDbType.Int, Nullable = false });
            // @@TRANCOUNT is reported as 0 or 1 here, whereas SQL Server reports the nesting depth
            // of open transactions.
            trancount.Rows.Add(new object[] { transaction != 0 ? 1 : 0 });
            var collations = new RowSet();
            collations.Columns.Add(new Column { Name = "colid", Type = System.Data.SqlDbType.SmallInt });
            collations.Columns.Add(new Column { Name = "name", Type = System.Data.SqlDbType.NVarChar, Size = 128 });
            collations.Columns.Add(new Column { Name = "tds_collation_100", Type = System.Data.SqlDbType.Binary, Size = 5 });
            collations.Columns.Add(new Column { Name = "collation_name", Type = System.Data.SqlDbType.NVarChar, Size = 128 });
            var chars = new[] { System.Data.SqlDbType.Char, System.Data.SqlDbType.VarChar, System.Data.SqlDbType.Text,
                System.Data.SqlDbType.NChar, System.Data.SqlDbType.NVarChar, System.Data.SqlDbType.NText };
            for (int i = 0; i < columns.Count; i++)
            {
                bool isChar = chars.Contains(columns[i].Type);
                // Every character column is reported with the one default collation, whereas SQL
                // Server reports the collation each column actually has.
                collations.Rows.Add(new object[] { i + 1, columns[i].Name, isChar ? TypeInfo.DefaultCollation : (object)DBNull.Value,
                    isChar ? "SQL_Latin1_General_CP1_CI_AS" : (object)DBNull.Value });
            }
            Emit(() => new Result[] { trancount, new RowSet { Columns = columns.ToList() }, collations }, Token.Done);
        }

        void Rpc(BinaryReader r)
        {
            var s = r.BaseStream;
            while (s.Position < s.Length)
            {
                int nameLength = r.ReadUInt16();
                int procId = nameLength == 0xFFFF ? r.ReadUInt16() : 0;
                string name = procId != 0 ? "" : new string(r.ReadChars(nameLength));
                r.ReadUInt16();   // option flags
                var parameters = new List<Parameter>();
                var types = new List<TypeInfo>();
                while (s.Position < s.Length && IsParameterNext(s))
                {
                    string pname = new string(r.ReadChars(r.ReadByte()));
                    byte status = r.ReadByte();
                    var t = TypeInfo.Read(r);
                    var p = t.ToParameter(pname);
                    p.Value = t.ReadValue(r, false);
                    p.IsOutput = (status & 0x01) != 0;
                    if ((status & 0x02) != 0) continue;   // default value: left out
                    parameters.Add(p); types.Add(t);
                }
                if (s.Position < s.Length) s.ReadByte();   // batch separator
                Call(name, procId, parameters, types, s.Position >= s.Length);
            }
        }

        static bool IsParameterNext(Stream s)
        {
            int b = s.ReadByte(); s.Position--;
            return b != 0xFF && b != 0x80;
        }

        void Call(string name, int procId, List<Parameter> ps, List<TypeInfo> types, bool last)
        {
            Begin();
            if (procId == 10 || name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                string sql = ps.Count > 0 ? ps[0].Value as string ?? "" : "";
                Emit(() => session.ExecuteBatch(sql, ps.Skip(2).ToList()), Token.DoneInProc);
            }
            else if (procId != 0)
                Emit(() => new Result[] { new Error { Number = 2812, Message = $"Could not find stored procedure id {procId}." } }, Token.DoneInProc);
            else
                Emit(() => session.ExecuteProcedure(name, ps), Token.DoneInProc);
            FlushPending(Token.DoneInProc, true);
            if (!returnStatusSent) w.ReturnStatus(errorSeen ? -6 : 0);
            for (int i = 0; i < ps.Count; i++)
                if (ps[i].IsOutput) WriteSafely(() => w.ReturnValue(i, ps[i].Name, types[i], ps[i].Value));
            w.Done(Token.DoneProc, (last ? 0 : Token.DoneMore) | (errorSeen ? Token.DoneError : 0), 0, 0);
        }

        void TransactionRequest(BinaryReader r)
        {
            Begin();
            int type = r.ReadUInt16();
            bool rollback = type == 8;
            // Only begin, commit and rollback are handled. A savepoint request (type 9), which SQL
            // Server accepts, gets error 3903 here.
            Func<IEnumerable<Result>> request = type switch
            {
                5 => session.BeginTransaction,
                7 => session.CommitTransaction,
                8 => session.RollbackTransaction,
                _ => () => new Result[] { new Error { Number = 3903, Message = $"Transaction request {type} is not supported." } }
            };
            Emit(request, Token.Done, rollback);
            if (!transactionChangeSent && !errorSeen && type >= 5 && type <= 8)   // the client waits for the ENVCHANGE
                Emit(() => new Result[] { new TransactionChanged { Active = type == 5 } }, Token.Done, rollback);
            FinishBatch();
        }

        void BulkLoad(BinaryReader r)
        {
            Begin();
            if (bulkTable == null)
            {
                Emit(() => new Result[] { new Error { Number = 4804, Message = "BULK LOAD without INSERT BULK." } }, Token.Done);
                FinishBatch();
                return;
            }
            if (r.ReadByte() != Token.ColMetadata) throw new InvalidDataException("BULK LOAD without COLMETADATA");
            int count = r.ReadUInt16();
            var columns = new List<Column>();
            var types = new TypeInfo[count];
            for (int i = 0; i < count; i++)
            {
                r.ReadInt32();   // user type
                int flags = r.ReadUInt16();
                var t = types[i] = TypeInfo.Read(r);
                if (t.IsTextPtr) r.ReadChars(r.ReadUInt16());   // table name
                var p = t.ToParameter(new string(r.ReadChars(r.ReadByte())));
                columns.Add(new Column { Name = p.Name, Type = p.Type, Size = p.Size == 0 && t.IsPlp ? -1 : p.Size, Precision = p.Precision,
                    Scale = p.Scale, Nullable = (flags & 0x01) != 0, IsIdentity = (flags & 0x10) != 0 });
            }
            var rows = new List<object[]>();
            while (r.BaseStream.Position < r.BaseStream.Length && r.ReadByte() == Token.Row)
                rows.Add(types.Select(t => t.ReadValue(r, true)).ToArray());
            string table = bulkTable;
            bulkTable = null;
            Emit(() => new Result[] { new RowCount { Count = session.BulkInsert(table, columns, rows) } }, Token.Done);
            FinishBatch();
        }

        // ---- writing results ----

        void Begin() { hasPending = errorSeen = returnStatusSent = transactionChangeSent = false; }

        void FinishBatch()
        {
            if (hasPending) FlushPending(Token.Done, false);
            else w.Done(Token.Done, errorSeen ? Token.DoneError : 0, 0, 0);
        }

        void FlushPending(byte token, bool more)
        {
            if (!hasPending) return;
            w.Done(token, pendingStatus | (more ? Token.DoneMore : 0), pendingCmd, pendingCount);
            hasPending = false;
        }

        void Pending(int status, int cmd, long count) { hasPending = true; pendingStatus = status; pendingCmd = cmd; pendingCount = count; }

        /// <summary>Writes an engine's results in order; a failure of the engine becomes an ERROR token.</summary>
        void Emit(Func<IEnumerable<Result>> results, byte doneToken, bool rollback = false)
        {
            IEnumerator<Result> e = null;
            try
            {
                e = results().GetEnumerator();
                while (e.MoveNext())
                {
                    WriteSafely(() => Write(e.Current, doneToken, rollback));
                    w.Flush();
                }
            }
            catch (Exception ex) { WriteError(ex); }
            finally { try { e?.Dispose(); } catch (Exception ex) { WriteError(ex); } }
        }

        void WriteSafely(Action write)
        {
            long at = w.Position;
            bool pending = hasPending;
            try { write(); }
            catch (Exception ex) { w.Truncate(at); hasPending = pending; WriteError(ex); }
        }

        void WriteError(Exception ex)
        {
            if (!(ex is EngineException)) Console.Error.WriteLine("sqlserver: " + ex);
            Write(new Error { Number = (ex as EngineException)?.Number ?? 0, Message = ex.Message }, Token.Done, false);
        }

        void Write(Result result, byte doneToken, bool rollback)
        {
            if (result is RowSet || result is RowCount || result is Error || result is ReturnStatus ||
                result is DatabaseChanged || result is TransactionChanged)
                FlushPending(doneToken, true);
            switch (result)
            {
                case RowSet rs:
                    var types = w.ColMetadata(rs.Columns);
                    foreach (var row in rs.Rows) w.Row(types, row);
                    Pending(Token.DoneCount, Token.CmdSelect, rs.Rows.Count);
                    break;
                case RowCount rc:
                    Pending(Token.DoneCount, Token.CmdInsert, rc.Count);
                    break;
                case Error err:
                    w.Message(err.Number, err.State, err.Severity, err.Message, err.Procedure, err.Line);
                    if (err.Severity > 10) { errorSeen = true; Pending(Token.DoneError, 0, 0); }
                    break;
                case Info info:
                    w.Message(info.Number, 1, 0, info.Message);
                    break;
                case ReturnStatus status:
                    w.ReturnStatus(status.Value);
                    returnStatusSent = true;
                    break;
                case DatabaseChanged db:
                    w.EnvChange(Token.EnvDatabase, db.Database, database);
                    w.Message(5701, 1, 0, $"Changed database context to '{db.Database}'.");
                    database = db.Database;
                    break;
                case TransactionChanged t:
                    if (t.Active)
                    {
                        transaction = t.Descriptor != 0 ? t.Descriptor : ++nextTransaction;
                        w.EnvChange(Token.EnvBeginTran, BitConverter.GetBytes(transaction), new byte[0]);
                    }
                    else
                    {
                        w.EnvChange(rollback ? Token.EnvRollbackTran : Token.EnvCommitTran, new byte[0], BitConverter.GetBytes(transaction));
                        transaction = 0;
                    }
                    transactionChangeSent = true;
                    break;
            }
        }
    }
}
