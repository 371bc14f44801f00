// Part of the stand-in for Microsoft SQL Server: CREATE/ALTER/DROP of tables, indexes, procedures and functions,
// and TRUNCATE TABLE, carried out on the session's SQLite database (see Catalog.cs for how they are kept).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer.Engine
{
    internal sealed partial class Session
    {
        static readonly StringComparer OIC = StringComparer.OrdinalIgnoreCase;
        static string Q(string id) => Catalog.Q(id);

        void Ddl(TSqlStatement s, Frame f)
        {
            switch (s)
            {
                case CreateTableStatement x:
                    {
                        if (x.Definition == null || x.SelectStatement != null) throw Translator.Unsupported("CREATE TABLE AS SELECT");
                        var name = x.SchemaObjectName.BaseIdentifier.Value;
                        if (Cat.Table(name) != null || !Catalog.IsTemp(name) && Cat.Proc(name).kind != null)
                            throw new SqlError(2714, $"There is already an object named '{name}' in the database.", Abort.Scope);
                        Run(TableDdl(name, x.Definition, new Translator(this, f), out var seed));
                        if (Catalog.IsTemp(name)) f.Temps?.Add(name);
                        if (seed is long sd && sd != 1)
                            Query($"INSERT INTO {(Catalog.IsTemp(name) ? "temp" : "main")}.sqlite_sequence(name, seq) VALUES (@p0, @p1)", new() { name, sd - 1 });
                        Cat.Clear();
                        break;
                    }
                case AlterTableAddTableElementStatement x:
                    {
                        var ti = new Translator(this, f).Table(x.SchemaObjectName);
                        var tr = new Translator(this, f);
                        foreach (var cd in x.Definition.ColumnDefinitions)
                        {
                            if (ti.Find(cd.ColumnIdentifier.Value) != null)
                                throw new SqlError(2705, $"Column names in each table must be unique. Column name '{cd.ColumnIdentifier.Value}' in table '{ti.Name}' is specified more than once.", Abort.Scope);
                            if (cd.IdentityOptions != null) throw Translator.Unsupported("adding an IDENTITY column");
                            var def = ColumnDdl(cd, new List<string>(), x.Definition.TableConstraints, tr, out _);
                            // SQL Server refuses to add a NOT NULL column without a DEFAULT only
                            // when the table already has rows, and keeps the column NOT NULL
                            // otherwise; this stub always removes the NOT NULL, so the new column
                            // accepts nulls.
                            if (def.Contains(" NOT NULL") && !def.Contains(" DEFAULT ")) def = def.Replace(" NOT NULL", "");
                            Run($"ALTER TABLE {Q(ti.Name)} ADD COLUMN {def}");
                        }
                        foreach (var u in x.Definition.TableConstraints.OfType<UniqueConstraintDefinition>())
                            Run($"CREATE UNIQUE INDEX {Q(ti.Name + "$" + (u.ConstraintIdentifier?.Value ?? (u.IsPrimaryKey ? "PK_" + ti.Name : "UQ")))} ON {Q(ti.Name)} ({string.Join(", ", u.Columns.Select(c => Q(c.Column.MultiPartIdentifier.Identifiers.Last().Value)))})");
                        if (x.Definition.TableConstraints.Any(c => c is DefaultConstraintDefinition d && d.Column != null))
                            throw Translator.Unsupported("ALTER TABLE … ADD DEFAULT … FOR (put the default in the column definition)");
                        Cat.Clear();
                        break;
                    }
                case AlterTableDropTableElementStatement x:
                    {
                        var ti = new Translator(this, f).Table(x.SchemaObjectName);
                        // Only column drops are carried out; a DROP CONSTRAINT element is passed
                        // over with no effect and no error, where SQL Server removes the
                        // constraint or reports that it does not exist.
                        foreach (var e in x.AlterTableDropTableElements)
                            if (e.TableElementType == TableElementType.Column)
                            {
                                if (ti.Find(e.Name.Value) == null) { if (e.IsIfExists) continue; throw new SqlError(4924, $"ALTER TABLE DROP COLUMN failed because column '{e.Name.Value}' does not exist in table '{ti.Name}'.", Abort.Scope); }
                                Run($"ALTER TABLE {Q(ti.Name)} DROP COLUMN {Q(e.Name.Value)}");
                            }
                        Cat.Clear();
                        break;
                    }
                case DropTableStatement x:
                    foreach (var o in x.Objects)
                    {
                        var ti = Cat.Table(o.BaseIdentifier.Value);
                        if (ti == null)
                        {
                            if (x.IsIfExists) continue;
                            throw new SqlError(3701, $"Cannot drop the table '{string.Join(".", o.Identifiers.Select(i => i.Value))}', because it does not exist or you do not have permission.", Abort.Scope);
                        }
                        Run($"DROP TABLE {(ti.Temp ? "temp." : "")}{Q(ti.Name)}");
                        Cat.Clear();
                    }
                    break;
                case TruncateTableStatement x:
                    {
                        var ti = new Translator(this, f).Table(x.TableName);
                        var schema = ti.Temp ? "temp" : "main";
                        Run($"DELETE FROM {schema}.{Q(ti.Name)}");
                        // Removing the sequence row makes the next IDENTITY value 1, whatever seed
                        // the table was created with, while SQL Server's TRUNCATE TABLE restarts
                        // numbering at the declared seed.
                        if (ti.Identity != null) Query($"DELETE FROM {schema}.sqlite_sequence WHERE name = @p0", new() { ti.Name });
                        break;
                    }
                case CreateIndexStatement x:
                    {
                        var ti = new Translator(this, f).Table(x.OnName);
                        var ix = ti.Name + "$" + x.Name.Value;
                        if (Query($"SELECT 1 FROM {(ti.Temp ? "temp" : "main")}.sqlite_master WHERE type='index' AND name=@p0 COLLATE NOCASE", new() { ix }).Count > 0)
                            throw new SqlError(1913, $"The operation failed because an index or statistics with name '{x.Name.Value}' already exists on table '{ti.Name}'.", Abort.Scope);
                        var cols = x.Columns.Select(c => c.Column.MultiPartIdentifier.Identifiers.Last().Value).ToList();
                        foreach (var c in cols) if (ti.Find(c) == null) throw new SqlError(1911, $"Column name '{c}' does not exist in the target table or view.", Abort.Scope);
                        Run($"CREATE {(x.Unique ? "UNIQUE " : "")}INDEX {(ti.Temp ? "temp." : "")}{Q(ix)} ON {Q(ti.Name)} ({string.Join(", ", cols.Select(Q))})");
                        Cat.Clear();
                        break;
                    }
                case DropIndexStatement x:
                    foreach (var c in x.DropIndexClauses.OfType<DropIndexClause>())
                    {
                        var ti = Cat.Table(c.Object.BaseIdentifier.Value);
                        // A missing index is passed over silently here, while SQL Server raises an
                        // error unless DROP INDEX IF EXISTS is used.
                        if (ti != null) Run($"DROP INDEX IF EXISTS {(ti.Temp ? "temp." : "")}{Q(ti.Name + "$" + c.Index.Value)}");
                        Cat.Clear();
                    }
                    break;
                case ProcedureStatementBody x: SaveModule(x.ProcedureReference.Name, "P", x, x is CreateProcedureStatement, x is AlterProcedureStatement); break;
                case FunctionStatementBody x: SaveModule(x.Name, "FN", x, x is CreateFunctionStatement, x is AlterFunctionStatement); break;
                case DropProcedureStatement or DropFunctionStatement:
                    {
                        var d = (DropObjectsStatement)s;
                        foreach (var o in d.Objects)
                            if (!Cat.DropProc(o.BaseIdentifier.Value) && !d.IsIfExists)
                                throw new SqlError(3701, $"Cannot drop the {(s is DropProcedureStatement ? "procedure" : "function")} '{o.BaseIdentifier.Value}', because it does not exist or you do not have permission.", Abort.Scope);
                        break;
                    }
                default: throw Translator.Unsupported(s.GetType().Name.Replace("Statement", "") + " statements");
            }
        }

        /// <summary>CREATE/ALTER PROCEDURE or FUNCTION: the statement's own text is kept and parsed again when called.</summary>
        void SaveModule(SchemaObjectName n, string kind, TSqlStatement x, bool create, bool alter)
        {
            var name = n.BaseIdentifier.Value;
            var existing = Cat.Proc(name).kind;
            if (create && (existing != null || Cat.Table(name) != null)) throw new SqlError(2714, $"There is already an object named '{name}' in the database.", Abort.Scope);
            if (alter && existing == null) throw new SqlError(208, $"Invalid object name '{name}'.", Abort.Scope);
            var text = string.Concat(x.ScriptTokenStream.Skip(x.FirstTokenIndex).Take(x.LastTokenIndex - x.FirstTokenIndex + 1).Select(t => t.Text));
            Cat.SaveProc(name, kind, text);
        }

        /// <summary>SQLite CREATE TABLE for a T-SQL table definition (also table variables and #temporary tables).</summary>
        string TableDdl(string name, TableDefinition def, Translator tr, out long? seed)
        {
            seed = null;
            var pk = def.TableConstraints.OfType<UniqueConstraintDefinition>().FirstOrDefault(u => u.IsPrimaryKey)?.Columns
                        .Select(c => c.Column.MultiPartIdentifier.Identifiers.Last().Value).ToList()
                     ?? def.ColumnDefinitions.Where(c => c.Constraints.OfType<UniqueConstraintDefinition>().Any(u => u.IsPrimaryKey)).Select(c => c.ColumnIdentifier.Value).ToList();
            var defs = new List<string>();
            string ident = null;
            foreach (var cd in def.ColumnDefinitions)
            {
                defs.Add(ColumnDdl(cd, pk, def.TableConstraints, tr, out var sd));
                if (cd.IdentityOptions != null) { ident = cd.ColumnIdentifier.Value; seed = sd; }
            }
            if (pk.Count > 0 && !(pk.Count == 1 && pk[0].Equals(ident, StringComparison.OrdinalIgnoreCase)))
                defs.Add((ident != null ? "UNIQUE (" : "PRIMARY KEY (") + string.Join(", ", pk.Select(Q)) + ")");
            foreach (var u in def.TableConstraints.OfType<UniqueConstraintDefinition>().Where(u => !u.IsPrimaryKey))
                defs.Add("UNIQUE (" + string.Join(", ", u.Columns.Select(c => Q(c.Column.MultiPartIdentifier.Identifiers.Last().Value))) + ")");
            return $"CREATE {(Catalog.IsTemp(name) ? "TEMP " : "")}TABLE {Q(name)} ({string.Join(", ", defs)})";
        }

        string ColumnDdl(ColumnDefinition cd, List<string> pk, IList<ConstraintDefinition> tableConstraints, Translator tr, out long? seed)
        {
            seed = null;
            var name = cd.ColumnIdentifier.Value;
            if (cd.ComputedColumnExpression != null) throw Translator.Unsupported("computed columns");
            var sb = new StringBuilder(Q(name)).Append(' ');
            if (cd.IdentityOptions != null)
            {
                // Only the seed is read and any IDENTITY increment is ignored, so values always go
                // up by one, unlike SQL Server, which steps by the declared increment.
                seed = cd.IdentityOptions.IdentitySeed == null ? 1 : (long)Conv.Num(Eval(cd.IdentityOptions.IdentitySeed, new Frame()).v);
                return sb.Append("INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL").ToString();
            }
            var t = TType.FromRef(cd.DataType);
            sb.Append(t.Decl);
            // Every text column gets SSCI, so a COLLATE clause on the column is ignored, unlike
            // SQL Server, which uses the collation the column declares.
            if (t.IsStr) sb.Append(" COLLATE SSCI");
            if (cd.Constraints.OfType<NullableConstraintDefinition>().Any(n => !n.Nullable) || pk.Contains(name, OIC)) sb.Append(" NOT NULL");
            if (cd.Constraints.OfType<UniqueConstraintDefinition>().Any(u => !u.IsPrimaryKey)) sb.Append(" UNIQUE");
            var dflt = cd.DefaultConstraint?.Expression
                       ?? tableConstraints.OfType<DefaultConstraintDefinition>().FirstOrDefault(d => d.Column?.Value.Equals(name, StringComparison.OrdinalIgnoreCase) == true)?.Expression;
            if (dflt != null)
            {
                var e = tr.Coerce(tr.Scalar(dflt, tr.Root), t, -1, 3);
                if (tr.Args.Count > 0) throw Translator.Unsupported("a DEFAULT that uses variables");
                sb.Append(" DEFAULT (").Append(e.Sql).Append(')');
            }
            return sb.ToString();
        }
    }
}
