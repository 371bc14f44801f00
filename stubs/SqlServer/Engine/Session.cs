// Part of the stand-in for Microsoft SQL Server: one connection's session. It reads T-SQL batches with ScriptDom and
// carries them out: control flow, variables, procedure calls, transactions and SET options are interpreted here;
// each query and data change is translated (Translator) and run on the session's SQLite connection with the
// variables bound as parameters. Errors are reported as SQL Server reports them and end the statement, the
// procedure or the batch as SQL Server's error classes do.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer.Engine
{
    internal sealed class Var { public TType Type; public object Value; }

    /// <summary>The variables of a batch or of one procedure call.</summary>
    internal sealed class Frame
    {
        public readonly Dictionary<string, Var> Vars = new(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, string> Tables = new(StringComparer.OrdinalIgnoreCase);
        public string Proc; public SqlError Caught; public int Return; public object ScopeIdentity;
        public List<string> Temps;   // #tables made in a procedure or in EXEC('…'): dropped when it ends
        public Var Var(string name) => Vars.TryGetValue(name, out var v) ? v : throw new SqlError(137, $"Must declare the scalar variable \"{name}\".", Abort.Batch);
        public string TableVar(string name) => Tables.TryGetValue(name, out var t) ? t : throw new SqlError(1087, $"Must declare the table variable \"{name}\".", Abort.Batch);
    }

    internal sealed class ProcArg { public string Name; public object Value; public TType Type = TType.Null; public bool Output, Default; public Action<object, TType> Set; }

    internal enum Flow { Next, Break, Continue, Return }

    internal sealed partial class Session : ISession
    {
        static int spids = 50, tableVars;
        readonly SqlEngine engine;
        SqliteConnection conn;
        public readonly Catalog Cat;
        public string Database { get; private set; }
        public string FilePath { get; private set; }
        public object Identity; public long RowCountVar; public int TranCount, LastError, Depth;
        public readonly int Spid = System.Threading.Interlocked.Increment(ref spids);
        public string IdentityInsert = "";
        bool noCount, fmtOnly, xactAbort, mdy;
        int tryDepth; long tranId;
        readonly HashSet<string> savepoints = new(StringComparer.OrdinalIgnoreCase);
        List<Result> Out = new();

        public Session(SqlEngine engine, string path)
        {
            this.engine = engine;
            FilePath = path; Database = SqlEngine.NameOf(path);
            conn = engine.Connect(path);
            Cat = new Catalog(() => conn);
            engine.Register(this, true);
        }

        public void Dispose()
        {
            try { if (TranCount > 0) Run("ROLLBACK"); } catch (Exception) { }
            conn?.Dispose(); conn = null;
            engine.Register(this, false);
        }

        void Begin() { Out = new List<Result>(); Conv.Mdy = mdy; Cat.Refresh(); }

        static string Norm(string name) => string.IsNullOrEmpty(name) ? name : name.StartsWith("@") ? name : "@" + name;

        /// <summary>The bare name of an object written as [db].[dbo].[name], dbo.name or name.</summary>
        public static string Bare(string name)
        {
            var m = Regex.Match(name.Trim(), @"(?:\[([^\]]*)\]|""([^""]*)""|([^.\[\]""]+))\s*$");
            return m.Success ? m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value.Trim() : name;
        }

        // ---------------------------------------------------------------- ISession

        public IEnumerable<Result> ExecuteBatch(string sql, IList<Parameter> parameters)
        {
            Begin();
            var f = new Frame();
            Bind(f, parameters);
            RunText(sql, f);
            Unbind(f, parameters);
            return Out;
        }

        void Bind(Frame f, IList<Parameter> ps)
        {
            foreach (var p in ps ?? Array.Empty<Parameter>())
            {
                var t = TType.FromParam(p);
                f.Vars[Norm(p.Name)] = new Var { Type = t, Value = Conv.FromNet(p.Value, t) };
            }
        }

        static void Unbind(Frame f, IList<Parameter> ps)
        {
            foreach (var p in ps ?? Array.Empty<Parameter>())
                if (p.IsOutput && f.Vars.TryGetValue(Norm(p.Name), out var v))
                {
                    var t = TType.FromParam(p);
                    p.Value = Conv.ToNet(Conv.To(v.Value, v.Type, t), t);
                }
        }

        public IEnumerable<Result> ExecuteProcedure(string name, IList<Parameter> parameters)
        {
            Begin();
            var ps = parameters ?? Array.Empty<Parameter>();
            var bare = Bare(name);
            if (bare.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                var f = new Frame();
                var rest = ps.Skip(ps.Count > 1 ? 2 : 1).ToList();
                Bind(f, rest);
                RunText(ps.Count > 0 ? Convert.ToString(ps[0].Value) ?? "" : "", f);
                Unbind(f, rest);
                return Out;
            }
            var args = ps.Select(p =>
            {
                var t = TType.FromParam(p);
                return new ProcArg
                {
                    Name = string.IsNullOrEmpty(p.Name) ? null : Norm(p.Name), Type = t, Value = Conv.FromNet(p.Value, t), Output = p.IsOutput,
                    Set = (v, vt) => p.Value = Conv.ToNet(Conv.To(v, vt, t), t),
                };
            }).ToList();
            try { Out.Add(new ReturnStatus { Value = CallProc(bare, args) }); }
            catch (SqlError e) { Report(e); }
            catch (Exception e) when (e is not OutOfMemoryException) { Report(new SqlError(50000, e.Message)); }
            return Out;
        }

        public IList<Column> DescribeTable(string table)
        {
            Begin();
            var ti = Cat.Table(Bare(table)) ?? throw new EngineException(208, $"Invalid object name '{table}'.");
            return ti.Cols.Select(ToColumn).ToList();
        }

        public long BulkInsert(string table, IList<Column> columns, IEnumerable<object[]> rows)
        {
            Begin();
            var ti = Cat.Table(Bare(table)) ?? throw new EngineException(208, $"Invalid object name '{table}'.");
            var targets = columns.Select(c => ti.Find(c.Name) ?? throw new EngineException(207, $"Invalid column name '{c.Name}'.")).ToList();
            // As SqlBulkCopy without KeepNulls: a NULL sent for a column with a default gets the default.
            var keep = Enumerable.Range(0, targets.Count).Where(i => !targets[i].Identity || IdentityInsert.Equals(ti.Name, StringComparison.OrdinalIgnoreCase)).ToList();
            var from = columns.Select(c => TType.FromParam(new Parameter { Type = c.Type, Size = c.Size, Precision = c.Precision, Scale = c.Scale })).ToList();
            bool own = TranCount == 0;
            long n = 0;
            try
            {
                if (own) Run("BEGIN IMMEDIATE");
                using var cmd = conn.CreateCommand();
                cmd.CommandText = $"INSERT INTO {Catalog.Q(ti.Name)} ({string.Join(", ", keep.Select(i => Catalog.Q(targets[i].Name)))}) VALUES ({string.Join(", ", keep.Select(i => targets[i].Default != null ? $"coalesce(@p{i}, {targets[i].Default})" : "@p" + i))})";
                foreach (var i in keep) cmd.Parameters.Add(new SqliteParameter("@p" + i, null));
                foreach (var row in rows)
                {
                    foreach (var i in keep)
                        cmd.Parameters["@p" + i].Value = Conv.To(Conv.FromNet(row[i], from[i]), from[i], targets[i].Type, -1, 1) ?? (object)DBNull.Value;
                    Functions.Pending = null;
                    cmd.ExecuteNonQuery();
                    n++;
                }
                if (own) Run("COMMIT");
                return n;
            }
            catch (Exception e)
            {
                if (own) try { Run("ROLLBACK"); } catch (Exception) { }
                var err = e is SqlError s ? s : e is SqliteException x ? Map(x, "INSERT") : new SqlError(50000, e.Message);
                throw new EngineException(err.Number, err.Message);
            }
        }

        public IEnumerable<Result> BeginTransaction() => Tran(BeginTran);
        public IEnumerable<Result> CommitTransaction() => Tran(Commit);
        public IEnumerable<Result> RollbackTransaction() => Tran(Rollback);

        IEnumerable<Result> Tran(Action a)
        {
            Begin();
            try { a(); } catch (SqlError e) { Report(e); }
            return Out;
        }

        void BeginTran()
        {
            if (TranCount == 0) { Run("BEGIN IMMEDIATE"); Out.Add(new TransactionChanged { Active = true, Descriptor = ++tranId }); }
            TranCount++;
        }

        void Commit()
        {
            if (TranCount == 0) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (--TranCount == 0) { Run("COMMIT"); savepoints.Clear(); Out.Add(new TransactionChanged { Active = false, Descriptor = tranId }); }
        }

        void Rollback()
        {
            if (TranCount == 0) throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            Run("ROLLBACK"); TranCount = 0; savepoints.Clear(); Cat.Clear();
            Out.Add(new TransactionChanged { Active = false, Descriptor = tranId });
        }

        // ---------------------------------------------------------------- running text and statement lists

        static TSqlScript Parse(string sql, out IList<ParseError> errors) =>
            (TSqlScript)new TSql160Parser(true).Parse(new StringReader(sql), out errors);

        void RunText(string sql, Frame f)
        {
            var script = Parse(sql, out var errors);
            if (errors.Count > 0)
            {
                var e = errors[0];
                // Any parse error becomes one error with number 102 and ScriptDom's own message
                // text, and only the first error is reported. SQL Server uses several syntax error
                // numbers (for example 156 for a misplaced keyword) and can report more than one
                // syntax error per batch.
                Out.Add(new Error { Number = 102, Severity = 15, Message = e.Message, Line = e.Line, Procedure = f.Proc ?? "" });
                return;
            }
            try { foreach (var b in script.Batches) if (RunList(b.Statements, f) == Flow.Return) break; }
            catch (SqlError e) { Report(e); }
            finally { DropTableVars(f); }
        }

        void Report(SqlError e) =>
            Out.Add(new Error { Number = e.Number, Severity = e.Severity, State = e.State, Message = e.Message, Line = Math.Max(e.Line, 1), Procedure = e.Proc ?? "" });

        Flow RunList(IList<TSqlStatement> list, Frame f)
        {
            foreach (var s in list)
            {
                Flow r;
                try
                {
                    try { r = Exec(s, f); }
                    catch (SqliteException x) { throw Map(x, s is UpdateStatement ? "UPDATE" : "INSERT"); }
                    catch (Exception x) when (x is not SqlError && x is not OutOfMemoryException && x is not StackOverflowException)
                    { throw new SqlError(50000, x.Message, Abort.Batch); }
                }
                catch (SqlError e)
                {
                    if (e.Line == 0) { e.Line = s.StartLine; e.Proc = f.Proc; }
                    LastError = e.Number;
                    if (xactAbort && TranCount > 0 && e.Severity > 10) { try { Rollback(); } catch (SqlError) { } e.Level = Abort.Batch; }
                    if (tryDepth > 0 && e.Severity > 10 || e.Level != Abort.Statement) throw;
                    Report(e);
                    continue;
                }
                if (r != Flow.Next) return r;
            }
            return Flow.Next;
        }

        Flow Exec(TSqlStatement s, Frame f)
        {
            switch (s)
            {
                case BeginEndBlockStatement x: return RunList(x.StatementList.Statements, f);
                case IfStatement x:
                    if (Cond(x.Predicate, f)) return Exec(x.ThenStatement, f);
                    return x.ElseStatement != null ? Exec(x.ElseStatement, f) : Flow.Next;
                case WhileStatement x:
                    while (Cond(x.Predicate, f))
                    {
                        var r = Exec(x.Statement, f);
                        if (r == Flow.Break) break;
                        if (r == Flow.Return) return r;
                    }
                    return Flow.Next;
                case BreakStatement: return Flow.Break;
                case ContinueStatement: return Flow.Continue;
                case ReturnStatement x:
                    if (x.Expression != null) { var (rv, rt) = Eval(x.Expression, f); f.Return = (int)Conv.Num(Conv.To(rv, rt, TType.Int) ?? 0L); }
                    else f.Return = 0;
                    return Flow.Return;
                case TryCatchStatement x:
                    {
                        tryDepth++;
                        try { return RunList(x.TryStatements.Statements, f); }
                        catch (SqlError e) when (e.Severity > 10)
                        {
                            tryDepth--;
                            var prev = f.Caught; f.Caught = e;
                            try { return RunList(x.CatchStatements.Statements, f); }
                            finally { f.Caught = prev; tryDepth++; }
                        }
                        finally { tryDepth--; }
                    }
                case LabelStatement: return Flow.Next;
                default: Leaf(s, f); return Flow.Next;
            }
        }

        /// <summary>Statements that do one thing (no control flow).</summary>
        void Leaf(TSqlStatement s, Frame f)
        {
            switch (s)
            {
                case SelectStatement x: Select(x, f); break;
                case InsertStatement x: Insert(x, f); break;
                case UpdateStatement x:
                    {
                        var tr = new Translator(this, f);
                        var sql = tr.With(x.WithCtesAndXmlNamespaces) + tr.Update(x.UpdateSpecification, out _);
                        if (!fmtOnly) Count(NonQuery(sql, tr.Args, "UPDATE"));
                        break;
                    }
                case DeleteStatement x:
                    {
                        var tr = new Translator(this, f);
                        var sql = tr.With(x.WithCtesAndXmlNamespaces) + tr.Delete(x.DeleteSpecification, out _);
                        if (!fmtOnly) Count(NonQuery(sql, tr.Args, "DELETE"));
                        break;
                    }
                case DeclareVariableStatement x:
                    foreach (var d in x.Declarations)
                    {
                        var name = d.VariableName.Value;
                        if (f.Vars.ContainsKey(name))
                            throw new SqlError(134, $"The variable name '{name}' has already been declared. Variable names must be unique within a query batch or stored procedure.", Abort.Batch);
                        var t = TType.FromRef(d.DataType);
                        object v = null;
                        if (d.Value != null) { var (ev, et) = Eval(d.Value, f); v = Conv.To(ev, et, t); }
                        f.Vars[name] = new Var { Type = t, Value = v };
                    }
                    break;
                case DeclareTableVariableStatement x:
                    {
                        var name = x.Body.VariableName.Value;
                        var table = name + "~" + System.Threading.Interlocked.Increment(ref tableVars);
                        Run(TableDdl(table, x.Body.Definition, new Translator(this, f), out _));
                        f.Tables[name] = table; Cat.Clear();
                        break;
                    }
                case SetVariableStatement x:
                    {
                        if (x.CursorDefinition != null || x.Identifier != null || x.Expression == null) throw Translator.Unsupported("this SET statement");
                        var v = f.Var(x.Variable.Name);
                        var tr = new Translator(this, f);
                        var e = tr.Scalar(x.Expression, tr.Root);
                        if (x.AssignmentKind != AssignmentKind.Equals)
                            e = tr.Scalar(new BinaryExpression
                            {
                                FirstExpression = x.Variable, SecondExpression = new ParenthesisExpression { Expression = x.Expression },
                                BinaryExpressionType = x.AssignmentKind switch
                                {
                                    AssignmentKind.AddEquals => BinaryExpressionType.Add, AssignmentKind.SubtractEquals => BinaryExpressionType.Subtract,
                                    AssignmentKind.MultiplyEquals => BinaryExpressionType.Multiply, AssignmentKind.DivideEquals => BinaryExpressionType.Divide,
                                    _ => BinaryExpressionType.Modulo,
                                },
                            }, tr.Root);
                        var val = e.IsConst ? e.Value : Query("SELECT " + e.Sql, tr.Args)[0][0];
                        v.Value = Conv.To(val, e.Type, v.Type);
                        RowCountVar = 1;
                        break;
                    }
                case PrintStatement x:
                    {
                        var (v, t) = Eval(x.Expression, f);
                        Out.Add(new Info { Number = 0, Message = v == null ? "" : Conv.Text(v, t) });
                        break;
                    }
                case RaiseErrorStatement x: RaiseError(x, f); break;
                case ThrowStatement x:
                    {
                        if (x.ErrorNumber == null) throw f.Caught ?? new SqlError(10704, "To rethrow an error, a THROW statement must be used inside a CATCH block. Insert the THROW statement inside a CATCH block, or add error parameters to the THROW statement.", Abort.Batch);
                        var n = (int)Conv.Num(Eval(x.ErrorNumber, f).v);
                        var (m, mt) = Eval(x.Message, f);
                        throw new SqlError(n, Conv.Text(m, mt), Abort.Batch) { State = (byte)Conv.Num(Eval(x.State, f).v) };
                    }
                case ExecuteStatement x: Execute(x.ExecuteSpecification, f); break;
                case BeginTransactionStatement: BeginTran(); break;
                case CommitTransactionStatement: Commit(); break;
                case RollbackTransactionStatement x:
                    {
                        var sp = x.Name?.Identifier?.Value ?? (x.Name?.ValueExpression is StringLiteral sl ? sl.Value : null);
                        // A name that is not a known savepoint rolls back the whole transaction in
                        // this stub. SQL Server does this only when the name is the outermost
                        // transaction's name; for any other unknown name it raises error 6401 and
                        // leaves the transaction open.
                        if (sp != null && savepoints.Contains(sp)) { Run($"ROLLBACK TO {Catalog.Q(sp)}"); Cat.Clear(); }
                        else Rollback();
                        break;
                    }
                case SaveTransactionStatement x:
                    {
                        var sp = x.Name?.Identifier?.Value ?? (x.Name?.ValueExpression is StringLiteral sl ? sl.Value : "sp");
                        if (TranCount == 0) throw new SqlError(628, "Cannot issue SAVE TRANSACTION when there is no active transaction.");
                        Run($"SAVEPOINT {Catalog.Q(sp)}"); savepoints.Add(sp);
                        break;
                    }
                case PredicateSetStatement x:
                    if (x.Options.HasFlag(SetOptions.NoCount)) noCount = x.IsOn;
                    if (x.Options.HasFlag(SetOptions.FmtOnly)) fmtOnly = x.IsOn;
                    if (x.Options.HasFlag(SetOptions.XactAbort)) xactAbort = x.IsOn;
                    break;
                case SetCommandStatement x:
                    foreach (var c in x.Commands.OfType<GeneralSetCommand>())
                    {
                        var word = c.Parameter is StringLiteral l ? l.Value : c.Parameter is IdentifierLiteral il ? il.Value : c.Parameter?.ToString();
                        // Only one month-first flag is kept, so any DATEFORMAT starting with "m"
                        // (mdy or myd) sets it and every other order clears it. SQL Server
                        // distinguishes all six orders: mdy, dmy, ymd, ydm, myd and dym.
                        if (c.CommandType == GeneralSetCommandType.DateFormat) Conv.Mdy = mdy = word?.StartsWith("m", StringComparison.OrdinalIgnoreCase) == true;
                        // SET LANGUAGE is reduced to that same flag, judged only by the words
                        // "english" and "brit" in the name. SQL Server applies the date format,
                        // names and other settings defined for each language.
                        if (c.CommandType == GeneralSetCommandType.Language) Conv.Mdy = mdy = word?.Contains("english", StringComparison.OrdinalIgnoreCase) == true && !word.Contains("brit", StringComparison.OrdinalIgnoreCase);
                    }
                    break;
                // An unknown table silently clears the setting here, and turning it on for a
                // second table just replaces the first. SQL Server raises error 208 for a missing
                // table and error 8107 when IDENTITY_INSERT is already ON for another table.
                case SetIdentityInsertStatement x: IdentityInsert = x.IsOn ? Cat.Table(x.Table.BaseIdentifier.Value)?.Name ?? "" : ""; break;
                // These statements are accepted and do nothing in this stub. In SQL Server, SET
                // ROWCOUNT limits the rows a statement affects, SET TRANSACTION ISOLATION LEVEL
                // changes locking and row versioning, and SET TEXTSIZE truncates large text values
                // returned by SELECT.
                case SetRowCountStatement: case SetTransactionIsolationLevelStatement: case SetTextSizeStatement:
                case InsertBulkStatement: case CreateStatisticsStatement: case UpdateStatisticsStatement: case CheckpointStatement:
                    break;
                case UseStatement x: Use(x.DatabaseName.Value); break;
                case CreateDatabaseStatement x: engine.CreateDatabase(x.DatabaseName.Value); break;
                case DropDatabaseStatement x:
                    foreach (var d in x.Databases)
                        if (!(x.IsIfExists && engine.PathOf(d.Value) == null)) engine.DropDatabase(d.Value);
                    break;
                case BackupDatabaseStatement x:
                    {
                        var db = x.DatabaseName.Identifier?.Value ?? Conv.Text(Eval(x.DatabaseName.ValueExpression, f).v, TType.NVarChar(-1));
                        var dev = x.Devices.FirstOrDefault() ?? throw Translator.Unsupported("BACKUP without TO DISK");
                        var disk = Conv.Text(Eval(dev.PhysicalDevice, f).v, TType.NVarChar(-1));
                        var pages = engine.Backup(db, disk);
                        // The elapsed time and rate in this message are fixed text. SQL Server
                        // reports the measured duration and throughput of the backup.
                        Out.Add(new Info { Number = 3014, Message = $"BACKUP DATABASE successfully processed {pages} pages in 0.010 seconds (1.000 MB/sec)." });
                        break;
                    }
                default: Ddl(s, f); break;
            }
        }

        void Count(long n) { RowCountVar = n; LastError = 0; if (!noCount) Out.Add(new RowCount { Count = n }); }

        void Use(string name)
        {
            var path = engine.PathOf(name) ?? throw new SqlError(911, $"Database '{name}' does not exist. Make sure that the name is entered correctly.", Abort.Batch);
            if (path == FilePath) { Out.Add(new DatabaseChanged { Database = Database }); return; }
            var c = engine.Connect(path);
            conn.Dispose(); conn = c; FilePath = path; Database = SqlEngine.NameOf(path);
            Cat.Clear(); Cat.Refresh();
            engine.Register(this, true);
            Out.Add(new DatabaseChanged { Database = Database });
        }

        // ---------------------------------------------------------------- queries and data changes

        void Select(SelectStatement x, Frame f)
        {
            var tr = new Translator(this, f);
            var q = tr.SelectStatement(x);
            if (x.Into != null) { SelectInto(x.Into, q, tr, f); return; }
            if (fmtOnly && q.Assign == null) { Out.Add(new RowSet { Columns = q.Cols.Select(ToColumn).ToList() }); return; }
            var rows = Query(q.Sql, tr.Args);
            LastError = 0;
            if (q.Assign != null)
            {
                foreach (var row in rows)
                    foreach (var (i, name) in q.Assign) { var v = f.Var(name); v.Value = Conv.To(row[i], q.Cols[i].Type, v.Type); }
                RowCountVar = rows.Count;
                return;
            }
            var rs = new RowSet { Columns = q.Cols.Select(ToColumn).ToList() };
            foreach (var row in rows)
            {
                for (int i = 0; i < row.Length; i++) row[i] = Conv.ToNet(row[i], q.Cols[i].Type.IsNull ? TType.Int : q.Cols[i].Type);
                rs.Rows.Add(row);
            }
            Out.Add(rs);
            RowCountVar = rs.Rows.Count;
        }

        void SelectInto(SchemaObjectName into, Query q, Translator tr, Frame f)
        {
            var name = into.BaseIdentifier.Value;
            if (Cat.Table(name) != null) throw new SqlError(2714, $"There is already an object named '{name}' in the database.", Abort.Scope);
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var c in q.Cols)
                if (c.Name.Length == 0 || !names.Add(c.Name))
                    throw c.Name.Length == 0 ? new SqlError(1038, "An object or column name is missing or empty. For SELECT INTO statements, verify each column has a name. For other statements, look for empty alias names. Aliases defined as \"\" or [] are not allowed. Change the alias to a valid name.", Abort.Scope)
                                             : new SqlError(2705, $"Column names in each table must be unique. Column name '{c.Name}' in table '{name}' is specified more than once.", Abort.Scope);
            var cols = q.Cols.Select(c =>
            {
                var t = c.Type.IsNull ? TType.Int : c.Type;
                return $"{Catalog.Q(c.Name)} {t.Decl}{(t.IsStr ? " COLLATE SSCI" : "")}";
            });
            Run($"CREATE {(Catalog.IsTemp(name) ? "TEMP " : "")}TABLE {Catalog.Q(name)} ({string.Join(", ", cols)})");
            if (Catalog.IsTemp(name)) f.Temps?.Add(name);
            Cat.Clear();
            Count(NonQuery($"INSERT INTO {Catalog.Q(name)} SELECT * FROM ({q.Sql})", tr.Args, "INSERT"));
        }

        void Insert(InsertStatement x, Frame f)
        {
            var tr = new Translator(this, f);
            var with = tr.With(x.WithCtesAndXmlNamespaces);
            var sql = with + tr.Insert(x.InsertSpecification, out var ti);
            if (fmtOnly) return;
            var n = NonQuery(sql, tr.Args, "INSERT");
            if (ti.Identity != null && n > 0) f.ScopeIdentity = Identity = Query("SELECT last_insert_rowid()", new())[0][0];
            Count(n);
        }

        static Column ToColumn(Col c)
        {
            var t = c.Type.IsNull ? TType.Int : c.Type;
            int size = 0;
            if (t.K is Kind.Str or Kind.Bin)
            {
                int max = t.IsUnicode ? 4000 : 8000;
                size = t.Db is SqlDbType.Text or SqlDbType.NText or SqlDbType.Image || t.Size < 0 || t.Size > max ? -1 : t.Size == 0 ? max : t.Size;
            }
            return new Column
            {
                Name = c.Name ?? "", Type = t.Db, Size = size, Precision = t.Db == SqlDbType.Decimal ? t.Prec : t.Db is SqlDbType.Money ? (byte)19 : (byte)0,
                Scale = t.Db is SqlDbType.Money or SqlDbType.SmallMoney ? (byte)4 : t.Scale, Nullable = !c.NotNull, IsIdentity = c.Identity,
            };
        }

        // ---------------------------------------------------------------- expressions, conditions, procedures

        /// <summary>The value (as kept in SQLite) and type of an expression outside any query.</summary>
        (object v, TType t) Eval(ScalarExpression e, Frame f)
        {
            if (e is ColumnReferenceExpression c && c.MultiPartIdentifier.Count == 1) return (c.MultiPartIdentifier.Identifiers[0].Value, TType.NVarChar(128));
            var tr = new Translator(this, f);
            var x = tr.Scalar(e, tr.Root);
            return (x.IsConst ? x.Value : Query("SELECT " + x.Sql, tr.Args)[0][0], x.Type);
        }

        bool Cond(BooleanExpression b, Frame f)
        {
            var tr = new Translator(this, f);
            var sql = tr.Bool(b, tr.Root);
            return Query($"SELECT CASE WHEN {sql} THEN 1 ELSE 0 END", tr.Args)[0][0] is long l && l == 1;
        }

        void RaiseError(RaiseErrorStatement x, Frame f)
        {
            var (m, mt) = Eval(x.FirstParameter, f);
            int sev = (int)Conv.Num(Eval(x.SecondParameter, f).v), state = (int)Conv.Num(Eval(x.ThirdParameter, f).v);
            var args = x.OptionalParameters.Select(p => Eval(p, f)).ToList();
            string text;
            int number = 50000;
            // A numeric message id never looks up sys.messages here, so the "no message with that
            // error number" text is always produced. SQL Server uses the stored text when a
            // message with that number has been added with sp_addmessage.
            if (m is long n) { number = (int)n; text = $"Error {n}, severity {sev}, state {state} was raised, but no message with that error number was found in sys.messages. If error is larger than 50000, make sure the user-defined message is added using sp_addmessage."; }
            else
            {
                int k = 0;
                text = Regex.Replace(Conv.Text(m, mt) ?? "", @"%([-+ 0#]*)(\d+)?(?:\.(\d+))?(?:hh|h|ll|l|I64)?([disuxXo%])", g =>
                {
                    if (g.Groups[4].Value == "%") return "%";
                    if (k >= args.Count) return "(null)";
                    var (v, t) = args[k++];
                    string s = v == null ? "(null)" : g.Groups[4].Value switch
                    {
                        "x" => ((long)Conv.Num(v)).ToString("x"), "X" => ((long)Conv.Num(v)).ToString("X"), "o" => Convert.ToString((long)Conv.Num(v), 8),
                        "s" => Conv.Text(v, t), _ => ((long)Conv.Num(v)).ToString(Conv.Inv),
                    };
                    if (g.Groups[3].Success && g.Groups[4].Value == "s" && s.Length > int.Parse(g.Groups[3].Value)) s = s.Substring(0, int.Parse(g.Groups[3].Value));
                    if (g.Groups[2].Success) { int w = int.Parse(g.Groups[2].Value); s = g.Groups[1].Value.Contains('-') ? s.PadRight(w) : s.PadLeft(w, g.Groups[1].Value.Contains('0') ? '0' : ' '); }
                    return s;
                });
            }
            if (sev <= 10) { Out.Add(new Info { Number = number, Message = text }); return; }
            throw new SqlError(number, text) { Severity = (byte)Math.Min(sev, 25), State = (byte)Math.Max(state, 0) };
        }

        void Execute(ExecuteSpecification spec, Frame f)
        {
            switch (spec.ExecutableEntity)
            {
                case ExecutableProcedureReference pr:
                    {
                        var name = pr.ProcedureReference.ProcedureVariable != null
                            ? Conv.Text(f.Var(pr.ProcedureReference.ProcedureVariable.Name).Value, TType.NVarChar(-1))
                            : pr.ProcedureReference.ProcedureReference.Name.BaseIdentifier.Value;
                        var args = pr.Parameters.Select(p =>
                        {
                            var a = new ProcArg { Name = p.Variable?.Name, Output = p.IsOutput };
                            if (p.ParameterValue is DefaultLiteral) { a.Default = true; return a; }
                            (a.Value, a.Type) = Eval(p.ParameterValue, f);
                            if (p.IsOutput && p.ParameterValue is VariableReference vr)
                            {
                                var target = f.Var(vr.Name);
                                a.Set = (v, t) => target.Value = Conv.To(v, t, target.Type);
                            }
                            return a;
                        }).ToList();
                        int rc = CallProc(Bare(name), args);
                        if (spec.Variable != null) { var v = f.Var(spec.Variable.Name); v.Value = Conv.To((long)rc, TType.Int, v.Type); }
                        break;
                    }
                case ExecutableStringList sl:
                    {
                        var text = string.Concat(sl.Strings.Select(s => { var (v, t) = Eval(s, f); return v == null ? "" : Conv.Text(v, t); }));
                        Depth++;
                        try { RunText(text, new Frame { Proc = f.Proc, Temps = new() }); } finally { Depth--; }
                        break;
                    }
                default: throw Translator.Unsupported("this EXECUTE");
            }
        }

        int CallProc(string name, List<ProcArg> args)
        {
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)) return ExecuteSql(args);
            if (name.StartsWith("sp_tablecollations", StringComparison.OrdinalIgnoreCase)) { TableCollations(args); return 0; }
            // This returns at once and resets nothing. SQL Server's sp_reset_connection clears the
            // session's state, such as temporary tables, open transactions and SET options.
            if (name.Equals("sp_reset_connection", StringComparison.OrdinalIgnoreCase)) return 0;
            var (kind, body) = Cat.Proc(name);
            if (body == null || kind != "P") throw new SqlError(2812, $"Could not find stored procedure '{name}'.", Abort.Scope);
            var proc = engine.ParseProc(body);
            if (Depth >= 32) throw new SqlError(217, "Maximum stored procedure, function, trigger, or view nesting level exceeded (limit 32).", Abort.Batch);
            name = proc.ProcedureReference.Name.BaseIdentifier.Value;
            var f = new Frame { Proc = name, Temps = new() };
            var used = new HashSet<ProcArg>();
            var outputs = new List<(ProcArg, string)>();
            for (int i = 0; i < proc.Parameters.Count; i++)
            {
                var d = proc.Parameters[i];
                var pname = d.VariableName.Value;
                var t = TType.FromRef(d.DataType);
                var a = args.FirstOrDefault(x => x.Name != null && x.Name.Equals(pname, StringComparison.OrdinalIgnoreCase))
                        ?? (i < args.Count && args[i].Name == null ? args[i] : null);
                object v;
                if (a != null) used.Add(a);
                if (a != null && !a.Default) v = Conv.To(a.Value, a.Type, t);
                else if (d.Value != null) { var (dv, dt) = Eval(d.Value, f); v = Conv.To(dv, dt, t); }
                else throw new SqlError(201, $"Procedure or function '{name}' expects parameter '{pname}', which was not supplied.", Abort.Scope) { Proc = name, Line = 1 };
                f.Vars[pname] = new Var { Type = t, Value = v };
                if (a != null && a.Output && d.Modifier == ParameterModifier.Output) outputs.Add((a, pname));
            }
            foreach (var a in args)
                if (!used.Contains(a))
                    throw a.Name != null ? new SqlError(8145, $"{a.Name} is not a parameter for procedure {name}.", Abort.Scope) { Proc = name, Line = 1 }
                                         : new SqlError(8144, $"Procedure or function {name} has too many arguments specified.", Abort.Scope) { Proc = name, Line = 1 };
            Depth++;
            var saved = noCount;
            try { RunList(proc.StatementList?.Statements ?? (IList<TSqlStatement>)Array.Empty<TSqlStatement>(), f); }
            catch (SqlError e) when (e.Level == Abort.Scope && tryDepth == 0) { Report(e); }
            finally { Depth--; noCount = saved; DropTableVars(f); }
            foreach (var (a, pname) in outputs) a.Set?.Invoke(f.Vars[pname].Value, f.Vars[pname].Type);
            return f.Return;
        }

        /// <summary>EXEC sp_executesql @stmt, N'@a int, @b varchar(10) OUTPUT', @a = 1, @b = @x OUTPUT</summary>
        int ExecuteSql(List<ProcArg> args)
        {
            if (args.Count == 0) throw new SqlError(201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.", Abort.Scope);
            var f = new Frame();
            if (args.Count > 1 && args[1].Value is string decl && decl.Trim().Length > 0)
            {
                var defs = Regex.Replace(decl, @"\b(OUTPUT|OUT)\b", "", RegexOptions.IgnoreCase);
                var script = Parse("DECLARE " + defs, out var errors);
                if (errors.Count > 0) throw new SqlError(102, errors[0].Message, Abort.Batch);
                var values = args.Skip(2).ToList();
                int i = 0;
                foreach (var d in ((DeclareVariableStatement)script.Batches[0].Statements[0]).Declarations)
                {
                    var t = TType.FromRef(d.DataType);
                    var a = values.FirstOrDefault(x => x.Name != null && x.Name.Equals(d.VariableName.Value, StringComparison.OrdinalIgnoreCase)) ?? (i < values.Count && values[i].Name == null ? values[i] : null);
                    i++;
                    f.Vars[d.VariableName.Value] = new Var { Type = t, Value = a == null ? null : Conv.To(a.Value, a.Type, t) };
                }
            }
            Depth++;
            try { RunText(Conv.Text(args[0].Value, args[0].Type.IsNull ? TType.NVarChar(-1) : args[0].Type), f); } finally { Depth--; }
            foreach (var a in args.Skip(2).Where(a => a.Output && a.Name != null && f.Vars.ContainsKey(a.Name)))
                a.Set?.Invoke(f.Vars[a.Name].Value, f.Vars[a.Name].Type);
            return 0;
        }

        /// <summary>The collations SqlBulkCopy asks for (exec ..sp_tablecollations_100 N'table').</summary>
        void TableCollations(List<ProcArg> args)
        {
            var ti = args.Count > 0 && args[0].Value != null ? Cat.Table(Bare(Conv.Text(args[0].Value, args[0].Type))) : null;
            var rs = new RowSet
            {
                Columns =
                {
                    new Column { Name = "colid", Type = SqlDbType.Int }, new Column { Name = "name", Type = SqlDbType.NVarChar, Size = 128 },
                    new Column { Name = "tds_collation_100", Type = SqlDbType.Binary, Size = 5 }, new Column { Name = "collation_name", Type = SqlDbType.NVarChar, Size = 128 },
                },
            };
            if (ti != null)
                for (int i = 0; i < ti.Cols.Count; i++)
                {
                    bool text = ti.Cols[i].Type.IsStr;
                    // Every string column is reported with the same fixed collation here, whatever
                    // the column was declared with. SQL Server returns each column's actual
                    // collation.
                    rs.Rows.Add(new object[] { i + 1, ti.Cols[i].Name, text ? new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 } : DBNull.Value, text ? "SQL_Latin1_General_CP1_CI_AS" : DBNull.Value });
                }
            Out.Add(rs);
        }

        public object IdentCurrent(string table)
        {
            var ti = table == null ? null : Cat.Table(Bare(table));
            if (ti?.Identity == null) return null;
            var r = Query($"SELECT seq FROM {(ti.Temp ? "temp" : "main")}.sqlite_sequence WHERE name = @p0", new() { ti.Name });
            // With no sqlite_sequence row, meaning no identity value has yet been generated, this
            // gives null. SQL Server's IDENT_CURRENT returns the identity seed for a table that
            // has never had a row inserted.
            return r.Count > 0 ? r[0][0] : null;
        }

        void DropTableVars(Frame f)
        {
            foreach (var t in f.Tables.Values.Concat(f.Temps ?? new())) try { Run($"DROP TABLE IF EXISTS temp.{Catalog.Q(t)}"); } catch (SqlError) { }
            if (f.Tables.Count > 0 || f.Temps?.Count > 0) Cat.Clear();
            f.Tables.Clear(); f.Temps?.Clear();
        }

        // ---------------------------------------------------------------- SQLite

        void Run(string sql)
        {
            using var cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            Functions.Pending = null;
            try { cmd.ExecuteNonQuery(); } catch (SqliteException x) { throw Map(x, "INSERT"); }
        }

        static void BindArgs(SqliteCommand cmd, List<object> args)
        {
            for (int i = 0; i < args.Count; i++) cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
        }

        public List<object[]> Query(string sql, List<object> args)
        {
            using var cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            BindArgs(cmd, args);
            Functions.Pending = null;
            try
            {
                using var r = cmd.ExecuteReader();
                var rows = new List<object[]>();
                while (r.Read())
                {
                    var row = new object[r.FieldCount];
                    r.GetValues(row);
                    for (int i = 0; i < row.Length; i++) if (row[i] is DBNull) row[i] = null;
                    rows.Add(row);
                }
                return rows;
            }
            catch (SqliteException x) { throw Map(x, "INSERT"); }
        }

        long NonQuery(string sql, List<object> args, string verb)
        {
            using var cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            BindArgs(cmd, args);
            Functions.Pending = null;
            try { return cmd.ExecuteNonQuery(); }
            catch (SqliteException x) { throw Map(x, verb); }
        }

        /// <summary>An SQLite error as the SQL Server error it stands for.</summary>
        SqlError Map(SqliteException x, string verb)
        {
            var pending = Functions.Pending; Functions.Pending = null;
            if (pending != null) return pending;
            var msg = Regex.Match(x.Message, @"^SQLite Error \d+: '(.*)'\.?$", RegexOptions.Singleline) is { Success: true } mm ? mm.Groups[1].Value : x.Message;
            Match m;
            if ((m = Regex.Match(msg, @"UNIQUE constraint failed: ([^ .]+)\.([^,]+)((?:, [^.]+\.[^,]+)*)")).Success)
            {
                var table = m.Groups[1].Value;
                var cols = Regex.Matches(msg, @"[^ .,:]+\.([^,]+)").Select(c => c.Groups[1].Value.Trim()).ToList();
                var ix = UniqueIndex(table, cols);
                // The constraint name is built from the table name, the schema is always written
                // as dbo, and any unique failure without a matching index is reported as a PRIMARY
                // KEY violation. SQL Server reports the constraint's declared name and real
                // schema, and uses "UNIQUE KEY constraint" in the 2627 message for unique
                // constraints.
                return ix != null
                    ? new SqlError(2601, $"Cannot insert duplicate key row in object 'dbo.{table}' with unique index '{ix}'.")
                    : new SqlError(2627, $"Violation of PRIMARY KEY constraint 'PK_{table}'. Cannot insert duplicate key in object 'dbo.{table}'.") { State = 1, Severity = 14 };
            }
            if ((m = Regex.Match(msg, @"NOT NULL constraint failed: ([^.]+)\.(.+)$")).Success)
                return new SqlError(515, $"Cannot insert the value NULL into column '{m.Groups[2].Value}', table '{Database}.dbo.{m.Groups[1].Value}'; column does not allow nulls. {verb} fails.") { State = 2 };
            if (x.SqliteErrorCode is 5 or 6) return new SqlError(1222, "Lock request time out period exceeded.", Abort.Batch);
            if ((m = Regex.Match(msg, @"no such table: (?:\w+\.)?(.+)$")).Success) return new SqlError(208, $"Invalid object name '{m.Groups[1].Value}'.", Abort.Scope);
            if ((m = Regex.Match(msg, @"no such column: (?:.+\.)?(.+)$")).Success) return new SqlError(207, $"Invalid column name '{m.Groups[1].Value}'.", Abort.Scope);
            if ((m = Regex.Match(msg, @"already exists")).Success) return new SqlError(2714, $"There is already an object named '{Regex.Match(msg, @"(\S+) already exists").Groups[1].Value.Trim('"')}' in the database.", Abort.Scope);
            return new SqlError(50000, "SQLite: " + msg, Abort.Scope);
        }

        string UniqueIndex(string table, List<string> cols)
        {
            try
            {
                var ti = Cat.Table(table);
                foreach (var ix in ti?.UniqueIndexes ?? new())
                {
                    var ic = Query($"PRAGMA {(ti.Temp ? "temp" : "main")}.index_info({Catalog.Q(ix)})", new()).Select(r => (string)r[2]).ToList();
                    if (ic.Count == cols.Count && ic.All(c => cols.Contains(c, StringComparer.OrdinalIgnoreCase)))
                        return ix.Contains('$') ? ix.Substring(ix.IndexOf('$') + 1) : ix;
                }
            }
            catch (SqlError) { }
            return null;
        }
    }
}
