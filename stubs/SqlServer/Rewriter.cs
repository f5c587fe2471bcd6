// Stand-in for Microsoft SQL Server: T-SQL lexer, statement splitter and the rewrite of the T-SQL dialect
// the project uses into SQLite ([names], TOP n, string +, ISNULL, CONVERT/CAST, DATEADD parts, LEFT/RIGHT,
// OBJECT_ID, catalog names, @@IDENTITY, ...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// Tokenizes T-SQL, splits the tokens into statements and IF/WHILE/BEGIN block nodes, and turns
    /// each statement's tokens into SQLite text. Lexer.Lex feeds Parser.Parse, and the tokens of
    /// each StmtNode go to Rewriter.Sql. Rewriter.Sql first drops dbo. prefixes, joins catalog
    /// names into one identifier and wraps chained JOINs in parentheses. It then emits the text and
    /// collects the parameter names it made. The rewriter asks IRewriteCtx which columns and
    /// variables hold strings, so that string + becomes ||.
    /// </summary>
    enum TK { Id, QId, Str, Num, Var, Op, LP, RP, Comma, Semi, Dot, Blob }

    class Tok
    {
        public TK K; public string T;
        public Tok(TK k, string t) { K = k; T = t; }
        public bool Is(string kw) { return K == TK.Id && string.Equals(T, kw, StringComparison.OrdinalIgnoreCase); }
        public bool IsName { get { return K == TK.Id || K == TK.QId; } }
        public string U { get { return T.ToUpperInvariant(); } }
        public override string ToString() { return T; }
    }

    static class Lexer
    {
        public static List<Tok> Lex(string s)
        {
            var r = new List<Tok>(); int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && s[i + 1] == '*')
                {
                    int depth = 0;
                    while (i < n)
                    {
                        if (i + 1 < n && s[i] == '/' && s[i + 1] == '*') { depth++; i += 2; }
                        else if (i + 1 < n && s[i] == '*' && s[i + 1] == '/') { depth--; i += 2; if (depth == 0) break; }
                        else i++;
                    }
                    continue;
                }
                if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    var sb = new StringBuilder(); i++;
                    while (i < n) { if (s[i] == '\'') { if (i + 1 < n && s[i + 1] == '\'') { sb.Append('\''); i += 2; continue; } i++; break; } sb.Append(s[i++]); }
                    r.Add(new Tok(TK.Str, sb.ToString())); continue;
                }
                if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"'; var sb = new StringBuilder(); i++;
                    while (i < n) { if (s[i] == close) { if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i += 2; continue; } i++; break; } sb.Append(s[i++]); }
                    r.Add(new Tok(TK.QId, sb.ToString())); continue;
                }
                if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
                {
                    int st = i + 2; i = st; while (i < n && Uri.IsHexDigit(s[i])) i++;
                    r.Add(new Tok(TK.Blob, s.Substring(st, i - st))); continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    int st = i;
                    while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || s[i + 1] == '-' || s[i + 1] == '+')) { i += 2; while (i < n && char.IsDigit(s[i])) i++; }
                    r.Add(new Tok(TK.Num, s.Substring(st, i - st))); continue;
                }
                if (c == '@' || char.IsLetter(c) || c == '_' || c == '#')
                {
                    int st = i; i++;
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                    string w = s.Substring(st, i - st);
                    r.Add(new Tok(c == '@' ? TK.Var : TK.Id, w)); continue;
                }
                switch (c)
                {
                    case '(': r.Add(new Tok(TK.LP, "(")); i++; continue;
                    case ')': r.Add(new Tok(TK.RP, ")")); i++; continue;
                    case ',': r.Add(new Tok(TK.Comma, ",")); i++; continue;
                    case ';': r.Add(new Tok(TK.Semi, ";")); i++; continue;
                    case '.': r.Add(new Tok(TK.Dot, ".")); i++; continue;
                }
                string two = i + 1 < n ? s.Substring(i, 2) : "";
                if (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "!<" || two == "!>" || two == "||" || two == "+=" || two == "-=" || two == "==")
                { r.Add(new Tok(TK.Op, two)); i += 2; continue; }
                r.Add(new Tok(TK.Op, c.ToString())); i++;
            }
            return r;
        }

        // Token text back to T-SQL (used to keep procedure bodies).
        public static string Join(List<Tok> t)
        {
            var sb = new StringBuilder();
            foreach (var k in t)
            {
                if (sb.Length > 0 && k.K != TK.Dot && k.K != TK.Comma && sb[sb.Length - 1] != '.') sb.Append(' ');
                switch (k.K)
                {
                    case TK.Str: sb.Append("N'").Append(k.T.Replace("'", "''")).Append('\''); break;
                    case TK.QId: sb.Append('[').Append(k.T.Replace("]", "]]")).Append(']'); break;
                    case TK.Blob: sb.Append("0x").Append(k.T); break;
                    default: sb.Append(k.T); break;
                }
            }
            return sb.ToString();
        }

        public static int Match(List<Tok> t, int lp)
        {
            int d = 0;
            for (int i = lp; i < t.Count; i++)
            {
                if (t[i].K == TK.LP) d++;
                else if (t[i].K == TK.RP && --d == 0) return i;
            }
            throw new SqlError("Incorrect syntax: unbalanced parentheses.", 102);
        }
    }

    abstract class Node { }
    class StmtNode : Node { public List<Tok> T; }
    class BlockNode : Node { public List<Node> Body = new List<Node>(); }
    class IfNode : Node { public List<Tok> Cond; public Node Then, Else; }
    class WhileNode : Node { public List<Tok> Cond; public Node Body; }

    // Splits T-SQL into statements and control-flow blocks.
    class Parser
    {
        List<Tok> t; int p;
        static readonly HashSet<string> Starters = new HashSet<string> { "SELECT", "INSERT", "UPDATE", "DELETE", "DECLARE", "SET", "IF", "ELSE", "BEGIN", "END", "RETURN", "EXEC", "EXECUTE", "WHILE", "PRINT", "CREATE", "DROP", "ALTER", "TRUNCATE", "DBCC", "USE", "COMMIT", "ROLLBACK", "RAISERROR", "BREAK", "CONTINUE", "GO" };

        public static List<Node> Parse(List<Tok> toks)
        {
            var ps = new Parser { t = toks }; var list = new List<Node>();
            while (ps.Skip()) list.Add(ps.Stmt());
            return list;
        }

        bool Skip() { while (p < t.Count && (t[p].K == TK.Semi || t[p].Is("GO"))) p++; return p < t.Count; }
        bool Peek(int o, string kw) { return p + o < t.Count && t[p + o].Is(kw); }

        Node Stmt()
        {
            var k = t[p];
            if (k.Is("IF") || k.Is("WHILE"))
            {
                p++; var cond = Until(); Skip();
                if (p >= t.Count) throw new SqlError("Incorrect syntax near the end of the batch.", 102);
                var body = Stmt();
                if (k.Is("WHILE")) return new WhileNode { Cond = cond, Body = body };
                var n = new IfNode { Cond = cond, Then = body };
                int save = p; Skip();
                if (p < t.Count && t[p].Is("ELSE")) { p++; Skip(); n.Else = Stmt(); } else p = save;
                return n;
            }
            if (k.Is("BEGIN") && !Peek(1, "TRAN") && !Peek(1, "TRANSACTION") && !Peek(1, "DISTRIBUTED"))
            {
                p++;
                // SQL Server runs BEGIN TRY ... BEGIN CATCH blocks, but this stub rejects them
                // with error 102.
                if (Peek(0, "TRY") || Peek(0, "CATCH")) throw new SqlError("TRY/CATCH is not supported by this server.", 102);
                var b = new BlockNode();
                while (Skip() && !t[p].Is("END")) b.Body.Add(Stmt());
                p++;
                return b;
            }
            if ((k.Is("CREATE") || k.Is("ALTER")) && (Peek(1, "PROC") || Peek(1, "PROCEDURE") || Peek(1, "FUNCTION") || Peek(1, "TRIGGER")))
            {
                var all = t.GetRange(p, t.Count - p); p = t.Count;
                return new StmtNode { T = all };
            }
            return new StmtNode { T = Until() };
        }

        List<Tok> Until()
        {
            var cur = new List<Tok>(); int depth = 0, cas = 0; bool selVal = false, set = false;
            while (p < t.Count)
            {
                var k = t[p];
                if (depth == 0 && cas == 0)
                {
                    if (k.K == TK.Semi) break;
                    if (cur.Count > 0 && Boundary(k, cur, selVal, set)) break;
                }
                if (k.K == TK.LP) depth++;
                else if (k.K == TK.RP) depth--;
                else if (k.Is("CASE")) cas++;
                else if (k.Is("END") && cas > 0) cas--;
                if (depth == 0 && (k.Is("SELECT") || k.Is("VALUES") || k.Is("EXEC") || k.Is("EXECUTE"))) selVal = true;
                if (depth == 0 && k.Is("SET")) set = true;
                cur.Add(k); p++;
            }
            return cur;
        }

        static bool Boundary(Tok k, List<Tok> cur, bool selVal, bool set)
        {
            if (k.K != TK.Id || !Starters.Contains(k.U)) return false;
            string first = cur[0].K == TK.Id ? cur[0].U : "", u = k.U;
            var prev = cur[cur.Count - 1]; string pu = prev.K == TK.Id ? prev.U : "";
            if (prev.K == TK.Dot) return false;
            switch (u)
            {
                case "SELECT":
                    if (pu == "UNION" || pu == "ALL" || pu == "EXCEPT" || pu == "INTERSECT" || pu == "FOR") return false;
                    if ((first == "INSERT" || first == "WITH") && !selVal) return false;
                    if ((first == "CREATE" || first == "ALTER") && pu == "AS") return false;
                    return true;
                case "EXEC": case "EXECUTE": return !(first == "INSERT" && !selVal);
                case "SET": return !(first == "UPDATE" && !set) && pu != "DELETE" && pu != "UPDATE";
                case "UPDATE": case "DELETE": return pu != "ON" && pu != "FOR";
                case "IF": return pu != "TABLE" && pu != "VIEW" && pu != "PROCEDURE" && pu != "PROC" && pu != "INDEX" && pu != "FUNCTION" && pu != "TRIGGER";
                case "DROP": case "ALTER": case "CREATE": return first != "ALTER" || u == "CREATE";
                case "INSERT": return pu != "FOR" && prev.K != TK.Comma;
            }
            return true;
        }
    }

    interface IRewriteCtx
    {
        bool IsTextCol(string table, string col);
        bool IsStrVar(string name);
        string Db { get; }
        int TranCount { get; }
    }

    // Emits SQLite text for a token range.
    class Rewriter
    {
        List<Tok> t; IRewriteCtx ctx;
        public HashSet<string> Params = new HashSet<string>();
        static readonly HashSet<string> Kw = new HashSet<string> { "SELECT", "FROM", "WHERE", "AND", "OR", "NOT", "AS", "ON", "JOIN", "INNER", "LEFT", "RIGHT", "OUTER", "CROSS", "FULL", "GROUP", "BY", "ORDER", "HAVING", "UNION", "ALL", "DISTINCT", "TOP", "LIKE", "IN", "IS", "BETWEEN", "CASE", "WHEN", "THEN", "ELSE", "END", "SET", "VALUES", "INTO", "UPDATE", "DELETE", "INSERT", "EXISTS", "ASC", "DESC", "WITH", "OVER", "PARTITION", "ESCAPE", "PERCENT", "RETURN", "COLLATE" };
        static readonly HashSet<string> StrFuncs = new HashSet<string> { "SUBSTRING", "SUBSTR", "LEFT", "RIGHT", "UPPER", "LOWER", "LTRIM", "RTRIM", "REPLACE", "STR", "REPLICATE", "SPACE", "DATENAME", "CHAR", "NCHAR", "QUOTENAME", "STUFF", "TRIM", "CONCAT" };

        public Rewriter(List<Tok> toks, IRewriteCtx c) { t = Prep(toks); ctx = c; }

        public static string Sql(List<Tok> toks, IRewriteCtx c, out HashSet<string> ps)
        {
            var r = new Rewriter(toks, c); var sb = new StringBuilder();
            r.Emit(sb, 0, r.t.Count); ps = r.Params; return sb.ToString();
        }

        // dbo. prefixes, catalog names (INFORMATION_SCHEMA.X, sys.x).
        static List<Tok> Prep(List<Tok> src)
        {
            var r = new List<Tok>();
            for (int i = 0; i < src.Count; i++)
            {
                var k = src[i];
                bool dotNext = i + 2 < src.Count && src[i + 1].K == TK.Dot && src[i + 2].IsName;
                if (k.IsName && dotNext && (k.T.Equals("dbo", StringComparison.OrdinalIgnoreCase)) && (r.Count == 0 || r[r.Count - 1].K != TK.Dot)) { i++; continue; }
                if (k.IsName && dotNext && (k.T.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) || k.T.Equals("sys", StringComparison.OrdinalIgnoreCase)))
                {
                    r.Add(new Tok(TK.Id, k.T.ToLowerInvariant() + "_" + src[i + 2].T.ToLowerInvariant())); i += 2; continue;
                }
                r.Add(k);
            }
            return NestJoins(r);
        }

        // A JOIN B JOIN C ON x ON y (nested ON, valid T-SQL) -> A JOIN (B JOIN C ON x) ON y
        static List<Tok> NestJoins(List<Tok> t)
        {
            var stacks = new Dictionary<int, List<int[]>>(); var ins = new List<int[]>(); int d = 0;
            Func<List<int[]>> st = () => { List<int[]> l; if (!stacks.TryGetValue(d, out l)) stacks[d] = l = new List<int[]>(); return l; };
            for (int i = 0; i < t.Count; i++)
            {
                var k = t[i];
                if (k.K == TK.LP) { d++; st().Clear(); }
                else if (k.K == TK.RP) { st().Clear(); d--; }
                else if (k.Is("JOIN")) { var l = st(); if (l.Count > 0) l[l.Count - 1][1] = 1; l.Add(new[] { i + 1, 0 }); }
                else if (k.Is("ON") && st().Count > 0)
                {
                    var l = st(); var e = l[l.Count - 1]; l.RemoveAt(l.Count - 1);
                    if (e[1] == 1) { ins.Add(new[] { e[0], 0 }); ins.Add(new[] { i, 1 }); }
                }
                else if (k.Is("WHERE") || k.Is("GROUP") || k.Is("ORDER") || k.Is("UNION") || k.Is("SELECT") || k.Is("CROSS") || k.Is("USING")) st().Clear();
            }
            if (ins.Count == 0) return t;
            var r = new List<Tok>(t);
            foreach (var x in ins.OrderByDescending(x => x[0]).ThenBy(x => x[1])) r.Insert(x[0], x[1] == 0 ? new Tok(TK.LP, "(") : new Tok(TK.RP, ")"));
            return r;
        }

        public static string Q(string name) { return "\"" + name.Replace("\"", "\"\"") + "\""; }
        public static string Lit(string s) { return "'" + s.Replace("'", "''") + "'"; }
        public static string ParamName(string v) { var sb = new StringBuilder("@"); foreach (char c in v.Substring(1).ToLowerInvariant()) sb.Append(char.IsLetterOrDigit(c) ? c : '_'); return sb.ToString(); }

        static void Sp(StringBuilder sb) { if (sb.Length > 0 && sb[sb.Length - 1] != ' ' && sb[sb.Length - 1] != '(' && sb[sb.Length - 1] != '.') sb.Append(' '); }

        List<int[]> Args(int a, int b)
        {
            var r = new List<int[]>(); int st = a, d = 0;
            for (int i = a; i < b; i++)
            {
                if (t[i].K == TK.LP) d++; else if (t[i].K == TK.RP) d--;
                else if (t[i].K == TK.Comma && d == 0) { r.Add(new[] { st, i }); st = i + 1; }
            }
            if (b > a) r.Add(new[] { st, b });
            return r;
        }

        string Sub(int a, int b) { var sb = new StringBuilder(); Emit(sb, a, b); return sb.ToString(); }

        string Text(int a, int b) { var sb = new StringBuilder(); for (int i = a; i < b; i++) sb.Append(t[i].T); return sb.ToString(); }

        // End of the unit starting at i (exclusive), or -1 when t[i] is not an operand.
        int UnitEnd(int i, int b)
        {
            var k = t[i];
            if (k.K == TK.LP) return Lexer.Match(t, i) + 1;
            if (k.K == TK.Str || k.K == TK.Num || k.K == TK.Var || k.K == TK.Blob) return i + 1;
            if (k.Is("CASE"))
            {
                int d = 0;
                for (int j = i; j < b; j++) { if (t[j].Is("CASE")) d++; else if (t[j].Is("END") && --d == 0) return j + 1; }
                return b;
            }
            if (k.IsName && !(k.K == TK.Id && Kw.Contains(k.U)))
            {
                int j = i + 1;
                while (j + 1 < b && t[j].K == TK.Dot && t[j + 1].IsName) j += 2;
                if (j < b && t[j].K == TK.LP) return Lexer.Match(t, j) + 1;
                return j;
            }
            return -1;
        }

        bool UnitIsStr(int a, int e)
        {
            var k = t[a];
            if (k.K == TK.Str) return true;
            if (k.K == TK.Var) return ctx.IsStrVar(k.T);
            if (k.K == TK.LP) return RangeIsStr(a + 1, e - 1);
            if (k.Is("CASE"))
            {
                for (int j = a; j < e - 1; j++) if ((t[j].Is("THEN") || t[j].Is("ELSE")) && t[j + 1].K == TK.Str) return true;
                return false;
            }
            if (t[e - 1].K == TK.RP)
            {
                string f = k.U;
                int lp = a + 1; while (t[lp].K != TK.LP) lp++;
                if (StrFuncs.Contains(f)) return true;
                if (f == "CAST" || f == "CONVERT") { string s = Text(lp, e).ToLowerInvariant(); return s.Contains("char") || s.Contains("text"); }
                if (f == "ISNULL" || f == "COALESCE" || f == "IFNULL" || f == "NULLIF") return Args(lp + 1, e - 1).Any(x => RangeIsStr(x[0], x[1]));
                return false;
            }
            if (e - a >= 3) return ctx.IsTextCol(t[e - 3].T, t[e - 1].T);
            return ctx.IsTextCol(null, k.T);
        }

        bool RangeIsStr(int a, int b)
        {
            if (a >= b) return false;
            if (t[a].Is("SELECT")) return false;
            int e = UnitEnd(a, b);
            if (e == b) return UnitIsStr(a, e);
            return StrPluses(a, b).Count > 0;
        }

        // Indices of '+' tokens that join strings, at the top level of [a, b).
        HashSet<int> StrPluses(int a, int b)
        {
            var res = new HashSet<int>(); int i = a;
            while (i < b)
            {
                int e = UnitEnd(i, b);
                if (e < 0) { i++; continue; }
                var units = new List<int[]> { new[] { i, e } }; var plus = new List<int>();
                int j = e;
                while (j + 1 < b && t[j].K == TK.Op && t[j].T == "+")
                {
                    int ue = UnitEnd(j + 1, b);
                    if (ue < 0) break;
                    plus.Add(j); units.Add(new[] { j + 1, ue }); j = ue;
                }
                if (plus.Count > 0 && units.Any(u => UnitIsStr(u[0], u[1]))) foreach (int x in plus) res.Add(x);
                i = j;
            }
            return res;
        }

        public void Emit(StringBuilder sb, int a, int b)
        {
            var plus = StrPluses(a, b);
            string limit = null;
            for (int i = a; i < b; i++)
            {
                var k = t[i];
                if (k.Is("SELECT") && i + 1 < b)
                {
                    Sp(sb); sb.Append("SELECT");
                    int j = i + 1;
                    if (t[j].Is("DISTINCT") || t[j].Is("ALL")) { sb.Append(' ').Append(t[j].T); j++; }
                    if (j < b && t[j].Is("TOP"))
                    {
                        j++; string n;
                        if (t[j].K == TK.LP) { int m = Lexer.Match(t, j); n = "(" + Sub(j + 1, m) + ")"; j = m + 1; }
                        else { n = t[j].K == TK.Var ? Sub(j, j + 1) : t[j].T; j++; }
                        // In SQL Server, TOP n PERCENT returns that share of the rows; here no
                        // limit is set for it, so every row comes back.
                        bool pct = j < b && t[j].Is("PERCENT"); if (pct) j++;
                        // WITH TIES is skipped here, so rows that tie with the last row are not
                        // added as SQL Server would add them.
                        if (j + 1 < b && t[j].Is("WITH") && t[j + 1].Is("TIES")) j += 2;
                        if (!pct) limit = n;
                    }
                    i = j - 1; continue;
                }
                if (k.K == TK.LP)
                {
                    int m = Lexer.Match(t, i);
                    Sp(sb); sb.Append('('); Emit(sb, i + 1, m); sb.Append(')'); i = m; continue;
                }
                if (k.K == TK.Id && i + 1 < b && t[i + 1].K == TK.LP && (i == a || t[i - 1].K != TK.Dot))
                {
                    int m = Lexer.Match(t, i + 1);
                    Sp(sb); Func(sb, k.U, i + 2, m); i = m; continue;
                }
                switch (k.K)
                {
                    case TK.QId: Sp(sb); sb.Append(Q(k.T)); break;
                    case TK.Str: Sp(sb); sb.Append(Lit(k.T)); break;
                    case TK.Blob: Sp(sb); sb.Append("X'").Append(k.T.Length % 2 == 1 ? "0" + k.T : k.T).Append('\''); break;
                    case TK.Dot: sb.Append('.'); break;
                    case TK.Comma: sb.Append(','); break;
                    case TK.Semi: sb.Append(';'); break;
                    case TK.Var: Sp(sb); sb.Append(Var(k.T)); break;
                    case TK.Op:
                        Sp(sb);
                        sb.Append(k.T == "+" && plus.Contains(i) ? "||" : k.T == "!<" ? ">=" : k.T == "!>" ? "<=" : k.T);
                        break;
                    case TK.Id:
                        Sp(sb);
                        if (k.Is("CURRENT_TIMESTAMP")) sb.Append("getdate()");
                        else if (k.T.IndexOf('#') >= 0 || k.T.IndexOf('$') >= 0) sb.Append(Q(k.T));
                        else sb.Append(k.T);
                        break;
                    default: Sp(sb); sb.Append(k.T); break;
                }
            }
            if (limit != null) sb.Append(" LIMIT ").Append(limit);
        }

        string Var(string v)
        {
            switch (v.ToUpperInvariant())
            {
                case "@@IDENTITY": return "last_insert_rowid()";
                // @@ERROR is always 0 in this stub, while SQL Server gives the error number of the
                // last statement.
                case "@@ERROR": return "0";
                case "@@TRANCOUNT": return ctx.TranCount.ToString();
                // @@FETCH_STATUS is fixed at -1 here, while SQL Server gives 0 after a successful
                // FETCH.
                case "@@FETCH_STATUS": return "-1";
            }
            string p = ParamName(v.StartsWith("@@") ? "@__" + v.Substring(2) : v);
            Params.Add(p); return p;
        }

        void Func(StringBuilder sb, string f, int a, int b)
        {
            var args = Args(a, b);
            switch (f)
            {
                case "ISNULL": sb.Append("ifnull(").Append(Sub(a, b)).Append(')'); return;
                case "LEFT": case "RIGHT": sb.Append("tsql_").Append(f.ToLowerInvariant()).Append('(').Append(Sub(a, b)).Append(')'); return;
                case "SCOPE_IDENTITY": sb.Append("last_insert_rowid()"); return;
                case "COUNT_BIG": sb.Append("count(").Append(Sub(a, b)).Append(')'); return;
                // DB_NAME ignores any database id argument and always names the current database,
                // unlike SQL Server, which names the database with that id.
                case "DB_NAME": sb.Append(Lit(ctx.Db)); return;
                // These always give 'dbo' and ignore their arguments, while SQL Server returns the
                // actual user, login or schema name.
                case "USER_NAME": case "SUSER_SNAME": case "SUSER_NAME": case "SCHEMA_NAME": sb.Append("'dbo'"); return;
                case "IDENT_CURRENT": sb.Append("(SELECT seq FROM sqlite_sequence WHERE name = tsql_objname(").Append(Sub(a, b)).Append("))"); return;
                // Only the first argument is used, so an object-type second argument is ignored
                // here, while SQL Server's OBJECT_ID matches on it.
                case "OBJECT_ID": sb.Append("(SELECT id FROM sysobjects WHERE name = tsql_objname(").Append(Sub(args[0][0], args[0][1])).Append("))"); return;
                case "OBJECT_NAME": sb.Append("(SELECT name FROM sysobjects WHERE id = (").Append(Sub(args[0][0], args[0][1])).Append("))"); return;
                case "COL_NAME": sb.Append("(SELECT name FROM syscolumns WHERE id = (").Append(Sub(args[0][0], args[0][1])).Append(") AND colid = (").Append(Sub(args[1][0], args[1][1])).Append("))"); return;
                case "DATEADD": case "DATEDIFF": case "DATEPART": case "DATENAME":
                    sb.Append(f.ToLowerInvariant()).Append('(');
                    for (int i = 0; i < args.Count; i++)
                    {
                        if (i > 0) sb.Append(", ");
                        if (i == 0 && args[0][1] - args[0][0] == 1 && t[args[0][0]].IsName) sb.Append(Lit(t[args[0][0]].T.ToLowerInvariant()));
                        else sb.Append(Sub(args[i][0], args[i][1]));
                    }
                    sb.Append(')'); return;
                case "CONVERT":
                    sb.Append("tsql_cast(").Append(Sub(args[1][0], args[1][1])).Append(", ").Append(Lit(Text(args[0][0], args[0][1]).ToLowerInvariant()));
                    if (args.Count > 2) sb.Append(", ").Append(Sub(args[2][0], args[2][1]));
                    sb.Append(')'); return;
                case "CAST":
                    {
                        int asAt = -1, d = 0;
                        for (int i = a; i < b; i++) { if (t[i].K == TK.LP) d++; else if (t[i].K == TK.RP) d--; else if (d == 0 && t[i].Is("AS")) asAt = i; }
                        if (asAt < 0) break;
                        sb.Append("tsql_cast(").Append(Sub(a, asAt)).Append(", ").Append(Lit(Text(asAt + 1, b).ToLowerInvariant())).Append(')'); return;
                    }
            }
            sb.Append(t[a - 2].T).Append('(').Append(Sub(a, b)).Append(')');
        }
    }
}
