// Stand-in for Microsoft SQL Server: the T-SQL built-in functions (GETDATE, NEWID, LEN, CHARINDEX, LEFT/RIGHT,
// DATEADD, DATEDIFF, DATEPART, DATENAME, YEAR/MONTH/DAY, CONVERT/CAST, SERVERPROPERTY, ...) as SQLite
// user functions, and the datetime text format (yyyy-MM-dd HH:mm:ss.fff) the data is kept in.
using System;
using System.Globalization;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// Imitates SQL Server's built-in functions as SQLite scalar functions. F holds the shared
    /// conversions, and the TF subclasses below forward each call to them. Dates move between the
    /// functions as text in DateFmt. Numbers are read as days after 1900-01-01, and strings are
    /// parsed against Formats before falling back to a general parse. Register must run before
    /// queries use these names; it finds every concrete SqliteFunction subclass in the assembly.
    /// </summary>
    static class F
    {
        public const string DateFmt = "yyyy-MM-dd HH:mm:ss.fff";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly string[] Formats = { DateFmt, "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.fff", "yyyy-MM-ddTHH:mm:ss", "yyyyMMdd", "yyyy-MM-dd HH:mm:ss.fffffff", "yyyy-MM-dd HH:mm:ss.ff", "yyyy-MM-dd HH:mm:ss.f" };

        public static string Fmt(DateTime d) { return d.ToString(DateFmt, Inv); }
        public static string Now() { return Fmt(DateTime.Now); }

        public static bool Null(object v) { return v == null || v is DBNull; }

        public static bool ToDate(object v, out DateTime d)
        {
            d = DateTime.MinValue;
            if (Null(v)) return false;
            if (v is DateTime) { d = (DateTime)v; return true; }
            if (v is long || v is double) { d = new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v)); return true; }
            string s = Convert.ToString(v, Inv).Trim();
            return DateTime.TryParseExact(s, Formats, Inv, DateTimeStyles.AllowWhiteSpaces, out d)
                || DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces, out d)
                || DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out d);
        }

        public static string Str(object v)
        {
            if (Null(v)) return null;
            if (v is double) return ((double)v).ToString("R", Inv);
            if (v is byte[]) return Encoding.UTF8.GetString((byte[])v);
            return Convert.ToString(v, Inv);
        }

        public static bool ToLong(object v, out long r)
        {
            r = 0;
            if (Null(v)) return false;
            if (v is long) { r = (long)v; return true; }
            if (v is double) { r = (long)Math.Truncate((double)v); return true; }
            if (v is bool) { r = (bool)v ? 1 : 0; return true; }
            double d;
            string s = Str(v).Trim();
            if (long.TryParse(s, NumberStyles.Integer, Inv, out r)) return true;
            if (double.TryParse(s, NumberStyles.Float, Inv, out d)) { r = (long)Math.Truncate(d); return true; }
            return false;
        }

        public static bool ToDouble(object v, out double r)
        {
            r = 0;
            if (Null(v)) return false;
            if (v is long || v is double || v is decimal || v is int) { r = Convert.ToDouble(v, Inv); return true; }
            return double.TryParse(Str(v).Trim(), NumberStyles.Float, Inv, out r);
        }

        public static string Part(object p)
        {
            string s = (Str(p) ?? "").Trim('"', '\'', ' ').ToLowerInvariant();
            switch (s)
            {
                case "yy": case "yyyy": return "year";
                case "qq": case "q": return "quarter";
                case "mm": case "m": return "month";
                case "dy": case "y": return "dayofyear";
                case "dd": case "d": return "day";
                case "wk": case "ww": return "week";
                case "dw": case "w": return "weekday";
                case "hh": return "hour";
                case "mi": case "n": return "minute";
                case "ss": case "s": return "second";
                case "ms": return "millisecond";
            }
            return s;
        }

        public static object DateAdd(object p, object n, object d)
        {
            DateTime dt; long k;
            if (!ToDate(d, out dt) || !ToLong(n, out k)) return null;
            switch (Part(p))
            {
                case "year": dt = dt.AddYears((int)k); break;
                case "quarter": dt = dt.AddMonths(3 * (int)k); break;
                case "month": dt = dt.AddMonths((int)k); break;
                case "week": dt = dt.AddDays(7 * k); break;
                case "hour": dt = dt.AddHours(k); break;
                case "minute": dt = dt.AddMinutes(k); break;
                case "second": dt = dt.AddSeconds(k); break;
                case "millisecond": dt = dt.AddMilliseconds(k); break;
                // An unrecognised datepart falls through to days here and in DatePart, where it
                // gives the day of the month; SQL Server rejects an unknown datepart with an
                // error.
                default: dt = dt.AddDays(k); break;
            }
            return Fmt(dt);
        }

        static long Units(DateTime d, long unit) { return d.Ticks / unit; }

        public static object DateDiff(object p, object a, object b)
        {
            DateTime x, y;
            if (!ToDate(a, out x) || !ToDate(b, out y)) return null;
            switch (Part(p))
            {
                case "year": return (long)(y.Year - x.Year);
                case "quarter": return (long)((y.Year - x.Year) * 4 + (y.Month - 1) / 3 - (x.Month - 1) / 3);
                case "month": return (long)((y.Year - x.Year) * 12 + y.Month - x.Month);
                case "week": return (long)((y.Date.AddDays(-(int)y.DayOfWeek) - x.Date.AddDays(-(int)x.DayOfWeek)).Days / 7);
                case "hour": return Units(y, TimeSpan.TicksPerHour) - Units(x, TimeSpan.TicksPerHour);
                case "minute": return Units(y, TimeSpan.TicksPerMinute) - Units(x, TimeSpan.TicksPerMinute);
                case "second": return Units(y, TimeSpan.TicksPerSecond) - Units(x, TimeSpan.TicksPerSecond);
                case "millisecond": return Units(y, TimeSpan.TicksPerMillisecond) - Units(x, TimeSpan.TicksPerMillisecond);
                default: return (long)(y.Date - x.Date).TotalDays;
            }
        }

        public static object DatePart(object p, object d)
        {
            DateTime dt;
            if (!ToDate(d, out dt)) return null;
            switch (Part(p))
            {
                case "year": return (long)dt.Year;
                case "quarter": return (long)((dt.Month - 1) / 3 + 1);
                case "month": return (long)dt.Month;
                case "dayofyear": return (long)dt.DayOfYear;
                case "week": return (long)((dt.DayOfYear - 1 + (int)new DateTime(dt.Year, 1, 1).DayOfWeek) / 7 + 1);
                // Sunday is always 1 here, and week numbering also starts on Sunday, whatever SET
                // DATEFIRST says; SQL Server's weekday and week depend on that setting.
                case "weekday": return (long)((int)dt.DayOfWeek + 1);
                case "hour": return (long)dt.Hour;
                case "minute": return (long)dt.Minute;
                case "second": return (long)dt.Second;
                case "millisecond": return (long)dt.Millisecond;
                default: return (long)dt.Day;
            }
        }

        public static object DateName(object p, object d)
        {
            DateTime dt;
            if (!ToDate(d, out dt)) return null;
            string part = Part(p);
            if (part == "month") return dt.ToString("MMMM", Inv);
            if (part == "weekday") return dt.ToString("dddd", Inv);
            return Str(DatePart(p, d));
        }

        static string Style(DateTime d, long style)
        {
            switch (style)
            {
                case 1: return d.ToString("MM/dd/yy", Inv);
                case 101: return d.ToString("MM/dd/yyyy", Inv);
                case 3: return d.ToString("dd/MM/yy", Inv);
                case 103: return d.ToString("dd/MM/yyyy", Inv);
                case 102: return d.ToString("yyyy.MM.dd", Inv);
                case 104: return d.ToString("dd.MM.yyyy", Inv);
                case 105: return d.ToString("dd-MM-yyyy", Inv);
                case 106: return d.ToString("dd MMM yyyy", Inv);
                case 108: case 8: return d.ToString("HH:mm:ss", Inv);
                case 110: return d.ToString("MM-dd-yyyy", Inv);
                case 111: return d.ToString("yyyy/MM/dd", Inv);
                case 112: return d.ToString("yyyyMMdd", Inv);
                case 120: case 20: return d.ToString("yyyy-MM-dd HH:mm:ss", Inv);
                case 121: case 21: case 25: return Fmt(d);
                case 23: return d.ToString("yyyy-MM-dd", Inv);
                case 126: return d.ToString("yyyy-MM-ddTHH:mm:ss.fff", Inv);
                // Unknown styles fall to this format without padding; SQL Server raises an error
                // for an invalid style, and its style 0 pads the day and the hour to two
                // characters.
                default: return d.ToString("MMM d yyyy h:mmtt", Inv);
            }
        }

        public static object Cast(object v, string type, object style)
        {
            if (Null(v)) return null;
            type = (type ?? "").Trim().ToLowerInvariant();
            int lp = type.IndexOf('('); string b = lp < 0 ? type : type.Substring(0, lp).Trim();
            int len = 0;
            if (lp > 0) int.TryParse(type.Substring(lp + 1).Split(',', ')')[0], out len);
            long n; double dbl; DateTime dt;
            switch (b)
            {
                case "char": case "varchar": case "nchar": case "nvarchar": case "text": case "ntext": case "sysname":
                    {
                        string s;
                        long st;
                        if (!Null(style) && ToLong(style, out st) && !(v is long) && !(v is double) && ToDate(v, out dt)) s = Style(dt, st);
                        else s = Str(v);
                        // A type with no length is never truncated here, whereas SQL Server's CAST
                        // or CONVERT to varchar without a length cuts the result at 30 characters.
                        if (len > 0 && s.Length > len) s = s.Substring(0, len);
                        return s;
                    }
                case "int": case "bigint": case "smallint": case "tinyint":
                    return ToLong(v, out n) ? (object)n : null;
                case "bit":
                    { string s = Str(v); if (s.Equals("true", StringComparison.OrdinalIgnoreCase)) return 1L; if (s.Equals("false", StringComparison.OrdinalIgnoreCase)) return 0L; return ToDouble(v, out dbl) ? (object)(dbl != 0 ? 1L : 0L) : null; }
                case "decimal": case "numeric": case "money": case "smallmoney": case "float": case "real":
                    // Precision and scale are ignored and a double is returned, so casting 1.567
                    // to decimal(10,2) gives 1.567, where SQL Server rounds it to 1.57.
                    return ToDouble(v, out dbl) ? (object)dbl : null;
                case "datetime": case "smalldatetime": case "datetime2": case "datetimeoffset":
                    return ToDate(v, out dt) ? Fmt(dt) : null;
                case "date":
                    // The result still carries a 00:00:00.000 time, while SQL Server's date type
                    // holds no time part.
                    return ToDate(v, out dt) ? Fmt(dt.Date) : null;
                case "varbinary": case "binary": case "image":
                    return v is string ? Encoding.UTF8.GetBytes((string)v) : v;
            }
            return v;
        }

        public static string ObjName(string s)
        {
            if (s == null) return null;
            string[] parts = s.Split('.');
            return parts[parts.Length - 1].Trim().Trim('[', ']', '"');
        }

        public static string TypeName(string decl)
        {
            if (string.IsNullOrEmpty(decl)) return "sql_variant";
            string d = decl.ToLowerInvariant(); int lp = d.IndexOf('(');
            d = (lp < 0 ? d : d.Substring(0, lp)).Trim();
            return d == "integer" ? "int" : d;
        }

        public static void Register()
        {
            foreach (var t in typeof(F).Assembly.GetTypes())
                if (t.IsSubclassOf(typeof(SqliteFunction)) && !t.IsAbstract) SqliteFunction.RegisterFunction(t);
        }
    }

    // An exception thrown back into native SQLite would take the process down; a failing conversion gives NULL.
    abstract class TF : SqliteFunction
    {
        protected abstract object Run(object[] a);
        public override object Invoke(object[] a) { try { return Run(a); } catch { return null; } }
    }

    [SqliteFunction(Name = "getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
    class FGetDate : TF { protected override object Run(object[] a) { return F.Now(); } }
    /// <summary>
    /// This returns the same millisecond text as getdate, while SQL Server's SYSDATETIME has a
    /// precision of 100 nanoseconds.
    /// </summary>
    [SqliteFunction(Name = "sysdatetime", Arguments = 0, FuncType = FunctionType.Scalar)]
    class FSysDate : TF { protected override object Run(object[] a) { return F.Now(); } }
    [SqliteFunction(Name = "getutcdate", Arguments = 0, FuncType = FunctionType.Scalar)]
    class FGetUtcDate : TF { protected override object Run(object[] a) { return F.Fmt(DateTime.UtcNow); } }
    [SqliteFunction(Name = "newid", Arguments = 0, FuncType = FunctionType.Scalar)]
    class FNewId : TF { protected override object Run(object[] a) { return Guid.NewGuid().ToString().ToUpperInvariant(); } }
    [SqliteFunction(Name = "len", Arguments = 1, FuncType = FunctionType.Scalar)]
    class FLen : TF { protected override object Run(object[] a) { string s = F.Str(a[0]); return s == null ? null : (object)(long)s.TrimEnd(' ').Length; } }
    /// <summary>
    /// Every non-binary value is counted as two bytes per character of its text. SQL Server counts
    /// varchar at one byte per character and numeric types by their storage size, for example 4 for
    /// int.
    /// </summary>
    [SqliteFunction(Name = "datalength", Arguments = 1, FuncType = FunctionType.Scalar)]
    class FDataLength : TF { protected override object Run(object[] a) { if (F.Null(a[0])) return null; var b = a[0] as byte[]; return (long)(b != null ? b.Length : 2 * F.Str(a[0]).Length); } }
    [SqliteFunction(Name = "charindex", Arguments = -1, FuncType = FunctionType.Scalar)]
    class FCharIndex : TF
    {
        protected override object Run(object[] a)
        {
            string n = F.Str(a[0]), h = F.Str(a[1]); long st = 1;
            if (n == null || h == null) return null;
            if (a.Length > 2) F.ToLong(a[2], out st);
            if (st < 1) st = 1;
            if (st > h.Length) return 0L;
            // An empty search string returns the start position here, where SQL Server's CHARINDEX
            // returns 0. The search always ignores case, while in SQL Server this depends on the
            // collation.
            return (long)(h.IndexOf(n, (int)st - 1, StringComparison.OrdinalIgnoreCase) + 1);
        }
    }
    /// <summary>
    /// A negative length gives an empty string here and in tsql_right, while SQL Server raises an
    /// invalid-length error.
    /// </summary>
    [SqliteFunction(Name = "tsql_left", Arguments = 2, FuncType = FunctionType.Scalar)]
    class FLeft : TF { protected override object Run(object[] a) { string s = F.Str(a[0]); long n; if (s == null || !F.ToLong(a[1], out n)) return null; return s.Substring(0, (int)Math.Max(0, Math.Min(n, s.Length))); } }
    [SqliteFunction(Name = "tsql_right", Arguments = 2, FuncType = FunctionType.Scalar)]
    class FRight : TF { protected override object Run(object[] a) { string s = F.Str(a[0]); long n; if (s == null || !F.ToLong(a[1], out n)) return null; n = Math.Max(0, Math.Min(n, s.Length)); return s.Substring(s.Length - (int)n); } }
    [SqliteFunction(Name = "dateadd", Arguments = 3, FuncType = FunctionType.Scalar)]
    class FDateAdd : TF { protected override object Run(object[] a) { return F.DateAdd(a[0], a[1], a[2]); } }
    [SqliteFunction(Name = "datediff", Arguments = 3, FuncType = FunctionType.Scalar)]
    class FDateDiff : TF { protected override object Run(object[] a) { return F.DateDiff(a[0], a[1], a[2]); } }
    [SqliteFunction(Name = "datepart", Arguments = 2, FuncType = FunctionType.Scalar)]
    class FDatePart : TF { protected override object Run(object[] a) { return F.DatePart(a[0], a[1]); } }
    [SqliteFunction(Name = "datename", Arguments = 2, FuncType = FunctionType.Scalar)]
    class FDateName : TF { protected override object Run(object[] a) { return F.DateName(a[0], a[1]); } }
    [SqliteFunction(Name = "year", Arguments = 1, FuncType = FunctionType.Scalar)]
    class FYear : TF { protected override object Run(object[] a) { return F.DatePart("year", a[0]); } }
    [SqliteFunction(Name = "month", Arguments = 1, FuncType = FunctionType.Scalar)]
    class FMonth : TF { protected override object Run(object[] a) { return F.DatePart("month", a[0]); } }
    [SqliteFunction(Name = "day", Arguments = 1, FuncType = FunctionType.Scalar)]
    class FDay : TF { protected override object Run(object[] a) { return F.DatePart("day", a[0]); } }
    [SqliteFunction(Name = "tsql_cast", Arguments = -1, FuncType = FunctionType.Scalar)]
    class FCast : TF { protected override object Run(object[] a) { return F.Cast(a[0], F.Str(a[1]), a.Length > 2 ? a[2] : null); } }
    [SqliteFunction(Name = "tsql_objname", Arguments = 1, FuncType = FunctionType.Scalar)]
    class FObjName : TF { protected override object Run(object[] a) { return F.ObjName(F.Str(a[0])); } }
    [SqliteFunction(Name = "tsql_typename", Arguments = 1, FuncType = FunctionType.Scalar)]
    class FTypeName : TF { protected override object Run(object[] a) { return F.TypeName(F.Str(a[0])); } }
    [SqliteFunction(Name = "serverproperty", Arguments = 1, FuncType = FunctionType.Scalar)]
    class FServerProperty : TF
    {
        protected override object Run(object[] a)
        {
            switch ((F.Str(a[0]) ?? "").ToLowerInvariant())
            {
                // Only this property answers, and it answers with a fixed string. SQL Server
                // reports its actual edition and answers many other property names, which all give
                // NULL here.
                case "edition": return "Standard Edition";
            }
            return null;
        }
    }
    /// <summary>
    /// A negative count gives an empty string here and in space, where SQL Server returns NULL.
    /// </summary>
    [SqliteFunction(Name = "replicate", Arguments = 2, FuncType = FunctionType.Scalar)]
    class FReplicate : TF { protected override object Run(object[] a) { string s = F.Str(a[0]); long n; if (s == null || !F.ToLong(a[1], out n)) return null; var sb = new StringBuilder(); for (long i = 0; i < n; i++) sb.Append(s); return sb.ToString(); } }
    [SqliteFunction(Name = "space", Arguments = 1, FuncType = FunctionType.Scalar)]
    class FSpace : TF { protected override object Run(object[] a) { long n; return F.ToLong(a[0], out n) ? new string(' ', (int)Math.Max(0, n)) : null; } }
    /// <summary>
    /// Only text that a double can be parsed from counts. SQL Server's ISNUMERIC also returns 1 for
    /// currency text such as "$" or "$12".
    /// </summary>
    [SqliteFunction(Name = "isnumeric", Arguments = 1, FuncType = FunctionType.Scalar)]
    class FIsNumeric : TF { protected override object Run(object[] a) { double d; return F.ToDouble(a[0], out d) ? 1L : 0L; } }
    // T-SQL LIKE (%, _, [abc], [a-z], [^x], case-insensitive); SQLite sends the LIKE operator here.
    [SqliteFunction(Name = "like", Arguments = 2, FuncType = FunctionType.Scalar)]
    class FLike : TF
    {
        static readonly System.Collections.Concurrent.ConcurrentDictionary<string, System.Text.RegularExpressions.Regex> Cache =
            new System.Collections.Concurrent.ConcurrentDictionary<string, System.Text.RegularExpressions.Regex>();

        internal static System.Text.RegularExpressions.Regex Build(string p, char esc)
        {
            var sb = new StringBuilder("^");
            for (int i = 0; i < p.Length; i++)
            {
                char c = p[i];
                if (c == esc && i + 1 < p.Length) { sb.Append(System.Text.RegularExpressions.Regex.Escape(p[++i].ToString())); continue; }
                if (c == '%') sb.Append(".*");
                else if (c == '_') sb.Append('.');
                else if (c == '[' && p.IndexOf(']', i + 1) > i + 1 || (c == '[' && i + 2 < p.Length && p[i + 1] == ']'))
                {
                    int end = p.IndexOf(']', i + 2);
                    if (end < 0) { sb.Append("\\["); continue; }
                    string body = p.Substring(i + 1, end - i - 1);
                    bool neg = body.StartsWith("^"); if (neg) body = body.Substring(1);
                    sb.Append('[').Append(neg ? "^" : "").Append(body.Replace("\\", "\\\\").Replace("[", "\\[").Replace("]", "\\]")).Append(']');
                    i = end;
                }
                else sb.Append(System.Text.RegularExpressions.Regex.Escape(c.ToString()));
            }
            return new System.Text.RegularExpressions.Regex(sb.Append('$').ToString(),
                System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
        }

        protected override object Run(object[] a)
        {
            string p = F.Str(a[0]), v = F.Str(a[1]);
            if (p == null || v == null) return null;
            string e = a.Length > 2 ? F.Str(a[2]) : null;
            char esc = string.IsNullOrEmpty(e) ? '\0' : e[0];
            var rx = Cache.GetOrAdd(esc + p, k => Build(p, esc));
            return rx.IsMatch(v) ? 1L : 0L;
        }
    }
    [SqliteFunction(Name = "like", Arguments = 3, FuncType = FunctionType.Scalar)]
    class FLikeEscape : FLike { }
    [SqliteFunction(Name = "floor", Arguments = 1, FuncType = FunctionType.Scalar)]
    class FFloor : TF { protected override object Run(object[] a) { double d; if (!F.ToDouble(a[0], out d)) return null; return a[0] is long ? a[0] : Math.Floor(d); } }
    [SqliteFunction(Name = "ceiling", Arguments = 1, FuncType = FunctionType.Scalar)]
    class FCeiling : TF { protected override object Run(object[] a) { double d; if (!F.ToDouble(a[0], out d)) return null; return a[0] is long ? a[0] : Math.Ceiling(d); } }
}
