// Part of the stand-in for Microsoft SQL Server: the T-SQL built-in functions that SQLite lacks or has with other
// rules, registered on each SQLite connection under names starting with 't', and the collation SSCI, which compares
// text as SQL Server's default collation does (case-insensitive, trailing spaces ignored).
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServer.Engine
{
    internal static class Functions
    {
        /// <summary>The error thrown inside a function while SQLite ran it (SQLite only passes the message on).</summary>
        [ThreadStatic] public static SqlError Pending;

        public static int Collate(string a, string b) =>
            string.Compare(a.TrimEnd(' '), b.TrimEnd(' '), StringComparison.OrdinalIgnoreCase);

        public static void Register(SqliteConnection c)
        {
            c.CreateCollation("SSCI", Collate);
            // Registered as not deterministic, so that SQLite does not evaluate a call with constant arguments ahead of
            // time (a conversion error must only come when the value is needed, as in SQL Server).
            void F(string name, Func<object[], object> f, bool det = false) =>
                c.CreateFunction(name, (object[] a) =>
                {
                    try { return f(a); }
                    catch (SqlError e) { Pending = e; throw; }
                }, det);
            F("tcast", a => Conv.To(a[0], TType.Parse(a[3] as string), TType.Parse((string)a[1]), (int)(long)a[2], (int)(long)a[4]));
            F("tlike", a => a[0] == null || a[1] == null ? null : Like(S(a[1]), a.Length > 2 ? S(a[2]) : null, false).IsMatch(S(a[0])) ? 1L : 0L);
            F("tpatindex", a => { if (a[0] == null || a[1] == null) return null; var m = Like(S(a[0]), null, true).Match(S(a[1])); return m.Success ? m.Index + 1L : 0L; });
            F("tcharindex", a =>
            {
                if (a[0] == null || a[1] == null) return null;
                int start = a.Length > 2 && a[2] != null ? Math.Max((int)Conv.Num(a[2]) - 1, 0) : 0;
                string f = S(a[0]), s = S(a[1]);
                // An empty search string gives start + 1 here, where SQL Server's CHARINDEX
                // returns 0.
                return start > s.Length ? 0L : s.IndexOf(f, start, StringComparison.OrdinalIgnoreCase) + 1L;
            });
            F("treplace", a => a[0] == null || a[1] == null || a[2] == null ? null : S(a[1]).Length == 0 ? S(a[0]) : S(a[0]).Replace(S(a[1]), S(a[2]), StringComparison.OrdinalIgnoreCase));
            F("tleft", a => a[0] == null || a[1] == null ? null : Cut(S(a[0]), 0, Len(a[1], "left")));
            F("tright", a => { if (a[0] == null || a[1] == null) return null; var s = S(a[0]); int n = Len(a[1], "right"); return n >= s.Length ? s : s.Substring(s.Length - n); });
            F("tsubstring", a =>
            {
                if (a[0] == null || a[1] == null || a[2] == null) return null;
                var s = S(a[0]); long st = (long)Conv.Num(a[1]), n = (long)Conv.Num(a[2]);
                if (n < 0) throw new SqlError(537, "Invalid length parameter passed to the LEFT or SUBSTRING function.");
                long from = Math.Max(st, 1), to = Math.Min(st + n, s.Length + 1);
                return to <= from ? "" : s.Substring((int)from - 1, (int)(to - from));
            });
            F("tupper", a => a[0] == null ? null : S(a[0]).ToUpperInvariant());
            F("tlower", a => a[0] == null ? null : S(a[0]).ToLowerInvariant());
            F("tlen", a => a[0] == null ? null : (long)S(a[0]).TrimEnd(' ').Length);
            // A negative count gives an empty string here, while SQL Server's SPACE returns NULL.
            F("tspace", a => a[0] == null ? null : new string(' ', Math.Max(0, (int)Conv.Num(a[0]))));
            // A negative count gives an empty string here, while SQL Server's REPLICATE returns
            // NULL.
            F("treplicate", a => a[0] == null || a[1] == null ? null : string.Concat(Enumerable.Repeat(S(a[0]), Math.Max(0, (int)Conv.Num(a[1])))));
            F("treverse", a => a[0] == null ? null : new string(S(a[0]).Reverse().ToArray()));
            F("tstuff", a =>
            {
                if (a.Take(3).Any(x => x == null)) return null;
                var s = S(a[0]); int st = (int)Conv.Num(a[1]), n = (int)Conv.Num(a[2]);
                if (st < 1 || st > s.Length || n < 0) return null;
                return s.Substring(0, st - 1) + (a[3] == null ? "" : S(a[3])) + s.Substring(Math.Min(s.Length, st - 1 + n));
            });
            // Any code becomes a character here, while SQL Server's CHAR returns NULL for values
            // outside 0 to 255.
            F("tchar", a => a[0] == null ? null : ((char)(int)Conv.Num(a[0])).ToString());
            F("tascii", a => a[0] == null || S(a[0]).Length == 0 ? null : (long)S(a[0])[0]);
            F("tconcat", a => string.Concat(a.Select(x => x == null ? "" : S(x))));
            F("tstr", a =>
            {
                if (a[0] == null) return null;
                int len = a.Length > 1 && a[1] != null ? (int)Conv.Num(a[1]) : 10, dec = a.Length > 2 && a[2] != null ? Math.Min((int)Conv.Num(a[2]), 16) : 0;
                var s = Math.Round((decimal)Conv.Num(a[0]), dec, MidpointRounding.AwayFromZero).ToString("F" + dec, Conv.Inv);
                return s.Length > len ? new string('*', len) : s.PadLeft(len);
            });
            F("tisdate", a => a[0] is string ds && ds.Trim().Length > 0 && Dates.TryParse(ds, -1, out _) ? 1L : 0L);
            F("tisnumeric", a => IsNumeric(a[0]) ? 1L : 0L);
            F("tround", a =>
            {
                if (a[0] == null || a[1] == null) return null;
                int n = (int)Conv.Num(a[1]); bool trunc = a.Length > 2 && a[2] != null && Conv.Num(a[2]) != 0;
                if (a[0] is long l && n >= 0) return l;
                decimal v = (decimal)Conv.Num(a[0]), f = 1;
                for (int i = 0; i < Math.Abs(n) && i < 28; i++) f *= 10;
                decimal r = n >= 0
                    ? (trunc ? Math.Truncate(v * f) / f : Math.Round(v, Math.Min(n, 28), MidpointRounding.AwayFromZero))
                    : (trunc ? Math.Truncate(v / f) : Math.Round(v / f, 0, MidpointRounding.AwayFromZero)) * f;
                return a[0] is long ? (object)(long)r : (double)r;
            });
            F("tceiling", a => a[0] == null ? null : a[0] is long ? a[0] : Math.Ceiling(Conv.Num(a[0])));
            F("tfloor", a => a[0] == null ? null : a[0] is long ? a[0] : Math.Floor(Conv.Num(a[0])));
            F("tsign", a => a[0] == null ? null : (long)Math.Sign(Conv.Num(a[0])));
            // The result is always a double, while SQL Server's POWER returns the type of its
            // first argument, so POWER(2, 0.5) gives 1 there and about 1.414 here.
            F("tpower", a => a[0] == null || a[1] == null ? null : Math.Pow(Conv.Num(a[0]), Conv.Num(a[1])));
            // A negative argument gives NaN here, while SQL Server's SQRT raises an invalid
            // floating point operation error.
            F("tsqrt", a => a[0] == null ? null : Math.Sqrt(Conv.Num(a[0])));
            F("tdiv", a =>
            {
                if (a[0] == null || a[1] == null) return null;
                if (Conv.Num(a[1]) == 0) throw new SqlError(8134, "Divide by zero error encountered.");
                if ((long)a[2] == 1) return (long)Conv.Num(a[0]) / (long)Conv.Num(a[1]);
                return Conv.Num(a[0]) / Conv.Num(a[1]);
            });
            F("tmod", a =>
            {
                if (a[0] == null || a[1] == null) return null;
                if (Conv.Num(a[1]) == 0) throw new SqlError(8134, "Divide by zero error encountered.");
                if (a[0] is long x && a[1] is long y) return x % y;
                return Conv.Num(a[0]) % Conv.Num(a[1]);
            });
            F("tgetdate", a => DateTime.Now.ToString(Conv.DateFmt, Conv.Inv), false);
            F("tgetutcdate", a => DateTime.UtcNow.ToString(Conv.DateFmt, Conv.Inv), false);
            F("tnewid", a => Guid.NewGuid().ToString("D").ToUpperInvariant(), false);
            F("tdateadd", a =>
            {
                if (a[1] == null || a[2] == null) return null;
                var d = Dates.Add(S(a[0]), Conv.Num(a[1]), Dates.Read(a[2]));
                return d.ToString((long)a[3] == 1 ? Conv.TimeFmt : Conv.DateFmt, Conv.Inv);
            });
            F("tdatediff", a => a[1] == null || a[2] == null ? null : Dates.Diff(S(a[0]), Dates.Read(a[1]), Dates.Read(a[2])));
            F("tdatepart", a => a[1] == null ? null : Dates.DatePart(S(a[0]), Dates.Read(a[1])));
            F("tdatename", a => a[1] == null ? null : Dates.DateName(S(a[0]), Dates.Read(a[1])));
            F("teomonth", a =>
            {
                if (a[0] == null) return null;
                var d = Dates.Read(a[0]).Date; if (a.Length > 1 && a[1] != null) d = d.AddMonths((int)Conv.Num(a[1]));
                return new DateTime(d.Year, d.Month, DateTime.DaysInMonth(d.Year, d.Month)).ToString(Conv.DateFmt, Conv.Inv);
            });
            // Each part is trimmed of spaces here, while SQL Server's STRING_SPLIT keeps them, so
            // 'a, b' split on ',' gives 'b' here and ' b' there.
            F("tsplit", a => a[0] == null ? "[]" : JsonSerializer.Serialize(S(a[0]).Split(a[1] == null ? "," : S(a[1])).Select(x => x.Trim(' ')).ToArray()));
        }

        static string S(object v) => v as string ?? Conv.Text(v, Conv.TypeOfStored(v));

        static string Cut(string s, int from, int n) => n >= s.Length - from ? s.Substring(from) : s.Substring(from, n);

        static int Len(object n, string fn)
        {
            var v = (long)Conv.Num(n);
            if (v < 0) throw new SqlError(536, $"Invalid length parameter passed to the {fn} function.");
            return (int)Math.Min(v, int.MaxValue);
        }

        static bool IsNumeric(object v)
        {
            if (v == null) return false;
            if (v is long or double) return true;
            var s = S(v).Trim();
            if (s.Length == 0) return false;
            if (s is "+" or "-" or "." or "$") return true;
            return Regex.IsMatch(s, @"^[+-]?\$?[+-]?(\d[\d,]*\.?\d*|\.\d+)([eEdD][+-]?\d+)?$");
        }

        static readonly ConcurrentDictionary<(string, string, bool), Regex> likes = new();

        /// <summary>A T-SQL LIKE pattern (%, _, [set], [^set], ESCAPE) as a case-insensitive regular expression; for
        /// PATINDEX (search) leading and trailing % leave the match unanchored.</summary>
        public static Regex Like(string pattern, string escape, bool search)
        {
            if (likes.Count > 2000) likes.Clear();
            return likes.GetOrAdd((pattern, escape, search), k =>
            {
                var (p, esc, srch) = k;
                var sb = new StringBuilder();
                int start = 0, end = p.Length;
                bool anchorStart = true, anchorEnd = true;
                if (srch)
                {
                    while (start < end && p[start] == '%') { start++; anchorStart = false; }
                    while (end > start && p[end - 1] == '%') { end--; anchorEnd = false; }
                }
                if (anchorStart) sb.Append('^');
                for (int i = start; i < end; i++)
                {
                    char ch = p[i];
                    if (esc != null && esc.Length > 0 && ch == esc[0] && i + 1 < end) { sb.Append(Regex.Escape(p[++i].ToString())); continue; }
                    if (ch == '%') sb.Append(".*");
                    else if (ch == '_') sb.Append('.');
                    else if (ch == '[')
                    {
                        int close = p.IndexOf(']', i + 1);
                        if (close < 0) { sb.Append("\\["); continue; }
                        var set = p.Substring(i + 1, close - i - 1);
                        bool neg = set.StartsWith("^");
                        if (neg) set = set.Substring(1);
                        sb.Append('[').Append(neg ? "^" : "").Append(set.Replace("\\", "\\\\").Replace("[", "\\[")).Append(']');
                        i = close;
                    }
                    else sb.Append(Regex.Escape(ch.ToString()));
                }
                if (anchorEnd) sb.Append('$');
                return new Regex(sb.ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
            });
        }
    }
}
