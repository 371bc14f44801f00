// Part of the stand-in for Microsoft SQL Server: turns one T-SQL statement, as ScriptDom reads it, into SQLite SQL
// text. Each name is resolved against the catalog as it goes (so that wrong names give SQL Server's errors) and each
// expression gets the T-SQL type that SQL Server would give it; the types decide the implicit conversions (text that
// meets a number, a date or a bit is converted as SQL Server converts it), the collation SSCI on every text
// comparison, and the types of result columns. Variables become SQLite parameters (@p0, @p1 …) bound to their values.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer.Engine
{
    internal sealed class Expr
    {
        public string Sql; public TType Type; public bool IsConst; public object Value; public Col Column;
        public static Expr Const(object v, TType t) => new() { Sql = Conv.Literal(v), Type = t, IsConst = true, Value = v };
    }

    internal sealed class Src { public string Name; public List<Col> Cols; public TableInfo Table; }
    internal sealed class Scope
    {
        public Scope Up; public List<Src> Srcs = new(); public List<Col> Out;
        public Dictionary<string, List<Col>> Ctes;
    }
    internal sealed class Query { public string Sql; public List<Col> Cols = new(); public List<(int col, string var)> Assign; public bool Ordered; }

    internal sealed class Translator
    {
        static readonly StringComparison OIC = StringComparison.OrdinalIgnoreCase;
        readonly Session S; readonly Frame F;
        public readonly List<object> Args = new();
        public readonly Scope Root = new();
        public Translator(Session s, Frame f) { S = s; F = f; }

        static string Q(string id) => Catalog.Q(id);
        string Arg(object v) { Args.Add(v); return "@p" + (Args.Count - 1); }
        public static SqlError Unsupported(string what) => new(50000, $"The SQL Server stand-in does not support {what}.", Abort.Batch);
        static string Ref(Src s, Col c) => Q(s.Name) + "." + Q(c.Sql ?? c.Name);
        static string Names(MultiPartIdentifier m) => string.Join(".", m.Identifiers.Select(i => i.Value));

        // ---------------------------------------------------------------- statements

        public string With(WithCtesAndXmlNamespaces w)
        {
            if (w == null || w.CommonTableExpressions.Count == 0) return "";
            Root.Ctes = new(StringComparer.OrdinalIgnoreCase);
            var parts = new List<string>();
            foreach (var c in w.CommonTableExpressions)
            {
                // A CTE's query is translated before its own name is added to Root.Ctes, so a CTE
                // that refers to itself does not resolve to itself here. SQL Server accepts such a
                // recursive CTE.
                var q = Select(c.QueryExpression, Root);
                // A CTE column list whose count differs from the query's columns is not rejected
                // here: extra names are dropped and missing ones keep the query's names. SQL
                // Server raises error 8158 instead.
                Root.Ctes[c.ExpressionName.Value] = q.Cols.Select((x, i) => new Col { Name = c.Columns.Count > i ? c.Columns[i].Value : x.Name, Type = x.Type, Sql = x.Sql }).ToList();
                parts.Add($"{Q(c.ExpressionName.Value)} AS ({q.Sql})");
            }
            return "WITH " + string.Join(", ", parts) + " ";
        }

        public Query SelectStatement(SelectStatement s)
        {
            var with = With(s.WithCtesAndXmlNamespaces);
            var q = Select(s.QueryExpression, Root, s.Into != null);
            q.Sql = with + q.Sql;
            return q;
        }

        /// <summary>The table that INSERT, UPDATE, DELETE or TRUNCATE names.</summary>
        public TableInfo Target(TableReference t) => t switch
        {
            NamedTableReference n => Table(n.SchemaObject),
            VariableTableReference v => S.Cat.Table(F.TableVar(v.Variable.Name)),
            _ => throw Unsupported("this kind of target table"),
        };

        public TableInfo Table(SchemaObjectName n)
        {
            // Only the base name is used, so a schema name such as other.T still finds T. A
            // database name other than the current one is refused, except tempdb for #tables. SQL
            // Server resolves both the schema and other databases.
            var name = n.BaseIdentifier.Value;
            if (n.DatabaseIdentifier != null && !n.DatabaseIdentifier.Value.Equals(S.Database, OIC) && !(name.StartsWith("#") && n.DatabaseIdentifier.Value.Equals("tempdb", OIC)))
                throw Unsupported("names in another database");
            return S.Cat.Table(name) ?? throw new SqlError(208, $"Invalid object name '{string.Join(".", n.Identifiers.Select(i => i.Value))}'.", Abort.Scope);
        }

        public string Insert(InsertSpecification ins, out TableInfo ti)
        {
            var t = ti = Target(ins.Target);
            var cols = ins.Columns.Count > 0
                ? ins.Columns.Select(c => t.Find(c.MultiPartIdentifier.Identifiers.Last().Value) ?? throw new SqlError(207, $"Invalid column name '{c.MultiPartIdentifier.Identifiers.Last().Value}'.", Abort.Scope)).ToList()
                : t.Cols.Where(c => !c.Identity).ToList();
            if (cols.Any(c => c.Identity) && !S.IdentityInsert.Equals(t.Name, OIC))
                throw new SqlError(544, $"Cannot insert explicit value for identity column in table '{t.Name}' when IDENTITY_INSERT is set to OFF.");
            var head = $"INSERT INTO {Q(t.Name)} ({string.Join(", ", cols.Select(c => Q(c.Name)))}) ";
            switch (ins.InsertSource)
            {
                case ValuesInsertSource v when v.IsDefaultValues: return $"INSERT INTO {Q(t.Name)} DEFAULT VALUES";
                case ValuesInsertSource v:
                    var rows = new List<string>();
                    foreach (var r in v.RowValues)
                    {
                        if (r.ColumnValues.Count != cols.Count)
                            throw r.ColumnValues.Count < cols.Count
                                ? new SqlError(109, "There are more columns in the INSERT statement than values specified in the VALUES clause. The number of values in the VALUES clause must match the number of columns specified in the INSERT statement.", Abort.Scope)
                                : new SqlError(110, "There are fewer columns in the INSERT statement than values specified in the VALUES clause. The number of values in the VALUES clause must match the number of columns specified in the INSERT statement.", Abort.Scope);
                        rows.Add("(" + string.Join(", ", r.ColumnValues.Select((x, i) => x is DefaultLiteral ? cols[i].Default ?? "NULL" : Coerce(Scalar(x, Root), cols[i].Type, -1, 1).Sql)) + ")");
                    }
                    return head + "VALUES " + string.Join(", ", rows);
                case SelectInsertSource s:
                    var q = Select(s.Select, Root, true);
                    if (q.Cols.Count != cols.Count)
                        throw new SqlError(120, "The select list for the INSERT statement contains " + (q.Cols.Count < cols.Count ? "fewer" : "more") + " items than the insert list. The number of SELECT values must match the number of INSERT columns.", Abort.Scope);
                    return head + "SELECT " + string.Join(", ", q.Cols.Select((c, i) => Coerce(new Expr { Sql = Q(c.Sql), Type = c.Type }, cols[i].Type, -1, 1).Sql)) + $" FROM ({q.Sql})";
                // INSERT … EXEC is refused here, though SQL Server runs the procedure and inserts
                // its result rows.
                default: throw Unsupported("INSERT … EXEC");
            }
        }

        /// <summary>The target of UPDATE/DELETE … FROM: the FROM source it names (by alias or table name), else the table added.</summary>
        (Src src, string from) JoinTarget(TableReference target, FromClause fromClause, Scope sc)
        {
            var from = string.Join(", ", fromClause.TableReferences.Select(t => TableRef(t, sc)));
            string name = target is NamedTableReference n ? n.SchemaObject.BaseIdentifier.Value : target is VariableTableReference v ? v.Variable.Name : null;
            var src = sc.Srcs.FirstOrDefault(s => s.Name.Equals(name, OIC)) ?? sc.Srcs.FirstOrDefault(s => s.Table != null && s.Table.Name.Equals(name, OIC));
            if (src == null)
            {
                var ti = Target(target);
                src = new Src { Name = ti.Name, Cols = ti.Cols, Table = ti };
                sc.Srcs.Add(src);
                from = $"{Q(ti.Name)} AS {Q(src.Name)}, " + from;
            }
            // UPDATE or DELETE through a derived table or CTE is refused here. SQL Server allows
            // it when the derived table is updatable.
            if (src.Table == null) throw Unsupported("UPDATE or DELETE through a derived table");
            return (src, from);
        }

        public string Update(UpdateSpecification u, out TableInfo ti)
        {
            var sc = new Scope { Up = Root };
            string from = null; Src src;
            if (u.FromClause == null)
            {
                ti = Target(u.Target);
                src = new Src { Name = ti.Name, Cols = ti.Cols, Table = ti };
                sc.Srcs.Add(src);
            }
            else { (src, from) = JoinTarget(u.Target, u.FromClause, sc); ti = src.Table; }
            var t = ti;
            var sets = new List<(Col col, string sql)>();
            foreach (var sc0 in u.SetClauses)
            {
                // UPDATE … SET @v = expr and SET @v = col = expr are refused here. SQL Server
                // assigns the variable per row.
                if (sc0 is not AssignmentSetClause a || a.Variable != null || a.Column == null) throw Unsupported("this SET clause in UPDATE");
                var cname = a.Column.MultiPartIdentifier.Identifiers.Last().Value;
                var col = t.Find(cname) ?? throw new SqlError(207, $"Invalid column name '{cname}'.", Abort.Scope);
                if (col.Identity) throw new SqlError(8102, $"Cannot update identity column '{col.Name}'.");
                if (a.NewValue is DefaultLiteral) { sets.Add((col, col.Default ?? "NULL")); continue; }
                var e = Scalar(a.NewValue, sc);
                if (a.AssignmentKind != AssignmentKind.Equals) e = Compound(a.AssignmentKind, new Expr { Sql = Ref(src, col), Type = col.Type }, e);
                sets.Add((col, Coerce(e, col.Type, -1, 1).Sql));
            }
            var where = u.WhereClause != null ? " WHERE " + Bool(u.WhereClause.SearchCondition, sc) : "";
            // TopRowFilter.Percent is not read, so UPDATE TOP (10) PERCENT changes at most 10
            // rows. SQL Server changes ten percent of the rows.
            string top = u.TopRowFilter != null ? " LIMIT " + NumArg(Scalar(u.TopRowFilter.Expression, sc)).Sql : "";
            if (from == null && top.Length == 0)
                return $"UPDATE {Q(t.Name)} SET {string.Join(", ", sets.Select(s => Q(s.col.Name) + " = " + s.sql))}{where}";
            from ??= $"{Q(t.Name)} AS {Q(src.Name)}";
            var inner = $"SELECT {Q(src.Name)}.rowid AS __rid{string.Concat(sets.Select((s, i) => $", {s.sql} AS __v{i}"))} FROM {from}{where}{top}";
            return $"UPDATE {Q(t.Name)} SET {string.Join(", ", sets.Select((s, i) => $"{Q(s.col.Name)} = __u.__v{i}"))} FROM ({inner}) AS __u WHERE {Q(t.Name)}.rowid = __u.__rid";
        }

        public string Delete(DeleteSpecification d, out TableInfo ti)
        {
            var sc = new Scope { Up = Root };
            if (d.FromClause == null && d.TopRowFilter == null)
            {
                ti = Target(d.Target);
                sc.Srcs.Add(new Src { Name = ti.Name, Cols = ti.Cols, Table = ti });
                return $"DELETE FROM {Q(ti.Name)}" + (d.WhereClause != null ? " WHERE " + Bool(d.WhereClause.SearchCondition, sc) : "");
            }
            Src src; string from;
            if (d.FromClause == null) { ti = Target(d.Target); src = new Src { Name = ti.Name, Cols = ti.Cols, Table = ti }; sc.Srcs.Add(src); from = $"{Q(ti.Name)} AS {Q(src.Name)}"; }
            else { (src, from) = JoinTarget(d.Target, d.FromClause, sc); ti = src.Table; }
            var where = d.WhereClause != null ? " WHERE " + Bool(d.WhereClause.SearchCondition, sc) : "";
            // As in Update, TOP … PERCENT is read as a plain row count, so DELETE TOP (10) PERCENT
            // removes at most 10 rows rather than ten percent.
            var top = d.TopRowFilter != null ? " LIMIT " + NumArg(Scalar(d.TopRowFilter.Expression, sc)).Sql : "";
            return $"DELETE FROM {Q(ti.Name)} WHERE rowid IN (SELECT {Q(src.Name)}.rowid FROM {from}{where}{top})";
        }

        // ---------------------------------------------------------------- queries

        public Query Select(QueryExpression qe, Scope outer, bool positional = false)
        {
            switch (qe)
            {
                case QuerySpecification qs: return Spec(qs, outer, positional);
                case QueryParenthesisExpression p:
                    {
                        var q = Select(p.QueryExpression, outer, positional);
                        if (p.OrderByClause != null) { q.Sql = $"SELECT * FROM ({q.Sql}) ORDER BY {CompoundOrder(p.OrderByClause, q.Cols)}"; q.Ordered = true; }
                        return q;
                    }
                case BinaryQueryExpression b:
                    {
                        var l = Select(b.FirstQueryExpression, outer, positional); var r = Select(b.SecondQueryExpression, outer, positional);
                        if (l.Cols.Count != r.Cols.Count)
                            throw new SqlError(205, "All queries combined using a UNION, INTERSECT or EXCEPT operator must have an equal number of expressions in their target lists.", Abort.Scope);
                        var q = new Query { Cols = l.Cols.Select((c, i) => new Col { Name = c.Name, Sql = c.Sql, Type = TType.Max(c.Type, r.Cols[i].Type) }).ToList() };
                        var op = b.BinaryQueryExpressionType switch
                        {
                            BinaryQueryExpressionType.Union => b.All ? "UNION ALL" : "UNION",
                            BinaryQueryExpressionType.Except => "EXCEPT", _ => "INTERSECT",
                        };
                        string M(Query x) => x.Ordered ? $"SELECT * FROM ({x.Sql})" : x.Sql;
                        q.Sql = M(l) + " " + op + " " + M(r);
                        if (b.OrderByClause != null) { q.Sql += " ORDER BY " + CompoundOrder(b.OrderByClause, q.Cols); q.Ordered = true; }
                        return q;
                    }
                default: throw Unsupported(qe.GetType().Name);
            }
        }

        string CompoundOrder(OrderByClause o, List<Col> cols) => string.Join(", ", o.OrderByElements.Select(e =>
        {
            string s;
            if (e.Expression is IntegerLiteral il) s = il.Value;
            else if (e.Expression is ColumnReferenceExpression cr && cols.Find(c => c.Name.Equals(cr.MultiPartIdentifier.Identifiers.Last().Value, OIC)) is Col c)
                s = Q(c.Sql) + (c.Type.IsStr ? " COLLATE SSCI" : "");
            else throw new SqlError(104, "ORDER BY items must appear in the select list if the statement contains a UNION, INTERSECT or EXCEPT operator.", Abort.Scope);
            return s + (e.SortOrder == SortOrder.Descending ? " DESC" : "");
        }));

        Query Spec(QuerySpecification qs, Scope outer, bool positional)
        {
            var sc = new Scope { Up = outer };
            var from = qs.FromClause == null ? null : string.Join(", ", qs.FromClause.TableReferences.Select(t => TableRef(t, sc)));
            var q = new Query(); var parts = new List<string>();
            foreach (var el in qs.SelectElements)
            {
                switch (el)
                {
                    case SelectStarExpression st:
                        var srcs = st.Qualifier == null ? sc.Srcs : sc.Srcs.Where(s => s.Name.Equals(st.Qualifier.Identifiers.Last().Value, OIC)).ToList();
                        if (srcs.Count == 0)
                            throw st.Qualifier == null ? new SqlError(263, "Must specify table to select from.", Abort.Scope)
                                                       : new SqlError(4104, $"The multi-part identifier \"{Names(st.Qualifier)}\" could not be bound.", Abort.Scope);
                        foreach (var s in srcs)
                            foreach (var c in s.Cols) { parts.Add(Ref(s, c)); q.Cols.Add(new Col { Name = c.Name, Type = c.Type, NotNull = c.NotNull, Identity = c.Identity }); }
                        break;
                    case SelectScalarExpression se:
                        var e = Scalar(se.Expression, sc);
                        parts.Add(e.Sql);
                        q.Cols.Add(new Col
                        {
                            Name = se.ColumnName?.Value ?? (se.Expression is ColumnReferenceExpression cr ? cr.MultiPartIdentifier.Identifiers.Last().Value : ""),
                            Type = e.Type, NotNull = e.Column?.NotNull ?? false, Identity = e.Column?.Identity ?? false,
                        });
                        break;
                    case SelectSetVariable sv:
                        var v = F.Var(sv.Variable.Name);
                        var ve = Scalar(sv.Expression, sc);
                        if (sv.AssignmentKind != AssignmentKind.Equals) ve = Compound(sv.AssignmentKind, Scalar(sv.Variable, sc), ve);
                        parts.Add(ve.Sql);
                        (q.Assign ??= new()).Add((q.Cols.Count, sv.Variable.Name));
                        q.Cols.Add(new Col { Name = "", Type = ve.Type });
                        break;
                    default: throw Unsupported(el.GetType().Name);
                }
            }
            if (q.Assign != null && q.Assign.Count != q.Cols.Count)
                throw new SqlError(141, "A SELECT statement that assigns a value to a variable must not be combined with data-retrieval operations.", Abort.Scope);
            var used = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < q.Cols.Count; i++)
            {
                var c = q.Cols[i];
                c.Sql = positional || c.Name.Length == 0 || c.Name.StartsWith("__") || !used.Add(c.Name) ? "__c" + i : c.Name;
                parts[i] += " AS " + Q(c.Sql);
            }
            var sb = new StringBuilder("SELECT ");
            if (qs.UniqueRowFilter == UniqueRowFilter.Distinct) sb.Append("DISTINCT ");
            sb.Append(string.Join(", ", parts));
            if (from != null) sb.Append(" FROM ").Append(from);
            if (qs.WhereClause != null) sb.Append(" WHERE ").Append(Bool(qs.WhereClause.SearchCondition, sc));
            // Only plain expressions are accepted in GROUP BY. ROLLUP, CUBE and GROUPING SETS,
            // which SQL Server supports, are refused.
            if (qs.GroupByClause != null)
                sb.Append(" GROUP BY ").Append(string.Join(", ", qs.GroupByClause.GroupingSpecifications.Select(g =>
                    g is ExpressionGroupingSpecification eg ? Sortable(Scalar(eg.Expression, sc)) : throw Unsupported("this GROUP BY"))));
            if (qs.HavingClause != null) sb.Append(" HAVING ").Append(Bool(qs.HavingClause.SearchCondition, sc));
            // ORDER BY is accepted here in any context. SQL Server rejects it with error 1033 in
            // derived tables, subqueries and CTEs that lack TOP, OFFSET or FOR XML.
            if (qs.OrderByClause != null) { sc.Out = q.Cols; sb.Append(" ORDER BY ").Append(Order(qs.OrderByClause, sc, true)); q.Ordered = true; }
            if (qs.TopRowFilter != null)
            {
                if (qs.TopRowFilter.Percent) throw Unsupported("TOP … PERCENT");
                // WITH TIES is not read, so TOP (3) WITH TIES gives exactly 3 rows. SQL Server
                // also returns the rows that tie with the last one.
                sb.Append(" LIMIT ").Append(NumArg(Scalar(qs.TopRowFilter.Expression, sc)).Sql); q.Ordered = true;
            }
            if (qs.OffsetClause != null)
            {
                sb.Append(" LIMIT ").Append(qs.OffsetClause.FetchExpression != null ? Scalar(qs.OffsetClause.FetchExpression, sc).Sql : "-1")
                  .Append(" OFFSET ").Append(Scalar(qs.OffsetClause.OffsetExpression, sc).Sql);
            }
            q.Sql = sb.ToString();
            return q;
        }

        string Order(OrderByClause o, Scope sc, bool aliases) => string.Join(", ", o.OrderByElements.Select(e =>
        {
            string s;
            if (aliases && e.Expression is ColumnReferenceExpression cr && cr.MultiPartIdentifier.Count == 1
                && sc.Out?.Find(c => c.Name.Equals(cr.MultiPartIdentifier.Identifiers[0].Value, OIC)) is Col oc)
                s = Q(oc.Sql) + (oc.Type.IsStr ? " COLLATE SSCI" : "");
            else if (aliases && e.Expression is IntegerLiteral il) s = il.Value;
            else s = Sortable(Scalar(e.Expression, sc));
            return s + (e.SortOrder == SortOrder.Descending ? " DESC" : "");
        }));

        static string Sortable(Expr e) => e.Type.IsStr ? $"({e.Sql}) COLLATE SSCI" : e.Sql;

        string TableRef(TableReference t, Scope sc)
        {
            switch (t)
            {
                case NamedTableReference n:
                    {
                        var name = n.SchemaObject.BaseIdentifier.Value;
                        var alias = n.Alias?.Value;
                        if (n.SchemaObject.Count == 1)
                            for (var s = sc; s != null; s = s.Up)
                                if (s.Ctes != null && s.Ctes.TryGetValue(name, out var cte))
                                {
                                    sc.Srcs.Add(new Src { Name = alias ?? name, Cols = cte.Select(c => c.Clone()).ToList() });
                                    return $"{Q(name)} AS {Q(alias ?? name)}";
                                }
                        var ti = Table(n.SchemaObject);
                        sc.Srcs.Add(new Src { Name = alias ?? name, Cols = ti.Cols, Table = ti });
                        return $"{Q(ti.Name)} AS {Q(alias ?? name)}";
                    }
                case QualifiedJoin j:
                    {
                        int before = sc.Srcs.Count;
                        var l = TableRef(j.FirstTableReference, sc);
                        int mid = sc.Srcs.Count;
                        var r = TableRef(j.SecondTableReference, sc);
                        void Nullable(int from, int to) { for (int i = from; i < to; i++) sc.Srcs[i].Cols = sc.Srcs[i].Cols.Select(c => { var x = c.Clone(); x.NotNull = false; return x; }).ToList(); }
                        if (j.QualifiedJoinType is QualifiedJoinType.LeftOuter or QualifiedJoinType.FullOuter) Nullable(mid, sc.Srcs.Count);
                        if (j.QualifiedJoinType is QualifiedJoinType.RightOuter or QualifiedJoinType.FullOuter) Nullable(before, mid);
                        var kind = j.QualifiedJoinType switch
                        {
                            QualifiedJoinType.Inner => "INNER JOIN", QualifiedJoinType.LeftOuter => "LEFT JOIN",
                            QualifiedJoinType.RightOuter => "RIGHT JOIN", _ => "FULL JOIN",
                        };
                        return $"{l} {kind} {r} ON {Bool(j.SearchCondition, sc)}";
                    }
                case UnqualifiedJoin u:
                    {
                        var l = TableRef(u.FirstTableReference, sc);
                        // CROSS APPLY and OUTER APPLY work only over the Split function here. SQL
                        // Server applies any table expression.
                        if (u.UnqualifiedJoinType != UnqualifiedJoinType.CrossJoin && u.SecondTableReference is not SchemaObjectFunctionTableReference)
                            throw Unsupported("CROSS/OUTER APPLY");
                        var r = TableRef(u.SecondTableReference, sc);
                        return u.UnqualifiedJoinType == UnqualifiedJoinType.OuterApply ? $"{l} LEFT JOIN {r} ON 1" : $"{l} CROSS JOIN {r}";
                    }
                case QueryDerivedTable d:
                    {
                        var q = Select(d.QueryExpression, sc.Up ?? Root);
                        var alias = d.Alias.Value;
                        // A derived-table column list of the wrong length is not rejected: extra
                        // names are dropped and missing ones keep the query's names. SQL Server
                        // raises an error instead.
                        sc.Srcs.Add(new Src { Name = alias, Cols = q.Cols.Select((c, i) => new Col { Name = d.Columns.Count > i ? d.Columns[i].Value : c.Name, Type = c.Type, Sql = c.Sql, NotNull = c.NotNull }).ToList() });
                        return $"({q.Sql}) AS {Q(alias)}";
                    }
                case JoinParenthesisTableReference p: return "(" + TableRef(p.Join, sc) + ")";
                case SchemaObjectFunctionTableReference f when f.SchemaObject.BaseIdentifier.Value.Equals("Split", OIC) && f.Parameters.Count == 2:
                    {
                        // dbo.Split(text, delimiter): the program's databases give a table of the pieces, column DATA.
                        var alias = f.Alias?.Value ?? "Split";
                        var a = Str(Scalar(f.Parameters[0], sc)); var b = Str(Scalar(f.Parameters[1], sc));
                        sc.Srcs.Add(new Src { Name = alias, Cols = new() { new Col { Name = "DATA", Type = TType.NVarChar(-1), Sql = "value" } } });
                        return $"json_each(tsplit({a.Sql}, {b.Sql})) AS {Q(alias)}";
                    }
                case VariableTableReference v:
                    {
                        var ti = S.Cat.Table(F.TableVar(v.Variable.Name));
                        var alias = v.Alias?.Value ?? v.Variable.Name;
                        sc.Srcs.Add(new Src { Name = alias, Cols = ti.Cols, Table = ti });
                        return $"{Q(ti.Name)} AS {Q(alias)}";
                    }
                // Every table-valued function but Split, whether built-in or user-defined, gives
                // error 208 here. SQL Server runs the function.
                case SchemaObjectFunctionTableReference f:
                    throw new SqlError(208, $"Invalid object name '{string.Join(".", f.SchemaObject.Identifiers.Select(i => i.Value))}'.", Abort.Scope);
                default: throw Unsupported(t.GetType().Name);
            }
        }

        Expr Column(ColumnReferenceExpression c, Scope sc)
        {
            if (c.ColumnType != ColumnType.Regular) throw Unsupported("this column reference");
            var ids = c.MultiPartIdentifier.Identifiers;
            var name = ids[^1].Value; var qual = ids.Count >= 2 ? ids[^2].Value : null;
            bool qualFound = false;
            for (var s = sc; s != null; s = s.Up)
            {
                Src fs = null; Col found = null;
                foreach (var src in s.Srcs)
                {
                    if (qual != null && !src.Name.Equals(qual, OIC)) continue;
                    qualFound = true;
                    var col = src.Cols.Find(x => x.Name.Equals(name, OIC));
                    if (col == null) continue;
                    if (found != null) throw new SqlError(209, $"Ambiguous column name '{name}'.", Abort.Scope);
                    found = col; fs = src;
                }
                if (found != null) return new Expr { Sql = Ref(fs, found), Type = found.Type, Column = found };
                if (qualFound) break;
            }
            if (qual != null && !qualFound) throw new SqlError(4104, $"The multi-part identifier \"{Names(c.MultiPartIdentifier)}\" could not be bound.", Abort.Scope);
            throw new SqlError(207, $"Invalid column name '{name}'.", Abort.Scope);
        }

        // ---------------------------------------------------------------- predicates

        public string Bool(BooleanExpression b, Scope sc)
        {
            switch (b)
            {
                case BooleanBinaryExpression x:
                    return $"({Bool(x.FirstExpression, sc)} {(x.BinaryExpressionType == BooleanBinaryExpressionType.And ? "AND" : "OR")} {Bool(x.SecondExpression, sc)})";
                case BooleanNotExpression x: return $"(NOT {Bool(x.Expression, sc)})";
                case BooleanParenthesisExpression x: return Bool(x.Expression, sc);
                case BooleanComparisonExpression x:
                    {
                        var op = x.ComparisonType switch
                        {
                            BooleanComparisonType.Equals => "=", BooleanComparisonType.GreaterThan => ">", BooleanComparisonType.LessThan => "<",
                            BooleanComparisonType.GreaterThanOrEqualTo or BooleanComparisonType.NotLessThan => ">=",
                            BooleanComparisonType.LessThanOrEqualTo or BooleanComparisonType.NotGreaterThan => "<=",
                            BooleanComparisonType.NotEqualToBrackets or BooleanComparisonType.NotEqualToExclamation => "<>",
                            BooleanComparisonType.IsDistinctFrom => "IS NOT", BooleanComparisonType.IsNotDistinctFrom => "IS",
                            _ => throw Unsupported("this comparison"),
                        };
                        return Compare(Scalar(x.FirstExpression, sc), op, Scalar(x.SecondExpression, sc));
                    }
                case BooleanIsNullExpression x: return $"({Scalar(x.Expression, sc).Sql} IS {(x.IsNot ? "NOT " : "")}NULL)";
                case LikePredicate x:
                    {
                        var a = Str(Scalar(x.FirstExpression, sc)); var p = Str(Scalar(x.SecondExpression, sc));
                        var esc = x.EscapeExpression != null ? ", " + Str(Scalar(x.EscapeExpression, sc)).Sql : "";
                        return $"({(x.NotDefined ? "NOT " : "")}tlike({a.Sql}, {p.Sql}{esc}))";
                    }
                case InPredicate x:
                    {
                        var a = Scalar(x.Expression, sc);
                        var not = x.NotDefined ? "NOT " : "";
                        if (x.Subquery != null)
                        {
                            var q = Select(x.Subquery.QueryExpression, sc);
                            if (q.Cols.Count != 1) throw new SqlError(116, "Only one expression can be specified in the select list when the subquery is not introduced with EXISTS.", Abort.Scope);
                            var qt = q.Cols[0].Type;
                            if (a.Type.IsStr && !qt.IsStr && !qt.IsNull) a = Coerce(a, qt);
                            return $"({Sortable(a)} {not}IN ({q.Sql}))";
                        }
                        var vs = x.Values.Select(v => Scalar(v, sc)).ToList();
                        var t = vs.Aggregate(a.Type, (acc, v) => TType.Max(acc, v.Type));
                        if (t.K == Kind.Dec) t = TType.Dec(38, t.Scale);
                        return $"({Sortable(Coerce(a, t))} {not}IN ({string.Join(", ", vs.Select(v => Coerce(v, t).Sql))}))";
                    }
                case BooleanTernaryExpression x:
                    {
                        var a = Scalar(x.FirstExpression, sc); var lo = Scalar(x.SecondExpression, sc); var hi = Scalar(x.ThirdExpression, sc);
                        var t = TType.Max(TType.Max(a.Type, lo.Type), hi.Type);
                        if (t.K == Kind.Dec) t = TType.Dec(38, t.Scale);
                        var not = x.TernaryExpressionType == BooleanTernaryExpressionType.NotBetween ? "NOT " : "";
                        return $"({Sortable(Coerce(a, t))} {not}BETWEEN {Coerce(lo, t).Sql} AND {Coerce(hi, t).Sql})";
                    }
                case ExistsPredicate x: return $"(EXISTS ({Select(x.Subquery.QueryExpression, sc).Sql}))";
                default: throw Unsupported(b.GetType().Name);
            }
        }

        string Compare(Expr a, string op, Expr b)
        {
            if (!a.Type.IsNull && !b.Type.IsNull)
            {
                if (a.Type.IsStr && b.Type.IsStr || a.Type.K == Kind.Guid && b.Type.K == Kind.Guid)
                    return $"({a.Sql} {op} ({b.Sql}) COLLATE SSCI)";
                if (a.Type.IsStr) a = Coerce(a, Widen(b.Type));
                else if (b.Type.IsStr) b = Coerce(b, Widen(a.Type));
                if (a.Type.K == Kind.Guid || b.Type.K == Kind.Guid) return $"({a.Sql} {op} ({b.Sql}) COLLATE SSCI)";
            }
            return $"({a.Sql} {op} {b.Sql})";
        }

        static TType Widen(TType t) => t.K == Kind.Dec ? TType.Dec(38, t.Scale) : t;

        // ---------------------------------------------------------------- conversions

        /// <summary>e converted to type t. mode 0: implicit, 1: assignment to a column, 2: TRY_CAST/TRY_CONVERT, 3: CAST/CONVERT.</summary>
        public Expr Coerce(Expr e, TType to, int style = -1, int mode = 0)
        {
            bool styled = style >= 0 && (e.Type.K is Kind.Date or Kind.Time or Kind.Flt or Kind.Dec || to.K is Kind.Date or Kind.Time);
            if (e.Type.IsNull || !styled && !Needs(e.Type, to, mode))
                return new Expr { Sql = e.Sql, Type = to, IsConst = e.IsConst, Value = e.Value, Column = e.Column };
            int tmode = mode == 1 ? 1 : mode == 2 ? 2 : 0;
            if (e.IsConst)
                try { return Expr.Const(Conv.To(e.Value, e.Type, to, style, tmode), to); }
                catch (SqlError) { }   // fails only if the value is used, as in SQL Server
            return new Expr { Sql = $"tcast({e.Sql}, '{to}', {style}, '{e.Type}', {tmode})", Type = to };
        }

        static bool Needs(TType from, TType to, int mode)
        {
            Kind fk = from.K, tk = to.K;
            switch (tk)
            {
                case Kind.Str: return fk != Kind.Str || to.IsFixed || mode != 0 && to.Size > 0 && (from.Size < 0 || from.Size > to.Size);
                case Kind.Int: return !(fk is Kind.Int or Kind.Bit) || to.Rank < from.Rank;
                case Kind.Bit: return fk != Kind.Bit;
                case Kind.Dec:
                    if (fk is Kind.Int or Kind.Bit) return false;
                    if (fk != Kind.Dec) return true;
                    var (p1, s1) = from.PS; var (p2, s2) = to.PS;
                    return s1 > s2 || (mode != 0 && p1 - s1 > p2 - s2);
                case Kind.Flt: return !from.IsNum;
                case Kind.Date: return fk != Kind.Date || to.Db == SqlDbType.Date && from.Db != SqlDbType.Date;
                default: return fk != tk;
            }
        }

        /// <summary>A string argument of a string function (numbers and dates are turned into text first).</summary>
        Expr Str(Expr e) => e.Type.IsStr || e.Type.IsNull ? e : Coerce(e, TType.VarChar(e.Type.K is Kind.Date ? 30 : 40), -1, 3);
        Expr DateArg(Expr e) => e.Type.K is Kind.Date or Kind.Time || e.Type.IsNull ? e : Coerce(e, TType.DateTime);
        Expr NumArg(Expr e, TType t = null) => e.Type.IsStr ? Coerce(e, t ?? TType.Int) : e;

        // ---------------------------------------------------------------- scalar expressions

        public Expr Scalar(ScalarExpression e, Scope sc)
        {
            // The Collation that ScriptDom keeps on a primary expression is never read, so x
            // COLLATE Latin1_General_CS_AS = y still compares under SSCI. SQL Server uses the
            // named collation.
            switch (e)
            {
                case StringLiteral s:
                    return Expr.Const(s.Value, s.IsNational ? TType.NVarChar(Math.Max(1, s.Value.Length)) : TType.VarChar(Math.Max(1, s.Value.Length)));
                case IntegerLiteral i:
                    if (long.TryParse(i.Value, out var l)) return Expr.Const(l, l is >= int.MinValue and <= int.MaxValue ? TType.Int : TType.Dec(19, 0));
                    return new Expr { Sql = i.Value, Type = TType.Dec(38, 0), IsConst = true, Value = double.Parse(i.Value, Conv.Inv) };
                case NumericLiteral n:
                    {
                        var v = decimal.Parse(n.Value, Conv.Inv);
                        int dot = n.Value.IndexOf('.'), sc0 = dot < 0 ? 0 : n.Value.Length - dot - 1, digits = n.Value.Count(char.IsDigit);
                        return new Expr { Sql = n.Value.StartsWith(".") ? "0" + n.Value : n.Value.EndsWith(".") ? n.Value + "0" : n.Value, Type = TType.Dec(Math.Max(digits, sc0), sc0), IsConst = true, Value = (double)v };
                    }
                case RealLiteral r: return Expr.Const(double.Parse(r.Value, Conv.Inv), TType.Float);
                case MoneyLiteral m: return Expr.Const(double.Parse(m.Value.TrimStart('$'), Conv.Inv), TType.Money);
                case NullLiteral: return Expr.Const(null, TType.Null);
                case BinaryLiteral bl: return Expr.Const(Convert.FromHexString(bl.Value.Substring(2).PadLeft((bl.Value.Length - 1) / 2 * 2, '0')), new TType(SqlDbType.VarBinary, Math.Max(1, (bl.Value.Length - 2) / 2)));
                case VariableReference v:
                    {
                        var x = F.Var(v.Name);
                        return new Expr { Sql = Arg(x.Value), Type = x.Type, IsConst = true, Value = x.Value };
                    }
                case GlobalVariableExpression g: return Global(g.Name);
                case ColumnReferenceExpression c: return Column(c, sc);
                case ParenthesisExpression p: { var x = Scalar(p.Expression, sc); return new Expr { Sql = "(" + x.Sql + ")", Type = x.Type, IsConst = x.IsConst, Value = x.Value, Column = x.Column }; }
                case UnaryExpression u:
                    {
                        var x = Scalar(u.Expression, sc);
                        if (u.UnaryExpressionType == UnaryExpressionType.Positive) return x;
                        x = NumArg(x, TType.Float);
                        if (u.UnaryExpressionType == UnaryExpressionType.BitwiseNot) return new Expr { Sql = $"(~{x.Sql})", Type = x.Type };
                        if (x.IsConst && x.Value is long lv) return Expr.Const(-lv, x.Type);
                        if (x.IsConst && x.Value is double dv) return new Expr { Sql = "(-" + x.Sql + ")", Type = x.Type, IsConst = true, Value = -dv };
                        return new Expr { Sql = $"(-{x.Sql})", Type = x.Type };
                    }
                case BinaryExpression b: return Arith(b.BinaryExpressionType, Scalar(b.FirstExpression, sc), Scalar(b.SecondExpression, sc));
                case ScalarSubquery ss:
                    {
                        var q = Select(ss.QueryExpression, sc);
                        if (q.Cols.Count != 1) throw new SqlError(116, "Only one expression can be specified in the select list when the subquery is not introduced with EXISTS.", Abort.Scope);
                        return new Expr { Sql = "(" + q.Sql + ")", Type = q.Cols[0].Type };
                    }
                case SearchedCaseExpression c:
                    return Case(c.WhenClauses.Select(w => (Bool(w.WhenExpression, sc), Scalar(w.ThenExpression, sc))).ToList(), c.ElseExpression == null ? null : Scalar(c.ElseExpression, sc));
                case SimpleCaseExpression c:
                    {
                        var input = Scalar(c.InputExpression, sc);
                        return Case(c.WhenClauses.Select(w => (Compare(input, "=", Scalar(w.WhenExpression, sc)), Scalar(w.ThenExpression, sc))).ToList(), c.ElseExpression == null ? null : Scalar(c.ElseExpression, sc));
                    }
                case IIfCall c: return Case(new() { (Bool(c.Predicate, sc), Scalar(c.ThenExpression, sc)) }, Scalar(c.ElseExpression, sc));
                case CoalesceExpression c:
                    {
                        var xs = c.Expressions.Select(x => Scalar(x, sc)).ToList();
                        var t = xs.Aggregate(TType.Null, (acc, x) => TType.Max(acc, x.Type));
                        return new Expr { Sql = $"coalesce({string.Join(", ", xs.Select(x => Coerce(x, t).Sql))})", Type = t };
                    }
                case NullIfExpression c:
                    {
                        var a = Scalar(c.FirstExpression, sc); var b = Scalar(c.SecondExpression, sc);
                        return new Expr { Sql = $"(CASE WHEN {Compare(a, "=", b)} THEN NULL ELSE {a.Sql} END)", Type = a.Type };
                    }
                case CastCall c: return Coerce(Scalar(c.Parameter, sc), TType.FromRef(c.DataType, 30), -1, 3);
                case TryCastCall c: return Coerce(Scalar(c.Parameter, sc), TType.FromRef(c.DataType, 30), -1, 2);
                case ConvertCall c: return Coerce(Scalar(c.Parameter, sc), TType.FromRef(c.DataType, 30), Style(c.Style, sc), 3);
                case TryConvertCall c: return Coerce(Scalar(c.Parameter, sc), TType.FromRef(c.DataType, 30), Style(c.Style, sc), 2);
                case LeftFunctionCall c: { var s = Str(Scalar(c.Parameters[0], sc)); var n = NumArg(Scalar(c.Parameters[1], sc)); return new Expr { Sql = $"tleft({s.Sql}, {n.Sql})", Type = Sized(s.Type, n) }; }
                case RightFunctionCall c: { var s = Str(Scalar(c.Parameters[0], sc)); var n = NumArg(Scalar(c.Parameters[1], sc)); return new Expr { Sql = $"tright({s.Sql}, {n.Sql})", Type = Sized(s.Type, n) }; }
                case ParameterlessCall p:
                    // SYSTEM_USER is always 'sa' and CURRENT_USER, SESSION_USER and USER are
                    // always 'dbo' here. SQL Server returns the actual login and database user.
                    return p.ParameterlessCallType switch
                    {
                        ParameterlessCallType.CurrentTimestamp => new Expr { Sql = "tgetdate()", Type = TType.DateTime },
                        ParameterlessCallType.SystemUser => Expr.Const("sa", TType.NVarChar(128)),
                        _ => Expr.Const("dbo", TType.NVarChar(128)),
                    };
                case FunctionCall f: return Call(f, sc);
                case DefaultLiteral: throw new SqlError(156, "Incorrect syntax near the keyword 'DEFAULT'.", Abort.Batch);
                default: throw Unsupported(e.GetType().Name);
            }
        }

        int Style(ScalarExpression s, Scope sc)
        {
            if (s == null) return -1;
            var x = Scalar(s, sc);
            if (!x.IsConst || x.Value == null) throw Unsupported("a CONVERT style that is not a constant");
            return (int)Conv.Num(x.Value);
        }

        static TType Sized(TType t, Expr n) =>
            n.IsConst && n.Value is long l && l >= 0 && t.Size != 0 && (t.Size < 0 || l < t.Size) ? new TType(t.IsUnicode ? SqlDbType.NVarChar : SqlDbType.VarChar, (int)Math.Max(l, 1)) : new TType(t.IsUnicode ? SqlDbType.NVarChar : SqlDbType.VarChar, t.Size);

        Expr Case(List<(string cond, Expr then)> whens, Expr els)
        {
            var t = whens.Aggregate(els?.Type ?? TType.Null, (acc, w) => TType.Max(acc, w.then.Type));
            if (t.IsNull) t = TType.Int;
            var sb = new StringBuilder("(CASE");
            foreach (var (c, x) in whens) sb.Append(" WHEN ").Append(c).Append(" THEN ").Append(Coerce(x, t).Sql);
            if (els != null) sb.Append(" ELSE ").Append(Coerce(els, t).Sql);
            return new Expr { Sql = sb.Append(" END)").ToString(), Type = t };
        }

        Expr Compound(AssignmentKind k, Expr cur, Expr e) => Arith(k switch
        {
            AssignmentKind.AddEquals => BinaryExpressionType.Add, AssignmentKind.SubtractEquals => BinaryExpressionType.Subtract,
            AssignmentKind.MultiplyEquals => BinaryExpressionType.Multiply, AssignmentKind.DivideEquals => BinaryExpressionType.Divide,
            AssignmentKind.ModEquals => BinaryExpressionType.Modulo, AssignmentKind.BitwiseAndEquals => BinaryExpressionType.BitwiseAnd,
            AssignmentKind.BitwiseOrEquals => BinaryExpressionType.BitwiseOr, _ => BinaryExpressionType.BitwiseXor,
        }, cur, e);

        static string OpWord(BinaryExpressionType op) => op switch
        {
            BinaryExpressionType.Add => "add", BinaryExpressionType.Subtract => "subtract", BinaryExpressionType.Multiply => "multiply",
            BinaryExpressionType.Divide => "divide", BinaryExpressionType.Modulo => "modulo", _ => "boolean " + op.ToString().Replace("Bitwise", "").ToUpperInvariant(),
        };

        Expr Arith(BinaryExpressionType op, Expr a, Expr b)
        {
            if (a.Type.IsNull || b.Type.IsNull)
                return new Expr { Sql = "NULL", Type = a.Type.IsNull ? (b.Type.IsNull ? TType.Int : b.Type) : a.Type, IsConst = true };
            if ((op == BinaryExpressionType.Add || op == BinaryExpressionType.Concat) && a.Type.IsStr && b.Type.IsStr)
            {
                bool uni = a.Type.IsUnicode || b.Type.IsUnicode; int max = uni ? 4000 : 8000;
                int size = a.Type.Size < 0 || b.Type.Size < 0 ? -1 : Math.Min(a.Type.Size + b.Type.Size, max);
                if (a.IsConst && b.IsConst) return Expr.Const((string)a.Value + (string)b.Value, new TType(uni ? SqlDbType.NVarChar : SqlDbType.VarChar, size));
                return new Expr { Sql = $"({a.Sql} || {b.Sql})", Type = new TType(uni ? SqlDbType.NVarChar : SqlDbType.VarChar, size) };
            }
            if (op is BinaryExpressionType.Add or BinaryExpressionType.Subtract)
            {
                // This branch also covers the date type, so CAST(x AS date) + 1 adds a day here.
                // SQL Server allows + and - with a number only for datetime and smalldatetime, and
                // reports an operand type clash for date.
                if (a.Type.K == Kind.Date && (b.Type.IsNum || b.Type.IsStr))
                    return new Expr { Sql = $"tdateadd('day', {(op == BinaryExpressionType.Subtract ? "-" : "")}({NumArg(b, TType.Float).Sql}), {a.Sql}, 0)", Type = a.Type };
                if (b.Type.K == Kind.Date && a.Type.IsNum && op == BinaryExpressionType.Add)
                    return new Expr { Sql = $"tdateadd('day', {a.Sql}, {b.Sql}, 0)", Type = b.Type };
            }
            if (a.Type.IsStr && b.Type.IsStr || !(a.Type.IsNum || a.Type.IsStr) || !(b.Type.IsNum || b.Type.IsStr))
            {
                var bad = a.Type.IsNum ? b.Type : a.Type;
                throw new SqlError(8117, $"Operand data type {bad.Name} is invalid for {OpWord(op)} operator.", Abort.Scope);
            }
            if (a.Type.IsStr) a = Coerce(a, b.Type.K == Kind.Dec ? TType.Dec(38, b.Type.Scale) : b.Type);
            if (b.Type.IsStr) b = Coerce(b, a.Type.K == Kind.Dec ? TType.Dec(38, a.Type.Scale) : a.Type);
            var t = ArithType(op, a.Type, b.Type);
            var sql = op switch
            {
                BinaryExpressionType.Add => $"({a.Sql} + {b.Sql})", BinaryExpressionType.Subtract => $"({a.Sql} - {b.Sql})",
                BinaryExpressionType.Multiply => $"({a.Sql} * {b.Sql})",
                BinaryExpressionType.Divide => $"tdiv({a.Sql}, {b.Sql}, {(t.IsIntegral ? 1 : 0)})",
                BinaryExpressionType.Modulo => $"tmod({a.Sql}, {b.Sql})",
                BinaryExpressionType.BitwiseAnd => $"({a.Sql} & {b.Sql})", BinaryExpressionType.BitwiseOr => $"({a.Sql} | {b.Sql})",
                BinaryExpressionType.BitwiseXor => $"(({a.Sql} | {b.Sql}) - ({a.Sql} & {b.Sql}))",
                _ => throw Unsupported("operator " + op),
            };
            return new Expr { Sql = sql, Type = t };
        }

        static TType ArithType(BinaryExpressionType op, TType a, TType b)
        {
            if (a.K == Kind.Flt || b.K == Kind.Flt) return a.Db == SqlDbType.Real && b.Db == SqlDbType.Real ? a : TType.Float;
            if (a.IsIntegral && b.IsIntegral)
                return a.Db == SqlDbType.BigInt || b.Db == SqlDbType.BigInt ? TType.BigInt : a.Rank >= b.Rank && a.Db != SqlDbType.Bit ? a : b.Db != SqlDbType.Bit ? b : TType.Int;
            if (a.Db != SqlDbType.Decimal && b.Db != SqlDbType.Decimal) return TType.Money;
            var (p1, s1) = a.PS; var (p2, s2) = b.PS;
            return op switch
            {
                BinaryExpressionType.Multiply => TType.Dec(p1 + p2 + 1, s1 + s2),
                BinaryExpressionType.Divide => TType.Dec(p1 - s1 + s2 + Math.Max(6, s1 + p2 + 1), Math.Max(6, s1 + p2 + 1)),
                BinaryExpressionType.Modulo => TType.Dec(Math.Min(p1 - s1, p2 - s2) + Math.Max(s1, s2), Math.Max(s1, s2)),
                _ => TType.Dec(Math.Max(p1 - s1, p2 - s2) + Math.Max(s1, s2) + 1, Math.Max(s1, s2)),
            };
        }

        Expr Global(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "@@IDENTITY": return Expr.Const(S.Identity, TType.Dec(38, 0));
                case "@@ROWCOUNT": return Expr.Const(S.RowCountVar, TType.Int);
                case "@@TRANCOUNT": return Expr.Const((long)S.TranCount, TType.Int);
                case "@@ERROR": return Expr.Const((long)S.LastError, TType.Int);
                case "@@SPID": return Expr.Const((long)S.Spid, TType.SmallInt);
                case "@@SERVERNAME": return Expr.Const(Environment.MachineName, TType.NVarChar(128));
                // @@VERSION gives fixed text, @@FETCH_STATUS is always -1 and @@DATEFIRST is
                // always 7. In SQL Server these report the product version, the last FETCH and SET
                // DATEFIRST.
                case "@@VERSION": return Expr.Const("Microsoft SQL Server stand-in on SQLite", TType.NVarChar(300));
                case "@@FETCH_STATUS": return Expr.Const(-1L, TType.Int);
                case "@@DATEFIRST": return Expr.Const(7L, TType.SmallInt);
                case "@@LANGUAGE": return Expr.Const(Conv.Mdy ? "us_english" : "British", TType.NVarChar(128));
                case "@@NESTLEVEL": return Expr.Const((long)S.Depth, TType.Int);
                case "@@MAX_PRECISION": return Expr.Const(38L, TType.SmallInt);
                default: throw Unsupported(name);
            }
        }

        Expr Call(FunctionCall f, Scope sc)
        {
            var name = f.FunctionName.Value.ToUpperInvariant();
            var ps = f.Parameters;
            Expr A(int i) => Scalar(ps[i], sc);
            string Part(int i) => ps[i] is ColumnReferenceExpression c ? Dates.Part(c.MultiPartIdentifier.Identifiers.Last().Value)
                : ps[i] is Literal sl ? Dates.Part(sl.Value) : throw Unsupported("this datepart");
            Expr Fn(string sql, TType t) => new() { Sql = sql, Type = t };
            string ConstText(int i) { var x = A(i); if (!x.IsConst) throw Unsupported($"a non-constant argument of {name}"); return x.Value == null ? null : Conv.Text(x.Value, x.Type); }
            string D() => f.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "";
            void Args(int min, int max)
            {
                if (ps.Count < min || ps.Count > max)
                    throw new SqlError(174, $"The {name.ToLowerInvariant()} function requires {min} argument(s).", Abort.Batch);
            }
            // ScriptDom gives dbo.f(x) a CallTarget, so every schema-qualified scalar function
            // call fails with error 4121 here. SQL Server calls the user-defined function when it
            // exists.
            if (f.CallTarget != null) throw new SqlError(4121, $"Cannot find either column \"{(f.CallTarget as MultiPartIdentifierCallTarget)?.MultiPartIdentifier.Identifiers.Last().Value}\" or the user-defined function or aggregate \"{name}\", or the name is ambiguous.", Abort.Scope);
            if (f.OverClause != null)
            {
                // The OVER clause's window frame (ROWS or RANGE BETWEEN …) is not read, so the
                // default frame applies. SQL Server uses the frame written.
                var over = " OVER (" + (f.OverClause.Partitions.Count > 0 ? "PARTITION BY " + string.Join(", ", f.OverClause.Partitions.Select(p => Sortable(Scalar(p, sc)))) + " " : "")
                    + (f.OverClause.OrderByClause != null ? "ORDER BY " + Order(f.OverClause.OrderByClause, sc, false) : "") + ")";
                switch (name)
                {
                    case "ROW_NUMBER": case "RANK": case "DENSE_RANK": return Fn(name.ToLowerInvariant() + "()" + over, TType.BigInt);
                    case "NTILE": return Fn($"ntile({A(0).Sql}){over}", TType.BigInt);
                }
                var agg = Aggregate(name, f, sc, D());
                return agg == null ? throw Unsupported(name + " OVER") : new Expr { Sql = agg.Sql + over, Type = agg.Type };
            }
            var ag = Aggregate(name, f, sc, D());
            if (ag != null) return ag;
            switch (name)
            {
                case "ISNULL": { Args(2, 2); var a = A(0); var b = A(1); var t = a.Type.IsNull ? b.Type : a.Type; return Fn($"ifnull({a.Sql}, {Coerce(b, t).Sql})", t); }
                case "GETDATE": case "SYSDATETIME": case "CURRENT_TIMESTAMP": return Fn("tgetdate()", name == "GETDATE" ? TType.DateTime : new TType(SqlDbType.DateTime2, 0, 0, 7));
                // SYSUTCDATETIME is typed datetime here. In SQL Server it returns datetime2(7),
                // like SYSDATETIME.
                case "GETUTCDATE": case "SYSUTCDATETIME": return Fn("tgetutcdate()", TType.DateTime);
                case "DATEADD": { Args(3, 3); var d = DateArg(A(2)); var t = d.Type.IsNull ? TType.DateTime : d.Type; return Fn($"tdateadd('{Part(0)}', {NumArg(A(1)).Sql}, {d.Sql}, {(t.K == Kind.Time ? 1 : 0)})", t); }
                case "DATEDIFF": case "DATEDIFF_BIG": Args(3, 3); return Fn($"tdatediff('{Part(0)}', {DateArg(A(1)).Sql}, {DateArg(A(2)).Sql})", name == "DATEDIFF" ? TType.Int : TType.BigInt);
                case "DATEPART": Args(2, 2); return Fn($"tdatepart('{Part(0)}', {DateArg(A(1)).Sql})", TType.Int);
                case "DATENAME": Args(2, 2); return Fn($"tdatename('{Part(0)}', {DateArg(A(1)).Sql})", TType.NVarChar(30));
                case "YEAR": case "MONTH": case "DAY": Args(1, 1); return Fn($"tdatepart('{name.ToLowerInvariant()}', {DateArg(A(0)).Sql})", TType.Int);
                case "EOMONTH": return Fn($"teomonth({DateArg(A(0)).Sql}{(ps.Count > 1 ? ", " + A(1).Sql : "")})", new TType(SqlDbType.Date));
                case "ISDATE": return Fn($"tisdate({Str(A(0)).Sql})", TType.Int);
                case "LEN": Args(1, 1); return Fn($"tlen({Str(A(0)).Sql})", TType.Int);
                // SQLite casts a number or date to text before BLOB, so 12345 gives 5 here, while
                // SQL Server gives the storage size (4 for int). For Unicode strings the UTF-8
                // byte count is doubled, so N'é' gives 4, not 2.
                case "DATALENGTH": { var a = A(0); return Fn($"(length(CAST({a.Sql} AS BLOB)){(a.Type.IsUnicode ? " * 2" : "")})", TType.Int); }
                case "SUBSTRING": { Args(3, 3); var s = Str(A(0)); return Fn($"tsubstring({s.Sql}, {NumArg(A(1)).Sql}, {NumArg(A(2)).Sql})", new TType(s.Type.IsUnicode ? SqlDbType.NVarChar : SqlDbType.VarChar, s.Type.Size)); }
                case "UPPER": case "LOWER": { Args(1, 1); var s = Str(A(0)); return Fn($"t{name.ToLowerInvariant()}({s.Sql})", s.Type); }
                case "LTRIM": case "RTRIM": case "TRIM": { var s = Str(A(0)); return Fn($"{name.ToLowerInvariant()}({s.Sql}, {(ps.Count > 1 ? Str(A(1)).Sql : "' '")})", s.Type); }
                case "REPLACE": { Args(3, 3); var s = Str(A(0)); return Fn($"treplace({s.Sql}, {Str(A(1)).Sql}, {Str(A(2)).Sql})", new TType(s.Type.IsUnicode ? SqlDbType.NVarChar : SqlDbType.VarChar, s.Type.Size < 0 ? -1 : s.Type.IsUnicode ? 4000 : 8000)); }
                case "CHARINDEX": Args(2, 3); return Fn($"tcharindex({Str(A(0)).Sql}, {Str(A(1)).Sql}{(ps.Count > 2 ? ", " + NumArg(A(2)).Sql : "")})", TType.Int);
                case "PATINDEX": Args(2, 2); return Fn($"tpatindex({Str(A(0)).Sql}, {Str(A(1)).Sql})", TType.Int);
                case "SPACE": return Fn($"tspace({NumArg(A(0)).Sql})", TType.VarChar(8000));
                case "REPLICATE": { var s = Str(A(0)); return Fn($"treplicate({s.Sql}, {NumArg(A(1)).Sql})", new TType(s.Type.IsUnicode ? SqlDbType.NVarChar : SqlDbType.VarChar, -1)); }
                case "REVERSE": { var s = Str(A(0)); return Fn($"treverse({s.Sql})", s.Type); }
                case "STUFF": { var s = Str(A(0)); return Fn($"tstuff({s.Sql}, {NumArg(A(1)).Sql}, {NumArg(A(2)).Sql}, {Str(A(3)).Sql})", new TType(s.Type.IsUnicode ? SqlDbType.NVarChar : SqlDbType.VarChar, -1)); }
                case "STR": return Fn($"tstr({NumArg(A(0), TType.Float).Sql}{string.Concat(ps.Skip(1).Select(p => ", " + Scalar(p, sc).Sql))})", TType.VarChar(ps.Count > 1 && A(1).Value is long sl ? (int)sl : 10));
                case "CONCAT": { var xs = ps.Select(p => Str(Scalar(p, sc))).ToList(); return Fn($"tconcat({string.Join(", ", xs.Select(x => x.Sql))})", xs.Any(x => x.Type.IsUnicode) ? TType.NVarChar(-1) : TType.VarChar(-1)); }
                case "CHAR": return Fn($"tchar({NumArg(A(0)).Sql})", new TType(SqlDbType.Char, 1));
                case "NCHAR": return Fn($"tchar({NumArg(A(0)).Sql})", new TType(SqlDbType.NChar, 1));
                case "ASCII": case "UNICODE": return Fn($"tascii({Str(A(0)).Sql})", TType.Int);
                case "ISNUMERIC": Args(1, 1); return Fn($"tisnumeric({A(0).Sql})", TType.Int);
                case "ROUND":
                    {
                        Args(2, 3);
                        var x = NumArg(A(0), TType.Float);
                        var t = x.Type.K == Kind.Dec && x.Type.Db == SqlDbType.Decimal ? TType.Dec(Math.Min(38, x.Type.Prec + 1), x.Type.Scale) : x.Type.IsNull ? TType.Int : x.Type;
                        return Fn($"tround({x.Sql}, {NumArg(A(1)).Sql}{(ps.Count > 2 ? ", " + A(2).Sql : "")})", t);
                    }
                case "ABS": { var x = NumArg(A(0), TType.Float); return Fn($"abs({x.Sql})", x.Type); }
                case "CEILING": case "FLOOR":
                    {
                        var x = NumArg(A(0), TType.Float);
                        var t = x.Type.Db == SqlDbType.Decimal ? TType.Dec(x.Type.Prec, 0) : x.Type;
                        return Fn($"t{name.ToLowerInvariant()}({x.Sql})", t);
                    }
                case "SIGN": { var x = NumArg(A(0), TType.Float); return Fn($"tsign({x.Sql})", x.Type); }
                case "POWER": { var x = NumArg(A(0), TType.Float); return Fn($"tpower({x.Sql}, {NumArg(A(1), TType.Float).Sql})", x.Type.K == Kind.Dec ? TType.Dec(38, x.Type.Scale) : x.Type.IsIntegral ? x.Type : TType.Float); }
                case "SQRT": return Fn($"tsqrt({NumArg(A(0), TType.Float).Sql})", TType.Float);
                case "NEWID": return Fn("tnewid()", TType.Guid);
                case "SCOPE_IDENTITY": return Expr.Const(F.ScopeIdentity, TType.Dec(38, 0));
                case "IDENT_CURRENT": return Expr.Const(S.IdentCurrent(ConstText(0)), TType.Dec(38, 0));
                // DB_NAME ignores its argument and always names the current database. SQL Server
                // returns the name for the given id.
                case "DB_NAME": return Expr.Const(S.Database, TType.NVarChar(128));
                // DB_ID ignores its argument and gives 1 for master and 5 for every other
                // database. SQL Server looks up the named database, and each database has its own
                // id.
                case "DB_ID": return Expr.Const(S.Database.Equals("master", OIC) ? 1L : 5L, TType.SmallInt);
                case "OBJECT_ID": return Expr.Const(S.Cat.ObjectId(ConstText(0), ps.Count > 1 ? ConstText(1) : null), TType.Int);
                case "ERROR_MESSAGE": return Expr.Const(F.Caught?.Message, TType.NVarChar(4000));
                case "ERROR_NUMBER": return Expr.Const((long?)F.Caught?.Number, TType.Int);
                case "ERROR_SEVERITY": return Expr.Const((long?)F.Caught?.Severity, TType.Int);
                case "ERROR_STATE": return Expr.Const((long?)F.Caught?.State, TType.Int);
                case "ERROR_LINE": return Expr.Const((long?)F.Caught?.Line, TType.Int);
                case "ERROR_PROCEDURE": return Expr.Const(F.Caught?.Proc, TType.NVarChar(128));
                // SUSER_SNAME and SUSER_NAME ignore any argument and give 'sa'. APP_NAME below is
                // always empty, while SQL Server returns the application name the client sent.
                case "SUSER_SNAME": case "SUSER_NAME": return Expr.Const("sa", TType.NVarChar(128));
                case "USER_NAME": return Expr.Const("dbo", TType.NVarChar(128));
                case "HOST_NAME": return Expr.Const(Environment.MachineName, TType.NVarChar(128));
                case "APP_NAME": return Expr.Const("", TType.NVarChar(128));
                // Built-in functions not listed above, such as FORMAT, STRING_AGG, LAG or LEAD,
                // reach this branch and give error 195. SQL Server supports them.
                default: throw new SqlError(195, $"'{f.FunctionName.Value}' is not a recognized built-in function name.", Abort.Batch);
            }
        }

        Expr Aggregate(string name, FunctionCall f, Scope sc, string distinct)
        {
            switch (name)
            {
                case "COUNT": case "COUNT_BIG":
                    {
                        var t = name == "COUNT" ? TType.Int : TType.BigInt;
                        if (f.Parameters.Count == 1 && f.Parameters[0] is ColumnReferenceExpression { ColumnType: ColumnType.Wildcard }) return new Expr { Sql = "count(*)", Type = t };
                        return new Expr { Sql = $"count({distinct}{Scalar(f.Parameters[0], sc).Sql})", Type = t };
                    }
                case "SUM": case "AVG":
                    {
                        var x = Scalar(f.Parameters[0], sc);
                        if (!x.Type.IsNum || x.Type.Db == SqlDbType.Bit)
                            throw new SqlError(8117, $"Operand data type {x.Type.Name} is invalid for {name.ToLowerInvariant()} operator.", Abort.Scope);
                        TType t = x.Type.K switch
                        {
                            Kind.Flt => TType.Float,
                            Kind.Dec when x.Type.Db == SqlDbType.Decimal => TType.Dec(38, name == "AVG" ? Math.Max(x.Type.Scale, (byte)6) : x.Type.Scale),
                            Kind.Dec => TType.Money,
                            _ => x.Type.Db == SqlDbType.BigInt ? TType.BigInt : TType.Int,
                        };
                        var sql = $"{name.ToLowerInvariant()}({distinct}{x.Sql})";
                        return new Expr { Sql = name == "AVG" && t.IsIntegral ? $"CAST({sql} AS INTEGER)" : sql, Type = t };
                    }
                case "MIN": case "MAX":
                    {
                        var x = Scalar(f.Parameters[0], sc);
                        return new Expr { Sql = $"{name.ToLowerInvariant()}({distinct}{Sortable(x)})", Type = x.Type };
                    }
                default: return null;
            }
        }
    }
}
