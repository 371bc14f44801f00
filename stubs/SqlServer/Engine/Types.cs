// Part of the stand-in for Microsoft SQL Server: the T-SQL data types, the errors of the engine, and the conversions
// between the three forms a value takes here: the .NET value of the contract, the value kept in SQLite, and text.
// What SQLite keeps: strings as TEXT, integer types and bit as INTEGER (bit 0/1), decimal/numeric/money and float as
// REAL (decimals are rounded to their scale whenever they are converted or handed out), date and time types as TEXT
// 'yyyy-MM-dd HH:mm:ss.fff' (time alone as 'HH:mm:ss.fff'), so that comparison and ORDER BY work on the text,
// uniqueidentifier as upper-case TEXT, binary types as BLOB.
// Dates given as text are read as SQL Server reads them; numeric day/month forms such as '01/04/2024' are read day
// first (SET DATEFORMAT mdy switches that), as the program's own dates are written.
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer.Engine
{
    /// <summary>
    /// Models T-SQL types as TType values with SQL Server's precedence, precision and result-type
    /// rules. Conv moves a value between its .NET form, its SQLite form and text, raising SqlError
    /// with SQL Server's error numbers on failure. Dates reads and writes date strings and carries
    /// out DATEPART, DATENAME, DATEADD and DATEDIFF. Every conversion passes through To, which
    /// picks a branch by the target type's Kind; in mode 2 (TRY_CAST) a SqlError raised there
    /// becomes NULL.
    /// </summary>
    internal enum Abort { Statement, Scope, Batch }

    /// <summary>An error as SQL Server reports it; Level says how much of the batch it ends.</summary>
    internal sealed class SqlError : Exception
    {
        public int Number; public byte Severity = 16, State = 1; public Abort Level; public int Line; public string Proc;
        public SqlError(int number, string message, Abort level = Abort.Statement) : base(message) { Number = number; Level = level; }
    }

    internal enum Kind { Str, Int, Bit, Dec, Flt, Date, Time, Guid, Bin }

    internal sealed class TType
    {
        public readonly SqlDbType Db; public readonly int Size; public readonly byte Prec, Scale; public readonly bool IsNull;
        public TType(SqlDbType db, int size = 0, int prec = 0, int scale = 0, bool isNull = false)
        { Db = db; Size = size; Prec = (byte)prec; Scale = (byte)scale; IsNull = isNull; }

        public static readonly TType Int = new(SqlDbType.Int), BigInt = new(SqlDbType.BigInt), Bit = new(SqlDbType.Bit),
            Float = new(SqlDbType.Float), DateTime = new(SqlDbType.DateTime), Null = new(SqlDbType.Int, isNull: true),
            Guid = new(SqlDbType.UniqueIdentifier), Money = new(SqlDbType.Money, 0, 19, 4), SmallInt = new(SqlDbType.SmallInt);
        public static TType VarChar(int n) => new(SqlDbType.VarChar, n);
        public static TType NVarChar(int n) => new(SqlDbType.NVarChar, n);
        public static TType Dec(int p, int s) { if (p > 38) { s = Math.Max(Math.Min(s, 38 - (p - s)), Math.Min(s, 6)); p = 38; } return new(SqlDbType.Decimal, 0, Math.Max(p, 1), Math.Max(s, 0)); }

        public Kind K => Db switch
        {
            SqlDbType.Char or SqlDbType.VarChar or SqlDbType.NChar or SqlDbType.NVarChar or SqlDbType.Text or SqlDbType.NText => Kind.Str,
            SqlDbType.Int or SqlDbType.BigInt or SqlDbType.SmallInt or SqlDbType.TinyInt => Kind.Int,
            SqlDbType.Bit => Kind.Bit,
            SqlDbType.Decimal or SqlDbType.Money or SqlDbType.SmallMoney => Kind.Dec,
            SqlDbType.Float or SqlDbType.Real => Kind.Flt,
            SqlDbType.DateTime or SqlDbType.SmallDateTime or SqlDbType.Date or SqlDbType.DateTime2 or SqlDbType.DateTimeOffset => Kind.Date,
            SqlDbType.Time => Kind.Time,
            SqlDbType.UniqueIdentifier => Kind.Guid,
            _ => Kind.Bin,
        };
        public bool IsStr => K == Kind.Str && !IsNull;
        public bool IsNum => K is Kind.Int or Kind.Bit or Kind.Dec or Kind.Flt;
        public bool IsIntegral => K is Kind.Int or Kind.Bit;
        public bool IsUnicode => Db is SqlDbType.NChar or SqlDbType.NVarChar or SqlDbType.NText;
        public bool IsFixed => Db is SqlDbType.Char or SqlDbType.NChar;

        /// <summary>SQL Server's data type precedence (higher wins).</summary>
        public int Rank => IsNull ? -1 : Db switch
        {
            SqlDbType.DateTimeOffset => 26, SqlDbType.DateTime2 => 25, SqlDbType.DateTime => 24, SqlDbType.SmallDateTime => 23,
            SqlDbType.Date => 22, SqlDbType.Time => 21, SqlDbType.Float => 20, SqlDbType.Real => 19, SqlDbType.Decimal => 18,
            SqlDbType.Money => 17, SqlDbType.SmallMoney => 16, SqlDbType.BigInt => 15, SqlDbType.Int => 14, SqlDbType.SmallInt => 13,
            SqlDbType.TinyInt => 12, SqlDbType.Bit => 11, SqlDbType.NText => 10, SqlDbType.Text => 9, SqlDbType.Image => 8,
            SqlDbType.UniqueIdentifier => 6, SqlDbType.NVarChar => 5, SqlDbType.NChar => 4, SqlDbType.VarChar => 3,
            SqlDbType.Char => 2, SqlDbType.VarBinary => 1, _ => 0,
        };

        /// <summary>Precision and scale of an exact numeric type (integers count as decimal(n,0)).</summary>
        public (int p, int s) PS => Db switch
        {
            SqlDbType.Decimal => (Prec, Scale), SqlDbType.Money => (19, 4), SqlDbType.SmallMoney => (10, 4),
            SqlDbType.BigInt => (19, 0), SqlDbType.Int => (10, 0), SqlDbType.SmallInt => (5, 0), SqlDbType.TinyInt => (3, 0), _ => (1, 0),
        };

        public string Name => Db switch
        {
            SqlDbType.Decimal => "decimal", SqlDbType.UniqueIdentifier => "uniqueidentifier", _ => Db.ToString().ToLowerInvariant(),
        };

        public override string ToString() => Db switch
        {
            SqlDbType.Char or SqlDbType.VarChar or SqlDbType.NChar or SqlDbType.NVarChar or SqlDbType.Binary or SqlDbType.VarBinary
                => Name + "(" + (Size <= 0 ? "max" : Size.ToString()) + ")",
            SqlDbType.Decimal => $"decimal({Prec},{Scale})",
            _ => Name,
        };

        /// <summary>The type as declared in SQLite (which takes no 'max': (-1) stands for it).</summary>
        public string Decl => ToString().Replace("(max)", "(-1)");

        /// <summary>The type of the result when two types meet (CASE, COALESCE, UNION, comparisons).</summary>
        public static TType Max(TType a, TType b)
        {
            if (a.IsNull) return b; if (b.IsNull) return a;
            if (a.IsStr && b.IsStr)
            {
                var db = a.IsUnicode || b.IsUnicode ? SqlDbType.NVarChar : SqlDbType.VarChar;
                if (a.Db == b.Db && a.IsFixed) db = a.Db;
                if (a.Db is SqlDbType.Text or SqlDbType.NText || b.Db is SqlDbType.Text or SqlDbType.NText) return a.Rank >= b.Rank ? a : b;
                return new TType(db, a.Size < 0 || b.Size < 0 ? -1 : Math.Max(a.Size, b.Size));
            }
            if (a.K is Kind.Dec or Kind.Int && b.K is Kind.Dec or Kind.Int && (a.Db == SqlDbType.Decimal || b.Db == SqlDbType.Decimal))
            {
                var (p1, s1) = a.PS; var (p2, s2) = b.PS; int s = Math.Max(s1, s2);
                return Dec(Math.Max(p1 - s1, p2 - s2) + s, s);
            }
            return a.Rank >= b.Rank ? a : b;
        }

        static readonly ConcurrentDictionary<string, TType> parsed = new(StringComparer.OrdinalIgnoreCase);
        static readonly Regex typeRx = new(@"^\s*(\w+)\s*(?:\(\s*(max|-?\d+)\s*(?:,\s*(\d+)\s*)?\))?\s*$", RegexOptions.IgnoreCase);

        /// <summary>Reads a type name such as 'decimal(18,2)', 'nvarchar(max)' or 'int' (also the declared types that SQLite keeps).</summary>
        public static TType Parse(string text)
        {
            if (string.IsNullOrEmpty(text)) return Null;
            return parsed.GetOrAdd(text, t =>
            {
                var m = typeRx.Match(t);
                if (!m.Success) return VarChar(-1);
                int? a = m.Groups[2].Success ? (m.Groups[2].Value.Equals("max", StringComparison.OrdinalIgnoreCase) ? -1 : Math.Max(-1, int.Parse(m.Groups[2].Value))) : null;
                int? b = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : null;
                return Make(m.Groups[1].Value, a, b, 1);
            });
        }

        /// <summary>A type from its name and arguments; defLen is the length of (var)char without one (1 in declarations, 30 in CAST).</summary>
        public static TType Make(string name, int? a, int? b, int defLen) => name.ToLowerInvariant() switch
        {
            "int" or "integer" => Int, "bigint" => BigInt, "smallint" => SmallInt, "tinyint" => new(SqlDbType.TinyInt), "bit" => Bit,
            "decimal" or "numeric" or "dec" => Dec(a ?? 18, b ?? 0), "money" => Money, "smallmoney" => new(SqlDbType.SmallMoney, 0, 10, 4),
            "float" => a is > 0 and <= 24 ? new(SqlDbType.Real) : Float, "real" => new(SqlDbType.Real),
            "datetime" => DateTime, "smalldatetime" => new(SqlDbType.SmallDateTime), "date" => new(SqlDbType.Date),
            "datetime2" => new(SqlDbType.DateTime2, 0, 0, a ?? 7), "datetimeoffset" => new(SqlDbType.DateTimeOffset, 0, 0, a ?? 7),
            "time" => new(SqlDbType.Time, 0, 0, a ?? 7),
            "char" => new(SqlDbType.Char, a ?? defLen), "varchar" => new(SqlDbType.VarChar, a ?? defLen),
            "nchar" => new(SqlDbType.NChar, a ?? defLen), "nvarchar" => new(SqlDbType.NVarChar, a ?? defLen),
            "sysname" => NVarChar(128), "text" => new(SqlDbType.Text, -1), "ntext" => new(SqlDbType.NText, -1), "xml" => NVarChar(-1),
            "binary" => new(SqlDbType.Binary, a ?? defLen), "varbinary" => new(SqlDbType.VarBinary, a ?? defLen),
            "image" => new(SqlDbType.Image, -1), "timestamp" or "rowversion" => new(SqlDbType.Binary, 8),
            "uniqueidentifier" => Guid,
            _ => throw new SqlError(2715, $"Column, parameter, or variable #1: Cannot find data type {name}.", Abort.Batch),
        };

        public static TType FromRef(DataTypeReference r, int defLen = 1)
        {
            var name = r.Name.BaseIdentifier.Value;
            var ps = r is ParameterizedDataTypeReference p ? p.Parameters : null;
            int? Arg(int i) => ps != null && ps.Count > i ? (ps[i] is MaxLiteral || ps[i].Value.Equals("max", StringComparison.OrdinalIgnoreCase) ? -1 : int.Parse(ps[i].Value)) : null;
            return Make(name, Arg(0), Arg(1), defLen);
        }

        /// <summary>The type of a parameter sent by the client.</summary>
        public static TType FromParam(Parameter p) => p.Type switch
        {
            SqlDbType.Char or SqlDbType.VarChar or SqlDbType.NChar or SqlDbType.NVarChar or SqlDbType.Binary or SqlDbType.VarBinary
                => new(p.Type, p.Size <= 0 || p.Size > 8000 ? -1 : p.Size),
            SqlDbType.Decimal => Dec(p.Precision == 0 ? 18 : p.Precision, p.Scale),
            SqlDbType.Money => Money, SqlDbType.SmallMoney => new(SqlDbType.SmallMoney, 0, 10, 4),
            SqlDbType.Text or SqlDbType.NText or SqlDbType.Image or SqlDbType.Xml => new(p.Type == SqlDbType.Xml ? SqlDbType.NText : p.Type, -1),
            _ => new(p.Type, 0, 0, p.Scale),
        };
    }

    /// <summary>Conversions between the .NET values of the contract, the values kept in SQLite and T-SQL types.</summary>
    internal static class Conv
    {
        public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        public const string DateFmt = "yyyy-MM-dd HH:mm:ss.fff", TimeFmt = "HH:mm:ss.fff";
        [ThreadStatic] public static bool Mdy;   // SET DATEFORMAT mdy for the running session

        public static string TypeWord(TType t) => t.IsUnicode ? "nvarchar" : "varchar";

        /// <summary>A value kept in SQLite, converted from type 'from' to type 'to'. mode 0: CAST/implicit (strings are cut
        /// silently), 1: assignment to a column (a string that does not fit is an error), 2: TRY_CAST (NULL on failure).</summary>
        public static object To(object v, TType from, TType to, int style = -1, int mode = 0)
        {
            if (v == null || v is DBNull) return null;
            try { return Convert(v, from ?? Guess(v), to, style, mode); }
            catch (SqlError) when (mode == 2) { return null; }
        }

        static TType Guess(object v) => v switch { long => TType.BigInt, double => TType.Float, byte[] => new TType(SqlDbType.VarBinary, -1), _ => TType.NVarChar(-1) };

        static object Convert(object v, TType from, TType to, int style, int mode)
        {
            if (from.IsNull) from = Guess(v);
            switch (to.K)
            {
                case Kind.Str:
                    {
                        string s = Text(v, from, style);
                        if (to.Size > 0 && s.Length > to.Size)
                        {
                            if (mode == 1 && s.Substring(to.Size).Trim(' ').Length > 0)
                                throw new SqlError(8152, "String or binary data would be truncated.");
                            s = s.Substring(0, to.Size);
                        }
                        if (to.IsFixed && to.Size > 0 && s.Length < to.Size) s = s.PadRight(to.Size);
                        return s;
                    }
                case Kind.Int:
                    {
                        long n;
                        if (v is string s) n = ParseInt(s, from, to);
                        else if (v is long l) n = l;
                        else if (v is double d) n = (long)Math.Truncate(d);
                        else throw Bad(v, from, to);
                        var (lo, hi) = to.Db switch { SqlDbType.TinyInt => (0L, 255L), SqlDbType.SmallInt => (-32768L, 32767L), SqlDbType.Int => (int.MinValue, (long)int.MaxValue), _ => (long.MinValue, long.MaxValue) };
                        if (n < lo || n > hi) throw new SqlError(8115, $"Arithmetic overflow error converting expression to data type {to.Name}.", Abort.Batch);
                        return n;
                    }
                case Kind.Bit:
                    if (v is string bs)
                    {
                        var t = bs.Trim();
                        if (t.Equals("true", StringComparison.OrdinalIgnoreCase)) return 1L;
                        if (t.Equals("false", StringComparison.OrdinalIgnoreCase)) return 0L;
                        if (double.TryParse(t, NumberStyles.Float, Inv, out var bd)) return bd != 0 ? 1L : 0L;
                        throw Bad(v, from, to);
                    }
                    return Num(v) != 0 ? 1L : 0L;
                case Kind.Dec:
                    {
                        decimal m;
                        if (v is string s)
                        {
                            var t = s.Trim();
                            bool money = to.Db != SqlDbType.Decimal;
                            if (money) { t = t.Replace(",", "").TrimStart('$'); if (t.Length == 0) return 0.0; }
                            if (!Regex.IsMatch(t, @"^[+-]?(\d+\.?\d*|\.\d+)$") || !decimal.TryParse(t, NumberStyles.Number, Inv, out m))
                                throw money ? new SqlError(235, "Cannot convert a char value to money. The char value has incorrect syntax.", Abort.Batch)
                                            : new SqlError(8114, $"Error converting data type {TypeWord(from)} to numeric.", Abort.Batch);
                        }
                        else if (v is long l) m = l;
                        else if (v is double d) { if (double.IsNaN(d) || Math.Abs(d) > 1e28) throw Overflow(from, to); m = (decimal)d; }
                        else throw Bad(v, from, to);
                        m = Math.Round(m, to.Scale, MidpointRounding.AwayFromZero);
                        var (p, sc) = to.PS;
                        if (Math.Abs(m) >= Pow10(p - sc)) throw Overflow(from, to);
                        // Decimal, numeric and money leave here as double, so beyond about 15
                        // significant digits they are no longer exact, while SQL Server keeps
                        // decimal exact up to 38 digits. The scale rounding above is still done on
                        // the exact decimal first.
                        return (double)m;
                    }
                case Kind.Flt:
                    if (v is string fs)
                    {
                        var t = fs.Trim();
                        if (t.Length == 0) return 0.0;
                        if (!double.TryParse(t, NumberStyles.Float, Inv, out var fd)) throw new SqlError(8114, $"Error converting data type {TypeWord(from)} to float.", Abort.Batch);
                        return fd;
                    }
                    return Num(v);
                case Kind.Date:
                case Kind.Time:
                    {
                        DateTime d;
                        if (v is string s)
                        {
                            if (from.K == Kind.Time && TimeSpan.TryParse(s, Inv, out var ts)) d = new DateTime(1900, 1, 1) + ts;
                            else if (!Dates.TryParse(s, style, out d)) throw new SqlError(241, "Conversion failed when converting date and/or time from character string.", Abort.Batch);
                        }
                        else if (v is long or double && from.K != Kind.Date) d = new DateTime(1900, 1, 1).AddDays(Num(v));
                        else throw Bad(v, from, to);
                        // A number reaches this point as a count of days after 1900-01-01 even
                        // when the target is date or time. SQL Server accepts that only for
                        // datetime and smalldatetime, and rejects an explicit conversion from int
                        // or float to date or time.
                        if (to.K == Kind.Time) return d.ToString(TimeFmt, Inv);
                        if (to.Db == SqlDbType.Date) d = d.Date;
                        else if (to.Db == SqlDbType.SmallDateTime) d = new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, 0).AddMinutes(d.Second >= 30 ? 1 : 0);
                        // Milliseconds stay exactly as given, while SQL Server rounds datetime to
                        // steps of .000, .003 and .007 seconds. Any year from 1 to 9999 passes
                        // here, while SQL Server's datetime starts at 1753 and smalldatetime runs
                        // from 1900 to 2079.
                        return d.ToString(DateFmt, Inv);
                    }
                case Kind.Guid:
                    {
                        if (v is byte[] gb && gb.Length == 16) return new Guid(gb).ToString("D").ToUpperInvariant();
                        if (v is string s && System.Guid.TryParse(s.Trim(), out var g)) return g.ToString("D").ToUpperInvariant();
                        throw new SqlError(8169, "Conversion failed when converting from a character string to uniqueidentifier.", Abort.Batch);
                    }
                default:
                    {
                        // An integer becomes eight bytes, low byte first, whatever its T-SQL type.
                        // SQL Server uses the type's own width, high byte first, so CAST(1 AS
                        // varbinary) there is 0x00000001.
                        byte[] b = v switch { byte[] x => x, string s => from.IsUnicode ? Encoding.Unicode.GetBytes(s) : Encoding.Latin1.GetBytes(s), long l => BitConverter.GetBytes(l), _ => throw Bad(v, from, to) };
                        if (to.Size > 0 && b.Length > to.Size) { if (mode == 1) throw new SqlError(8152, "String or binary data would be truncated."); Array.Resize(ref b, to.Size); }
                        return b;
                    }
            }
        }

        static decimal Pow10(int n) { decimal r = 1; for (int i = 0; i < n && i < 28; i++) r *= 10; return n >= 29 ? decimal.MaxValue : r; }

        static long ParseInt(string s, TType from, TType to)
        {
            var t = s.Trim();
            if (t.Length == 0) return 0;
            if (Regex.IsMatch(t, @"^[+-]?\d+$") && long.TryParse(t, NumberStyles.AllowLeadingSign, Inv, out var n)) return n;
            if (Regex.IsMatch(t, @"^[+-]?\d+$")) throw new SqlError(248, $"The conversion of the {TypeWord(from)} value '{s}' overflowed an int column.", Abort.Batch);
            throw Bad(s, from, to);
        }

        static SqlError Bad(object v, TType from, TType to) =>
            new(245, $"Conversion failed when converting the {TypeWord(from)} value '{v}' to data type {to.Name}.", Abort.Batch);
        static SqlError Overflow(TType from, TType to) =>
            new(8115, $"Arithmetic overflow error converting {(from.IsStr ? TypeWord(from) : from.Name == "decimal" ? "numeric" : from.Name)} to data type numeric.", Abort.Batch);

        public static double Num(object v) => v switch
        {
            long l => l, double d => d, string s => double.TryParse(s.Trim(), NumberStyles.Float, Inv, out var x) ? x : 0, _ => 0,
        };

        /// <summary>A value as text, as CONVERT(varchar, v, style) gives it.</summary>
        public static string Text(object v, TType from, int style = -1)
        {
            switch (from.K)
            {
                case Kind.Str: return v is string s ? s : v is double d0 ? d0.ToString("R", Inv) : System.Convert.ToString(v, Inv);
                case Kind.Int: case Kind.Bit: return v is double d1 ? ((long)d1).ToString(Inv) : v is string s1 ? s1 : System.Convert.ToString(v, Inv);
                case Kind.Dec:
                    {
                        var m = v is string s2 ? decimal.Parse(s2, NumberStyles.Float, Inv) : (decimal)Num(v);
                        int scale = from.Db == SqlDbType.Decimal ? from.Scale : 2;
                        // Only style 1 is special for money and smallmoney (commas, two decimals);
                        // every other style gives two decimals, while SQL Server's style 2 gives
                        // four.
                        if (from.Db != SqlDbType.Decimal && style == 1) return Math.Round(m, 2, MidpointRounding.AwayFromZero).ToString("#,0.00", Inv);
                        return Math.Round(m, scale, MidpointRounding.AwayFromZero).ToString("F" + scale, Inv);
                    }
                case Kind.Flt:
                    {
                        var d = Num(v);
                        if (style == 1) return d.ToString("0.0000000e+000", Inv);
                        if (style == 2) return d.ToString("0.000000000000000e+000", Inv);
                        if (style == 3) return d.ToString("R", Inv);
                        var g = d.ToString("G6", Inv);
                        var m = Regex.Match(g, @"E([+-])(\d+)$");
                        return m.Success ? g.Substring(0, m.Index) + "e" + m.Groups[1].Value + m.Groups[2].Value.PadLeft(3, '0') : g;
                    }
                case Kind.Date: case Kind.Time: return Dates.Format(Dates.Read(v), style, from);
                case Kind.Guid: return System.Convert.ToString(v, Inv);
                default: return v is byte[] b ? (from.IsUnicode ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b)) : System.Convert.ToString(v, Inv);
            }
        }

        /// <summary>A value kept in SQLite as the .NET value that the contract names for type t.</summary>
        public static object ToNet(object v, TType t)
        {
            if (v == null || v is DBNull) return DBNull.Value;
            switch (t.Db)
            {
                case SqlDbType.Int: return (int)IntOf(v);
                case SqlDbType.BigInt: return IntOf(v);
                case SqlDbType.SmallInt: return (short)IntOf(v);
                case SqlDbType.TinyInt: return (byte)IntOf(v);
                case SqlDbType.Bit: return v is string bs ? To(bs, TType.VarChar(-1), TType.Bit) is long b && b != 0 : Num(v) != 0;
                case SqlDbType.Decimal: case SqlDbType.Money: case SqlDbType.SmallMoney:
                    {
                        decimal m = v switch { long l => l, double d => (decimal)d, string s => decimal.TryParse(s.Trim(), NumberStyles.Float, Inv, out var x) ? x : 0m, _ => 0m };
                        int scale = t.Db == SqlDbType.Decimal ? t.Scale : 4;
                        return Math.Round(m, scale, MidpointRounding.AwayFromZero) + new decimal(0, 0, 0, false, (byte)scale);
                    }
                case SqlDbType.Float: return Num(v);
                case SqlDbType.Real: return (float)Num(v);
                case SqlDbType.DateTime: case SqlDbType.SmallDateTime: case SqlDbType.Date: case SqlDbType.DateTime2:
                    return Dates.Read(v);
                case SqlDbType.DateTimeOffset: return new DateTimeOffset(Dates.Read(v), TimeSpan.Zero);
                case SqlDbType.Time: return Dates.Read(v).TimeOfDay;
                case SqlDbType.UniqueIdentifier: return v is byte[] g ? new Guid(g) : Guid.Parse(System.Convert.ToString(v, Inv));
                case SqlDbType.Binary: case SqlDbType.VarBinary: case SqlDbType.Image: case SqlDbType.Timestamp:
                    return v is byte[] bb ? bb : Encoding.Latin1.GetBytes(System.Convert.ToString(v, Inv));
                default: return Text(v, t.IsStr ? t : TType.VarChar(-1));
            }
        }

        static long IntOf(object v) => v switch { long l => l, double d => (long)Math.Truncate(d), string s => long.TryParse(s.Trim(), out var x) ? x : (long)Num(s), _ => 0 };

        /// <summary>A .NET value (a parameter, a bulk-copied value) as kept in SQLite for type t.</summary>
        public static object FromNet(object v, TType t)
        {
            switch (v)
            {
                case null: case DBNull: return null;
                case string s: return s;
                case char[] cs: return new string(cs);
                case bool b: return b ? 1L : 0L;
                case DateTime d: return t.K == Kind.Time ? d.ToString(TimeFmt, Inv) : (t.Db == SqlDbType.Date ? d.Date : d).ToString(DateFmt, Inv);
                case DateTimeOffset o: return o.DateTime.ToString(DateFmt, Inv);
                case TimeSpan ts: return t.K == Kind.Date ? (new DateTime(1900, 1, 1) + ts).ToString(DateFmt, Inv) : (new DateTime(1900, 1, 1) + ts).ToString(TimeFmt, Inv);
                case decimal m: return (double)m;
                case double or float: return System.Convert.ToDouble(v, Inv);
                case Guid g: return g.ToString("D").ToUpperInvariant();
                case byte[] bs: return bs;
                case IConvertible when v is sbyte or byte or short or ushort or int or uint or long: return System.Convert.ToInt64(v, Inv);
                case ulong u: return (double)u;
                default: return System.Convert.ToString(v, Inv);
            }
        }

        /// <summary>The type of a .NET value kept in SQLite when nothing else says it.</summary>
        public static TType TypeOfStored(object v) => v switch { long => TType.Int, double => TType.Float, byte[] => new TType(SqlDbType.VarBinary, -1), null => TType.Null, _ => TType.VarChar(-1) };

        /// <summary>SQLite text of a kept value, as a literal.</summary>
        public static string Literal(object v) => v switch
        {
            null => "NULL",
            long l => l.ToString(Inv),
            double d => double.IsFinite(d) ? (d == Math.Floor(d) && Math.Abs(d) < 1e15 ? d.ToString("0.0", Inv) : d.ToString("R", Inv)) : "NULL",
            byte[] b => "X'" + System.Convert.ToHexString(b) + "'",
            _ => "'" + System.Convert.ToString(v, Inv).Replace("'", "''") + "'",
        };
    }

    /// <summary>Reading and writing dates as SQL Server does (CONVERT styles, DATEPART and its kin).</summary>
    internal static class Dates
    {
        static readonly string[] months = CultureInfo.InvariantCulture.DateTimeFormat.MonthNames;
        static readonly Regex timeRx = new(@"(?:^|[\sT])(\d{1,2}):(\d{1,2})(?::(\d{1,2})(?:[.:](\d{1,7}))?)?\s*([AaPp][Mm])?\s*$|(?:^|\s)(\d{1,2})\s*([AaPp][Mm])\s*$");

        public static DateTime Read(object v)
        {
            if (v is string s)
            {
                if (s.Length == 23 && DateTime.TryParseExact(s, Conv.DateFmt, Conv.Inv, DateTimeStyles.None, out var d)) return d;
                if (TryParse(s, -1, out d)) return d;
                throw new SqlError(241, "Conversion failed when converting date and/or time from character string.", Abort.Batch);
            }
            if (v is long or double) return new DateTime(1900, 1, 1).AddDays(Conv.Num(v));
            throw new SqlError(241, "Conversion failed when converting date and/or time from character string.", Abort.Batch);
        }

        /// <summary>Reads a date/time string. style 101/110/1/10 read month first, 103/104/105/3/4/5 day first, otherwise the
        /// session's DATEFORMAT (day first unless SET DATEFORMAT mdy).</summary>
        public static bool TryParse(string text, int style, out DateTime result)
        {
            result = default;
            var s = text.Trim();
            if (s.Length == 0) { result = new DateTime(1900, 1, 1); return true; }
            if (s.Length == 23 && DateTime.TryParseExact(s, Conv.DateFmt, Conv.Inv, DateTimeStyles.None, out result)) return true;
            int hh = 0, mi = 0, ss = 0, ms = 0;
            var tm = timeRx.Match(s);
            if (tm.Success)
            {
                string ampm;
                if (tm.Groups[6].Success) { hh = int.Parse(tm.Groups[6].Value); ampm = tm.Groups[7].Value; }
                else
                {
                    hh = int.Parse(tm.Groups[1].Value); mi = int.Parse(tm.Groups[2].Value);
                    if (tm.Groups[3].Success) ss = int.Parse(tm.Groups[3].Value);
                    if (tm.Groups[4].Success) ms = (int)Math.Round(double.Parse("0." + tm.Groups[4].Value, Conv.Inv) * 1000);
                    ampm = tm.Groups[5].Value;
                }
                if (ampm.Length > 0) { if (hh > 12) return false; if (char.ToUpperInvariant(ampm[0]) == 'P' && hh < 12) hh += 12; if (char.ToUpperInvariant(ampm[0]) == 'A' && hh == 12) hh = 0; }
                if (hh > 23 || mi > 59 || ss > 59) return false;
                s = s.Substring(0, tm.Index).Trim().TrimEnd('T');
            }
            int y, mo, d;
            Match m;
            // The yyyy-mm-dd form below is always read as year, month, day. SQL Server reads it so
            // for date and datetime2, but under DATEFORMAT dmy it reads it as year, day, month for
            // datetime and smalldatetime.
            if (s.Length == 0) { y = 1900; mo = 1; d = 1; }
            else if ((m = Regex.Match(s, @"^(\d{4})(\d{2})(\d{2})$")).Success) { y = I(m, 1); mo = I(m, 2); d = I(m, 3); }
            else if ((m = Regex.Match(s, @"^(\d{2})(\d{2})(\d{2})$")).Success) { y = Y2(I(m, 1)); mo = I(m, 2); d = I(m, 3); }
            else if ((m = Regex.Match(s, @"^(\d{4})([-/.])(\d{1,2})\2(\d{1,2})$")).Success) { y = I(m, 1); mo = I(m, 3); d = I(m, 4); }
            else if ((m = Regex.Match(s, @"^(\d{1,2})([-/.])(\d{1,2})\2(\d{4}|\d{2})$")).Success)
            {
                bool mdy = style is 101 or 110 or 1 or 10 or 22 || (style is not (103 or 104 or 105 or 3 or 4 or 5) && Conv.Mdy);
                int a = I(m, 1), b = I(m, 3); y = I(m, 4); if (m.Groups[4].Value.Length == 2) y = Y2(y);
                if (mdy) { mo = a; d = b; } else { d = a; mo = b; }
            }
            else
            {
                var parts = Regex.Split(s, @"[\s,./-]+");
                int month = 0; var nums = new System.Collections.Generic.List<string>();
                foreach (var p in parts)
                {
                    if (p.Length == 0) continue;
                    if (char.IsLetter(p[0]))
                    {
                        if (month != 0 || p.Length < 3) return false;
                        int k = Array.FindIndex(months, x => x.Length > 0 && (x.Equals(p, StringComparison.OrdinalIgnoreCase) || (p.Length >= 3 && x.StartsWith(p, StringComparison.OrdinalIgnoreCase))));
                        if (k < 0) return false;
                        month = k + 1;
                    }
                    else if (p.All(char.IsDigit)) nums.Add(p); else return false;
                }
                if (month == 0 || nums.Count is 0 or > 2) return false;
                mo = month;
                if (nums.Count == 1) { y = int.Parse(nums[0]); d = 1; if (nums[0].Length <= 2) return false; }
                else
                {
                    int yi = nums[0].Length > 2 ? 0 : nums[1].Length > 2 ? 1 : (int.Parse(nums[0]) > 31 ? 0 : 1);
                    y = int.Parse(nums[yi]); d = int.Parse(nums[1 - yi]); if (nums[yi].Length <= 2) y = Y2(y);
                }
            }
            if (y < 1 || y > 9999 || mo < 1 || mo > 12 || d < 1 || d > DateTime.DaysInMonth(y, mo)) return false;
            result = new DateTime(y, mo, d, hh, mi, ss).AddMilliseconds(Math.Min(ms, 999));
            return true;
        }

        static int I(Match m, int g) => int.Parse(m.Groups[g].Value);
        static int Y2(int y) => y < 50 ? 2000 + y : 1900 + y;

        /// <summary>CONVERT(varchar, date, style).</summary>
        public static string Format(DateTime d, int style, TType from)
        {
            string F(string f) => d.ToString(f, Conv.Inv);
            string Mon() => months[d.Month - 1].Substring(0, 3);
            string H12() => (d.Hour % 12 == 0 ? 12 : d.Hour % 12).ToString().PadLeft(2) + ":" + F("mm");
            string AP() => d.Hour < 12 ? "AM" : "PM";
            if (style < 0 || style == 0 || style == 100)
            {
                if (from.Db == SqlDbType.Date) return F("yyyy-MM-dd");
                // Time always shows its fraction as seven zeros, and datetime2 shows milliseconds
                // followed by four zeros. SQL Server shows the stored fraction of both types to
                // their declared scale.
                if (from.K == Kind.Time) return F("HH:mm:ss") + ".0000000";
                if (from.Db == SqlDbType.DateTime2) return F("yyyy-MM-dd HH:mm:ss.fff") + "0000";
                return $"{Mon()} {d.Day,2} {d.Year} {H12()}{AP()}";
            }
            // The Hijri styles 130 and 131 fall to error 281 here, though SQL Server accepts them.
            return style switch
            {
                1 => F("MM/dd/yy"), 101 => F("MM/dd/yyyy"), 2 => F("yy.MM.dd"), 102 => F("yyyy.MM.dd"),
                3 => F("dd/MM/yy"), 103 => F("dd/MM/yyyy"), 4 => F("dd.MM.yy"), 104 => F("dd.MM.yyyy"),
                5 => F("dd-MM-yy"), 105 => F("dd-MM-yyyy"), 6 => $"{F("dd")} {Mon()} {F("yy")}", 106 => $"{F("dd")} {Mon()} {F("yyyy")}",
                7 => $"{Mon()} {F("dd")}, {F("yy")}", 107 => $"{Mon()} {F("dd")}, {F("yyyy")}",
                8 or 108 or 24 => F("HH:mm:ss"), 9 or 109 => $"{Mon()} {d.Day,2} {d.Year} {H12()}:{F("ss")}:{F("fff")}{AP()}",
                10 => F("MM-dd-yy"), 110 => F("MM-dd-yyyy"), 11 => F("yy/MM/dd"), 111 => F("yyyy/MM/dd"),
                12 => F("yyMMdd"), 112 => F("yyyyMMdd"), 13 or 113 => $"{F("dd")} {Mon()} {F("yyyy HH:mm:ss")}:{F("fff")}",
                14 or 114 => F("HH:mm:ss") + ":" + F("fff"), 20 or 120 => F("yyyy-MM-dd HH:mm:ss"), 21 or 25 or 121 => F("yyyy-MM-dd HH:mm:ss.fff"),
                22 => F("MM/dd/yy ") + H12() + ":" + F("ss ") + AP(), 23 => F("yyyy-MM-dd"),
                126 or 127 => d.Millisecond == 0 ? F("yyyy-MM-ddTHH:mm:ss") : F("yyyy-MM-ddTHH:mm:ss.fff"),
                _ => throw new SqlError(281, $"{style} is not a valid style number when converting from {from.Name} to a character string.", Abort.Batch),
            };
        }

        /// <summary>
        /// Parts not listed, such as microsecond, nanosecond, iso_week and tzoffset, raise error
        /// 155 here, though SQL Server accepts them.
        /// </summary>
        public static string Part(string p) => p.ToLowerInvariant() switch
        {
            "year" or "yy" or "yyyy" => "year", "quarter" or "qq" or "q" => "quarter", "month" or "mm" or "m" => "month",
            "dayofyear" or "dy" or "y" => "dayofyear", "day" or "dd" or "d" => "day", "week" or "wk" or "ww" => "week",
            "weekday" or "dw" or "w" => "weekday", "hour" or "hh" => "hour", "minute" or "mi" or "n" => "minute",
            "second" or "ss" or "s" => "second", "millisecond" or "ms" => "millisecond",
            _ => throw new SqlError(155, $"'{p}' is not a recognized datepart option.", Abort.Batch),
        };

        /// <summary>
        /// Week and weekday always count from Sunday, which matches SQL Server only under SET
        /// DATEFIRST 7; no DATEFIRST setting is read here.
        /// </summary>
        public static long DatePart(string part, DateTime d) => Part(part) switch
        {
            "year" => d.Year, "quarter" => (d.Month - 1) / 3 + 1, "month" => d.Month, "dayofyear" => d.DayOfYear, "day" => d.Day,
            "week" => (d.DayOfYear + (int)new DateTime(d.Year, 1, 1).DayOfWeek - 1) / 7 + 1, "weekday" => (int)d.DayOfWeek + 1,
            "hour" => d.Hour, "minute" => d.Minute, "second" => d.Second, _ => d.Millisecond,
        };

        public static string DateName(string part, DateTime d) => Part(part) switch
        {
            "month" => months[d.Month - 1], "weekday" => d.DayOfWeek.ToString(), var p => DatePart(p, d).ToString(Conv.Inv),
        };

        public static DateTime Add(string part, double n, DateTime d)
        {
            int k = (int)Math.Truncate(n);
            try
            {
                return Part(part) switch
                {
                    "year" => d.AddYears(k), "quarter" => d.AddMonths(3 * k), "month" => d.AddMonths(k),
                    "dayofyear" or "day" or "weekday" => d.AddDays(k), "week" => d.AddDays(7 * k), "hour" => d.AddHours(k),
                    "minute" => d.AddMinutes(k), "second" => d.AddSeconds(k), _ => d.AddMilliseconds(k),
                };
            }
            catch (ArgumentOutOfRangeException) { throw new SqlError(517, "Adding a value to a 'datetime' column caused an overflow.", Abort.Batch); }
        }

        /// <summary>
        /// The result is a long, so long spans in seconds or milliseconds come out whole. SQL
        /// Server's DATEDIFF returns int and raises an overflow error beyond that range.
        /// </summary>
        public static long Diff(string part, DateTime a, DateTime b)
        {
            long Ticks(long unit) => Math.DivRem(b.Ticks, unit).Quotient - Math.DivRem(a.Ticks, unit).Quotient;
            return Part(part) switch
            {
                "year" => b.Year - a.Year, "quarter" => (b.Year * 4 + (b.Month - 1) / 3) - (a.Year * 4 + (a.Month - 1) / 3),
                "month" => (b.Year * 12 + b.Month) - (a.Year * 12 + a.Month),
                "dayofyear" or "day" or "weekday" => (long)(b.Date - a.Date).TotalDays,
                "week" => (long)((b.Date.AddDays(-(int)b.DayOfWeek) - a.Date.AddDays(-(int)a.DayOfWeek)).TotalDays / 7),
                "hour" => Ticks(TimeSpan.TicksPerHour), "minute" => Ticks(TimeSpan.TicksPerMinute),
                "second" => Ticks(TimeSpan.TicksPerSecond), _ => Ticks(TimeSpan.TicksPerMillisecond),
            };
        }
    }
}
