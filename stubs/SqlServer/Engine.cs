// Stand-in for Microsoft SQL Server: one session's interpreter. Runs T-SQL batches, RPC calls
// (sp_executesql, stored procedures by name with OUTPUT parameters and return status) and transactions on
// a SQLite file per database (DataDir/<Initial Catalog>.db); keeps procedures in the table __procs and turns
// SQLite rows into typed TDS result sets using the declared column types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    class ReturnSignal : Exception { public object Value; }
    class LoopSignal : Exception { public bool Break; }

    class ProcDef
    {
        public List<string[]> Params = new List<string[]>();   // name, type, default (T-SQL text or null), "out"/""
        public List<List<Tok>> Defaults = new List<List<Tok>>();
        public List<Node> Body;
    }

    class Engine : IRewriteCtx, IDisposable
    {
        SqliteConnection conn; string db; int tran; bool nocount, fmtOnly, inProc;
        Dictionary<string, object> vars = new Dictionary<string, object>();
        Dictionary<string, string> varTypes = new Dictionary<string, string>();
        Dictionary<string, Dictionary<string, string>> tables; long schemaVersion = -1;
        Dictionary<string, bool> textCols;
        Tw w;

        string loginDb;

        public Engine(string name) { Open(name); loginDb = name; }

        public string Db { get { return db; } }
        public int TranCount { get { return tran; } }

        void Open(string name)
        {
            // Only letters, digits, '_', '-', '.' and space are accepted, with error 911
            // otherwise; a valid name with no file yet opens as a new, empty database, where SQL
            // Server reports that the database does not exist.
            if (!Regex.IsMatch(name, @"^[A-Za-z0-9_\-\. ]+$")) throw new SqlError("Invalid database name '" + name + "'.", 911);
            var c = new SqliteConnection("Data Source=" + Path.Combine(Program.DataDir, name.ToLowerInvariant() + ".db") + ";Version=3;Journal Mode=Default;");   // Default: Open() must not reset WAL
            c.Open();
            if (conn != null) conn.Dispose();
            conn = c; db = name; tables = null; schemaVersion = -1;
            Raw("PRAGMA busy_timeout=30000");
            // writes only on first use of the file, so opening a session never waits for another's lock
            using (var q = conn.CreateCommand())
            {
                q.CommandText = "PRAGMA journal_mode";
                if (!"wal".Equals(Convert.ToString(q.ExecuteScalar()), StringComparison.OrdinalIgnoreCase)) Raw("PRAGMA journal_mode=WAL");
                q.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE name = '__procs'";
                if (Convert.ToInt64(q.ExecuteScalar()) == 0) Raw("CREATE TABLE IF NOT EXISTS __procs (name TEXT PRIMARY KEY COLLATE NOCASE, body TEXT)");
            }
            Raw(@"CREATE TEMP VIEW sysobjects AS SELECT name COLLATE NOCASE AS name, rowid AS id, CASE type WHEN 'table' THEN 'U' ELSE 'V' END COLLATE NOCASE AS xtype,
                  CASE type WHEN 'table' THEN 'U' ELSE 'V' END COLLATE NOCASE AS type, 1 AS uid FROM main.sqlite_master
                  WHERE type IN ('table','view') AND name NOT LIKE 'sqlite%' AND name NOT LIKE '\_\_%' ESCAPE '\'
                  UNION ALL SELECT name, 1000000 + rowid, 'P', 'P', 1 FROM main.__procs");
            Raw(@"CREATE TEMP VIEW sys_objects AS SELECT name, id AS object_id, type, CASE type WHEN 'U' THEN 'USER_TABLE'
                  WHEN 'V' THEN 'VIEW' ELSE 'SQL_STORED_PROCEDURE' END AS type_desc, 1 AS schema_id FROM sysobjects");
            Raw("CREATE TEMP VIEW sys_tables AS SELECT * FROM sys_objects WHERE type = 'U'");
            Raw("CREATE TEMP VIEW sys_procedures AS SELECT * FROM sys_objects WHERE type = 'P'");
            Raw(@"CREATE TEMP VIEW syscolumns AS SELECT o.id AS id, p.name AS name, p.cid + 1 AS colid, tsql_typename(p.type) AS typename,
                  p.""notnull"" = 0 AS isnullable FROM sysobjects o, pragma_table_info(o.name) p WHERE o.xtype IN ('U','V')");
            Raw("CREATE TEMP VIEW sys_columns AS SELECT id AS object_id, name, colid AS column_id, isnullable AS is_nullable FROM syscolumns");
            Raw(@"CREATE TEMP VIEW information_schema_tables AS SELECT '" + db.Replace("'", "''") + @"' AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA,
                  name AS TABLE_NAME, CASE xtype WHEN 'U' THEN 'BASE TABLE' ELSE 'VIEW' END AS TABLE_TYPE FROM sysobjects WHERE xtype IN ('U','V')");
            Raw(@"CREATE TEMP VIEW information_schema_columns AS SELECT 'dbo' AS TABLE_SCHEMA, o.name AS TABLE_NAME, p.name AS COLUMN_NAME,
                  p.cid + 1 AS ORDINAL_POSITION, p.dflt_value AS COLUMN_DEFAULT, CASE p.""notnull"" WHEN 0 THEN 'YES' ELSE 'NO' END AS IS_NULLABLE,
                  tsql_typename(p.type) AS DATA_TYPE FROM sysobjects o, pragma_table_info(o.name) p WHERE o.xtype IN ('U','V')");
            const string fk = @" FROM sysobjects o JOIN pragma_foreign_key_list(o.name) f JOIN sysobjects r ON r.name = f.""table"" COLLATE NOCASE WHERE o.xtype = 'U'";
            Raw(@"CREATE TEMP VIEW sys_foreign_keys AS SELECT DISTINCT o.id * 1000 + f.id AS object_id, 'FK_' || o.name || '_' || r.name AS name,
                  o.id AS parent_object_id, r.id AS referenced_object_id, 1 AS schema_id" + fk);
            Raw(@"CREATE TEMP VIEW sys_foreign_key_columns AS SELECT o.id * 1000 + f.id AS constraint_object_id, o.id AS parent_object_id,
                  (SELECT p.cid + 1 FROM pragma_table_info(o.name) p WHERE p.name = f.""from"" COLLATE NOCASE) AS parent_column_id, r.id AS referenced_object_id,
                  (SELECT p.cid + 1 FROM pragma_table_info(r.name) p WHERE p.name = f.""to"" COLLATE NOCASE) AS referenced_column_id" + fk);
            Raw("CREATE TEMP VIEW information_schema_routines AS SELECT name AS ROUTINE_NAME, 'dbo' AS ROUTINE_SCHEMA, 'PROCEDURE' AS ROUTINE_TYPE FROM main.__procs");
        }

        public void Dispose() { if (conn != null) conn.Dispose(); conn = null; }

        public void Reset()
        {
            if (tran > 0) { try { Raw("ROLLBACK"); } catch { } tran = 0; }
            nocount = false; fmtOnly = false;
            if (!string.Equals(db, loginDb, StringComparison.OrdinalIgnoreCase)) Open(loginDb);
        }

        void Raw(string sql)
        {
            using (var c = conn.CreateCommand()) { c.CommandText = sql; c.ExecuteNonQuery(); }
        }

        // ---- schema knowledge for string '+' ----
        void LoadSchema()
        {
            long v;
            using (var c = conn.CreateCommand()) { c.CommandText = "PRAGMA schema_version"; v = Convert.ToInt64(c.ExecuteScalar()); }
            if (tables != null && v == schemaVersion) return;
            schemaVersion = v;
            tables = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            var counts = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase);
            var names = new List<string>();
            using (var c = conn.CreateCommand())
            {
                c.CommandText = "SELECT name FROM main.sqlite_master WHERE type IN ('table','view')";
                using (var r = c.ExecuteReader()) while (r.Read()) names.Add(r.GetString(0));
            }
            foreach (var n in names)
            {
                var cols = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                using (var c = conn.CreateCommand())
                {
                    c.CommandText = "SELECT name, type FROM pragma_table_info(@t)";
                    c.Parameters.Add(new SqliteParameter("@t", n));
                    using (var r = c.ExecuteReader()) while (r.Read()) cols[r.GetString(0)] = r.IsDBNull(1) ? "" : r.GetString(1);
                }
                tables[n] = cols;
                foreach (var kv in cols)
                {
                    int[] x; if (!counts.TryGetValue(kv.Key, out x)) counts[kv.Key] = x = new int[2];
                    x[IsTextType(kv.Value) ? 0 : 1]++;
                }
            }
            textCols = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            foreach (var kv in counts) textCols[kv.Key] = kv.Value[0] > 0 && kv.Value[1] == 0;
        }

        static bool IsTextType(string t)
        {
            t = (t ?? "").ToLowerInvariant();
            return t.Contains("char") || t.Contains("text") || t.Contains("uniqueidentifier") || t.Contains("xml") || t == "sysname";
        }

        public bool IsTextCol(string table, string col)
        {
            Dictionary<string, string> cols; string ty; bool b;
            if (table != null && tables != null && tables.TryGetValue(table, out cols) && cols.TryGetValue(col, out ty)) return IsTextType(ty);
            return textCols != null && textCols.TryGetValue(col, out b) && b;
        }

        public bool IsStrVar(string name)
        {
            string k = Rewriter.ParamName(name), ty; object v;
            if (varTypes.TryGetValue(k, out ty) && ty != null) return IsTextType(ty);
            return vars.TryGetValue(k, out v) && v is string;
        }

        // ---- entry points ----
        public void Batch(string sql, Tw tw)
        {
            w = tw; vars = new Dictionary<string, object>(); varTypes = new Dictionary<string, string>(); inProc = false; lastSql = null;
            int status = 0;
            // Any error stops the rest of the batch and leaves an open transaction open, whereas
            // SQL Server goes on to the next statement after most statement-level errors.
            try { LoadSchema(); RunList(Parser.Parse(Lexer.Lex(sql))); }
            catch (ReturnSignal) { }
            catch (Exception e) { Error(e, sql); status = 2; }
            w.Done(0xFD, status, 0, 0);
        }

        public void Rpc(string name, int procId, List<Param> ps, Tw tw, bool more)
        {
            w = tw; vars = new Dictionary<string, object>(); varTypes = new Dictionary<string, string>(); inProc = true; lastSql = null;
            int status = 0; object ret = 0L; string pn = (name ?? "").ToLowerInvariant();
            try
            {
                LoadSchema();
                if (procId == 10 || pn == "sp_executesql") { bool n = nocount; try { ExecSql(ps, 0); } finally { nocount = n; } }
                else
                {
                    var args = ps.Select(p => new Arg { Name = p.Name, Value = Store(p.Value), Output = p.Output }).ToList();
                    ret = CallProc(name, args);
                    for (int i = 0; i < ps.Count; i++) if (ps[i].Output) ps[i].Value = args[i].Value;
                }
            }
            catch (Exception e) { Error(e, name); status = 2; }
            w.U8(0x79); w.U32((uint)(int)(F.Null(ret) ? 0 : Convert.ToInt64(ret)));
            foreach (var p in ps.Where(x => x.Output))
            {
                object v; p.Value = Coerce(p.Value, ref p.Type, out v) ? v : null;
                w.ReturnValue(p);
            }
            w.Done(0xFE, (more ? 1 : 0) | status, 0xE0, 0);
        }

        void SetParams(List<Param> ps, int from)
        {
            for (int i = from; i < ps.Count; i++)
            {
                if (string.IsNullOrEmpty(ps[i].Name)) continue;
                string k = Rewriter.ParamName(ps[i].Name);
                vars[k] = Store(ps[i].Value);
                varTypes[k] = ps[i].Type == CT.NVarChar ? "nvarchar" : null;
            }
        }

        void ReadBack(List<Param> ps, int from)
        {
            for (int i = from; i < ps.Count; i++)
                if (ps[i].Output && !string.IsNullOrEmpty(ps[i].Name)) { object v; vars.TryGetValue(Rewriter.ParamName(ps[i].Name), out v); ps[i].Value = v; }
        }

        void ExecSql(List<Param> ps, int first)
        {
            string text = ps.Count > first ? ps[first].Value as string : null;
            if (text == null) return;
            SetParams(ps, first + 2);
            RunText(text);
            ReadBack(ps, first + 2);
        }

        void RunText(string text) { RunList(Parser.Parse(Lexer.Lex(text))); }

        /// <summary>
        /// The outermost BEGIN takes SQLite's write lock at once with BEGIN IMMEDIATE, so other
        /// sessions' writes wait, up to the 30-second busy timeout, for the whole transaction; SQL
        /// Server locks only the rows and pages it touches.
        /// </summary>
        public void BeginTran() { if (tran++ == 0) Raw("BEGIN IMMEDIATE"); }
        public void CommitTran() { if (tran > 0 && --tran == 0) Raw("COMMIT"); }
        public void RollbackTran() { if (tran > 0) { tran = 0; Raw("ROLLBACK"); } }

        void Error(Exception e, string sql)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            // Errors that are not SqlError all get number 50000 and SQLite's own message text, not
            // the number and wording SQL Server would send.
            int num = e is SqlError ? ((SqlError)e).Number : 50000;
            string msg = e.Message.Replace("SQLite error\r\n", "").Replace("SQLite error\n", "").Trim();
            Console.Error.WriteLine("[" + db + "] error: " + msg + (lastSql != null ? " | " + lastSql : "") + (sql != null ? " | in: " + (sql.Length > 300 ? sql.Substring(0, 300) : sql) : ""));
            w.Message(true, num, msg);
        }

        // ---- control flow ----
        void RunList(List<Node> nodes) { foreach (var n in nodes) Run(n); }

        void Run(Node n)
        {
            if (n is BlockNode) { RunList(((BlockNode)n).Body); return; }
            var i = n as IfNode;
            if (i != null) { if (Cond(i.Cond)) Run(i.Then); else if (i.Else != null) Run(i.Else); return; }
            var wh = n as WhileNode;
            if (wh != null)
            {
                int guard = 0;
                while (Cond(wh.Cond))
                {
                    try { Run(wh.Body); }
                    catch (LoopSignal s) { if (s.Break) break; }
                    // The guard ends a WHILE with an error after a million passes; SQL Server sets
                    // no such limit.
                    if (++guard > 1000000) throw new SqlError("WHILE loop runs too long.");
                }
                return;
            }
            Stmt(((StmtNode)n).T);
        }

        static List<Tok> L(string s) { return Lexer.Lex(s); }
        static List<Tok> Cat(params List<Tok>[] parts) { var r = new List<Tok>(); foreach (var p in parts) r.AddRange(p); return r; }

        bool Cond(List<Tok> c)
        {
            object v = Scalar(Cat(L("SELECT CASE WHEN"), c, L("THEN 1 ELSE 0 END")));
            return v is long && (long)v == 1;
        }

        object Eval(List<Tok> expr) { return expr.Count == 0 ? null : Scalar(Cat(L("SELECT"), expr)); }

        object Scalar(List<Tok> sel)
        {
            object r = null; bool got = false;
            Query(sel, (rs, row) => { if (!got) { r = row[0]; got = true; } });
            return r;
        }

        // ---- statements ----
        void Done(int curCmd, long count, bool hasCount)
        {
            vars["@__rowcount"] = count;
            w.Done(inProc ? 0xFF : 0xFD, 0x01 | (hasCount && !nocount ? 0x10 : 0), curCmd, count);
        }

        void Stmt(List<Tok> t)
        {
            if (t.Count == 0) return;
            LoadSchema();
            string k = t[0].K == TK.Id ? t[0].U : "";
            switch (k)
            {
                case "SELECT": case "WITH": Select(t); return;
                case "INSERT":
                    if (fmtOnly) return;
                    if (!t[1].Is("INTO")) t.Insert(1, new Tok(TK.Id, "INTO"));
                    {
                        // INSERT INTO t (cols) (SELECT ...): SQLite takes the SELECT without parentheses
                        int lp = t.FindIndex(x => x.K == TK.LP);
                        if (lp > 0 && !(lp + 1 < t.Count && t[lp + 1].Is("SELECT"))) lp = Lexer.Match(t, lp) + 1;
                        if (lp > 0 && lp + 1 < t.Count && t[lp].K == TK.LP && t[lp + 1].Is("SELECT") && Lexer.Match(t, lp) == t.Count - 1) { t.RemoveAt(t.Count - 1); t.RemoveAt(lp); }
                    }
                    Dml(t, 0xC3); return;
                case "DELETE":
                    if (fmtOnly) return;
                    if (!t[1].Is("FROM"))
                    {
                        int f = FindTop(t, 2, "FROM");
                        if (f > 0) t = DeleteJoin(t, f); else t.Insert(1, new Tok(TK.Id, "FROM"));
                    }
                    Dml(t, 0xC4); return;
                case "UPDATE": if (fmtOnly) return; Dml(Unqualify(t), 0xC5); return;
                case "DECLARE": Declare(t); return;
                case "SET": Set(t); return;
                case "RETURN": throw new ReturnSignal { Value = t.Count > 1 ? Eval(t.GetRange(1, t.Count - 1)) : 0L };
                case "BREAK": throw new LoopSignal { Break = true };
                case "CONTINUE": throw new LoopSignal();
                case "EXEC": case "EXECUTE": Exec(t); return;
                // These statements are accepted and do nothing: PRINT sends no informational
                // message to the client as SQL Server does, and GRANT, DENY and REVOKE change no
                // permissions.
                case "PRINT": case "GO": case "DEALLOCATE": case "CLOSE": case "OPEN": case "GRANT": case "DENY": case "REVOKE": case "CHECKPOINT": return;
                case "USE": Open(t[1].T); LoadSchema(); w.Env(1, db, ""); return;
                case "BEGIN": BeginTran(); return;
                case "COMMIT": CommitTran(); return;
                // ROLLBACK always undoes the whole transaction, even as ROLLBACK TRANSACTION with
                // a savepoint name, which in SQL Server undoes only back to that savepoint.
                case "ROLLBACK": RollbackTran(); return;
                case "TRUNCATE":
                    {
                        string tn = Name(t, 2);
                        Exec1("DELETE FROM " + Rewriter.Q(tn), null);
                        try { Exec1("DELETE FROM sqlite_sequence WHERE name = @n", new Dictionary<string, object> { { "@n", tn } }); } catch { }
                        Done(0, 0, false); return;
                    }
                case "DBCC":
                    {
                        // DBCC CHECKIDENT ('table', RESEED, n): the table's next identity is n + 1.
                        long seed;
                        if (t.Count > 2 && t[1].Is("CHECKIDENT") && t[2].K == TK.LP)
                        {
                            var args = SplitTop(t, 3, Lexer.Match(t, 2));
                            if (args.Count > 2 && F.ToLong(Eval(args[2]), out seed))
                            {
                                var ps = new Dictionary<string, object> { { "@n", F.Str(Eval(args[0])) }, { "@v", seed } };
                                if (Exec1("UPDATE sqlite_sequence SET seq = @v WHERE name = @n COLLATE NOCASE", ps) == 0)
                                    Exec1("INSERT INTO sqlite_sequence (name, seq) VALUES (@n, @v)", ps);
                            }
                        }
                        Done(0, 0, false); return;
                    }
                case "BACKUP":
                    {
                        // BACKUP DATABASE name TO DISK = 'file': SQLite writes a copy of that database to the file
                        // named, whose '\' are separators as on the server's Windows.
                        string back = db, name = t[2].K == TK.Var ? F.Str(Eval(t.GetRange(2, 1))) : t[2].T;
                        int eq = t.FindIndex(x => x.K == TK.Op && x.T == "=");
                        var ps = new Dictionary<string, object> { { "@f", F.Str(Eval(t.GetRange(eq + 1, t.Count - eq - 1))).Replace('\\', '/') } };
                        if (!name.Equals(db, StringComparison.OrdinalIgnoreCase)) Open(name);
                        // The file written is a SQLite copy of the database, not a SQL Server
                        // backup set. VACUUM INTO also fails if the file already exists and is not
                        // empty, where BACKUP by default appends to it.
                        try { Exec1("VACUUM INTO @f", ps); }
                        finally { if (db != back) Open(back); }
                        Done(0, 0, false); return;
                    }
                case "RAISERROR":
                    {
                        // Only the message and severity are read: a message number is used as text
                        // rather than looked up, later arguments are not put in place of %s or %d,
                        // and WITH options after the parentheses are ignored.
                        var args = SplitTop(t, t[1].K == TK.LP ? 2 : 1, t[1].K == TK.LP ? Lexer.Match(t, 1) : t.Count);
                        object msg = Eval(args[0]); object sev = args.Count > 1 ? Eval(args[1]) : 16L;
                        long s; F.ToLong(sev, out s);
                        if (s > 10) throw new SqlError(F.Str(msg));
                        w.Message(false, 50000, F.Str(msg)); return;
                    }
                case "CREATE": case "ALTER": Ddl(t); return;
                case "DROP": Drop(t); return;
            }
            Dml(t, 0);
        }

        static string Name(List<Tok> t, int at)
        {
            int i = at;
            while (i + 2 < t.Count && t[i + 1].K == TK.Dot) i += 2;
            return t[i].T;
        }

        static List<List<Tok>> SplitTop(List<Tok> t, int a, int b)
        {
            var r = new List<List<Tok>>(); var cur = new List<Tok>(); int d = 0;
            for (int i = a; i < b; i++)
            {
                if (t[i].K == TK.LP) d++; else if (t[i].K == TK.RP) d--;
                if (t[i].K == TK.Comma && d == 0) { r.Add(cur); cur = new List<Tok>(); } else cur.Add(t[i]);
            }
            if (cur.Count > 0) r.Add(cur);
            return r;
        }

        static int FindTop(List<Tok> t, int from, params string[] kws)
        {
            int d = 0;
            for (int i = from; i < t.Count; i++)
            {
                if (t[i].K == TK.LP) d++; else if (t[i].K == TK.RP) d--;
                else if (d == 0 && kws.Any(k => t[i].Is(k))) return i;
            }
            return -1;
        }

        // DELETE x FROM table x JOIN ... WHERE ... -> DELETE FROM table WHERE rowid IN (SELECT x.rowid FROM ...)
        static List<Tok> DeleteJoin(List<Tok> t, int f)
        {
            string target = Name(t, 1), table = target, alias = target;
            var rest = t.GetRange(f + 1, t.Count - f - 1);
            var stop = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "INNER", "LEFT", "RIGHT", "JOIN", "WHERE", "ON", "CROSS", "FULL", "OUTER", "AS" };
            for (int i = 0; i < rest.Count; i++)
            {
                if (!rest[i].IsName || (i > 0 && rest[i - 1].K == TK.Dot)) continue;
                int j = i + 1; if (j < rest.Count && rest[j].Is("AS")) j++;
                bool hasAlias = j < rest.Count && rest[j].IsName && !stop.Contains(rest[j].T);
                if (rest[i].T.Equals(target, StringComparison.OrdinalIgnoreCase) && hasAlias) { alias = rest[j].T; break; }
                if (hasAlias && rest[j].T.Equals(target, StringComparison.OrdinalIgnoreCase)) { table = rest[i].T; break; }
            }
            return Cat(L("DELETE FROM"), new List<Tok> { new Tok(TK.QId, table) }, L("WHERE rowid IN (SELECT"), new List<Tok> { new Tok(TK.QId, alias) }, L(". rowid FROM"), rest, L(")"));
        }

        // UPDATE t SET t.col = ... : SQLite wants bare column names on the left.
        static List<Tok> Unqualify(List<Tok> t)
        {
            int set = FindTop(t, 1, "SET"); if (set < 0) return t;
            int end = FindTop(t, set, "FROM", "WHERE"); if (end < 0) end = t.Count;
            var r = t.GetRange(0, set + 1); int d = 0; bool start = true;
            for (int i = set + 1; i < t.Count; i++)
            {
                if (i < end && start && i + 3 < t.Count && t[i].IsName && t[i + 1].K == TK.Dot && t[i + 2].IsName && t[i + 3].K == TK.Op && t[i + 3].T == "=") { i++; continue; }
                start = false;
                if (t[i].K == TK.LP) d++; else if (t[i].K == TK.RP) d--;
                else if (t[i].K == TK.Comma && d == 0) start = true;
                r.Add(t[i]);
            }
            return r;
        }

        void Select(List<Tok> t)
        {
            int i = 1;
            if (t[0].Is("SELECT"))
            {
                if (i < t.Count && (t[i].Is("DISTINCT") || t[i].Is("ALL"))) i++;
                // SELECT @v = expr, ... assigns instead of returning rows
                if (i + 1 < t.Count && t[i].K == TK.Var && t[i + 1].K == TK.Op && t[i + 1].T == "=")
                {
                    int from = FindTop(t, i, "FROM", "WHERE", "ORDER", "GROUP", "UNION");
                    if (from < 0) from = t.Count;
                    var items = SplitTop(t, i, from);
                    var sel = L("SELECT");
                    var targets = new List<string>();
                    for (int j = 0; j < items.Count; j++)
                    {
                        if (j > 0) sel.Add(new Tok(TK.Comma, ","));
                        targets.Add(Rewriter.ParamName(items[j][0].T));
                        sel.AddRange(items[j].GetRange(2, items[j].Count - 2));
                    }
                    sel.AddRange(t.GetRange(from, t.Count - from));
                    long n = 0;
                    Query(sel, (rs, row) => { n++; for (int j = 0; j < targets.Count; j++) Assign(targets[j], row[j]); });
                    vars["@__rowcount"] = n;
                    return;
                }
                int into = FindTop(t, i, "INTO");
                int fromAt = FindTop(t, i, "FROM");
                if (into > 0 && (fromAt < 0 || into < fromAt))
                {
                    string name = Name(t, into + 1);
                    int after = into + 2; while (after < t.Count && t[after].K == TK.Dot) after += 2;
                    var ct = Cat(L(name.StartsWith("#") ? "CREATE TEMP TABLE" : "CREATE TABLE"), new List<Tok> { new Tok(TK.QId, name), new Tok(TK.Id, "AS") }, t.GetRange(0, into), t.GetRange(after, t.Count - after));
                    // SQLite's CREATE TABLE ... AS copies only column names and affinity types
                    // such as TEXT or INT, with no IDENTITY, key, default or NOT NULL; SQL
                    // Server's SELECT INTO keeps the source types, their nullability and IDENTITY.
                    Done(0xC3, Exec1(ct), true); return;
                }
            }
            ResultSet res = null;
            Query(t, null, rs => res = rs);
            if (res != null)
            {
                if (fmtOnly) res.Rows.Clear();
                Finish(res);
                w.Result(res);
                Done(0xC1, res.Rows.Count, true);
            }
        }

        void Assign(string key, object v)
        {
            string ty;
            if (varTypes.TryGetValue(key, out ty) && ty != null) v = F.Cast(v, ty, null);
            vars[key] = F.Null(v) ? null : v;
        }

        void Dml(List<Tok> t, int cmd)
        {
            ResultSet res = null; long changes = 0;
            changes = Query(t, null, rs => res = rs);
            if (res != null && res.Cols.Count > 0) { Finish(res); w.Result(res); Done(0xC1, res.Rows.Count, true); }
            else Done(cmd, changes, cmd != 0);
        }

        void Declare(List<Tok> t)
        {
            foreach (var item in SplitTop(t, 1, t.Count))
            {
                if (item.Count == 0 || item[0].K != TK.Var) continue;
                string key = Rewriter.ParamName(item[0].T);
                int eq = item.FindIndex(x => x.K == TK.Op && x.T == "=");
                int tyEnd = eq < 0 ? item.Count : eq, tyStart = item.Count > 1 && item[1].Is("AS") ? 2 : 1;
                string ty = string.Join("", item.Skip(tyStart).Take(tyEnd - tyStart).Select(x => x.T)).ToLowerInvariant();
                if (ty.StartsWith("table") || ty.StartsWith("cursor")) throw new SqlError("Table variables and cursors are not supported by this server.");
                varTypes[key] = ty;
                vars[key] = null;
                if (eq >= 0) Assign(key, Eval(item.GetRange(eq + 1, item.Count - eq - 1)));
            }
        }

        void Set(List<Tok> t)
        {
            if (t.Count > 2 && t[1].K == TK.Var && t[2].K == TK.Op && (t[2].T == "=" || t[2].T == "+=" || t[2].T == "-="))
            {
                string key = Rewriter.ParamName(t[1].T);
                var expr = t.GetRange(3, t.Count - 3);
                if (t[2].T != "=") expr = Cat(new List<Tok> { t[1], new Tok(TK.Op, t[2].T.Substring(0, 1)), new Tok(TK.LP, "(") }, expr, new List<Tok> { new Tok(TK.RP, ")") });
                Assign(key, Eval(expr));
                return;
            }
            string opt = t.Count > 1 ? t[1].U : "";
            bool on = t.Count > 2 && t[t.Count - 1].Is("ON");
            // Only NOCOUNT and FMTONLY take effect; every other SET option, such as XACT_ABORT,
            // DATEFORMAT or ANSI_NULLS, is accepted and ignored.
            if (opt == "NOCOUNT") nocount = on;
            else if (opt == "FMTONLY") fmtOnly = on;
        }

        // ---- EXEC and procedures ----
        class Arg { public string Name; public object Value; public bool Output; public string Target; }

        void Exec(List<Tok> t)
        {
            int i = 1; string retVar = null;
            if (t.Count > 1 && t[1].K == TK.LP)
            {
                int m = Lexer.Match(t, 1);
                string text = F.Str(Eval(t.GetRange(2, m - 2)));
                var saveV = vars; var saveT = varTypes;
                vars = new Dictionary<string, object>(); varTypes = new Dictionary<string, string>();
                try { RunText(text); } finally { vars = saveV; varTypes = saveT; }
                return;
            }
            if (i + 1 < t.Count && t[i].K == TK.Var && t[i + 1].K == TK.Op && t[i + 1].T == "=") { retVar = Rewriter.ParamName(t[i].T); i += 2; }
            string name = Name(t, i);
            while (i + 2 < t.Count && t[i + 1].K == TK.Dot) i += 2;
            i++;
            var args = new List<Arg>();
            foreach (var item in SplitTop(t, i, t.Count))
            {
                var a = new Arg(); var e = item;
                if (e.Count > 2 && e[0].K == TK.Var && e[1].K == TK.Op && e[1].T == "=") { a.Name = e[0].T; e = e.GetRange(2, e.Count - 2); }
                if (e.Count > 1 && (e[e.Count - 1].Is("OUTPUT") || e[e.Count - 1].Is("OUT"))) { a.Output = true; e = e.GetRange(0, e.Count - 1); }
                if (e.Count == 1 && e[0].Is("DEFAULT")) continue;
                if (a.Output && e.Count == 1 && e[0].K == TK.Var) a.Target = Rewriter.ParamName(e[0].T);
                a.Value = Eval(e);
                args.Add(a);
            }
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                var ps = args.Select((a, n) => new Param { Name = a.Name ?? "", Value = a.Value, Output = a.Output, Type = a.Value is string ? CT.NVarChar : CT.BigInt }).ToList();
                var saveV = vars; var saveT = varTypes;
                vars = new Dictionary<string, object>(); varTypes = new Dictionary<string, string>();
                try { ExecSql(ps, 0); } finally { vars = saveV; varTypes = saveT; }
                for (int j = 0; j < args.Count; j++) if (args[j].Target != null) Assign(args[j].Target, ps[j].Value);
                return;
            }
            object ret = CallProc(name, args);
            foreach (var a in args) if (a.Target != null) Assign(a.Target, a.Value);
            if (retVar != null) Assign(retVar, ret);
        }

        object CallProc(string name, List<Arg> args)
        {
            name = F.ObjName(name);
            // PK_NAME is always 'PK_' followed by the table name, not the real name of the key
            // constraint that SQL Server reports.
            if (name.Equals("sp_pkeys", StringComparison.OrdinalIgnoreCase))
            {
                var tn = args.FirstOrDefault(a => a.Name == null || a.Name.Equals("@table_name", StringComparison.OrdinalIgnoreCase));
                var res = RawQuery("SELECT @db AS TABLE_QUALIFIER, 'dbo' AS TABLE_OWNER, @t AS TABLE_NAME, name AS COLUMN_NAME, pk AS KEY_SEQ, 'PK_' || @t AS PK_NAME FROM pragma_table_info(@t) WHERE pk > 0 ORDER BY pk",
                    new Dictionary<string, object> { { "@db", db }, { "@t", tn == null ? "" : F.ObjName(F.Str(tn.Value)) } });
                Finish(res); w.Result(res); Done(0xC1, res.Rows.Count, true);
                return 0L;
            }
            object body = null;
            using (var c = conn.CreateCommand())
            {
                c.CommandText = "SELECT body FROM __procs WHERE name = @n";
                c.Parameters.Add(new SqliteParameter("@n", name));
                body = c.ExecuteScalar();
            }
            if (F.Null(body)) throw new SqlError("Could not find stored procedure '" + name + "'.", 2812);
            var def = ParseProc(Lexer.Lex((string)body));
            var nv = new Dictionary<string, object>(); var nt = new Dictionary<string, string>();
            var saveV = vars; var saveT = varTypes; bool saveP = inProc, saveN = nocount;
            object ret = 0L;
            try
            {
                vars = nv; varTypes = nt; inProc = true;
                // Arguments are matched by name, or else by position. An argument that fits no
                // parameter is dropped, and a parameter with neither an argument nor a default
                // gets NULL; SQL Server raises an error in both cases.
                for (int i = 0; i < def.Params.Count; i++)
                {
                    var p = def.Params[i]; string key = Rewriter.ParamName(p[0]);
                    var a = args.FirstOrDefault(x => x.Name != null && Rewriter.ParamName(x.Name) == key);
                    if (a == null && i < args.Count && args[i].Name == null) a = args[i];
                    nt[key] = p[1];
                    if (a != null) Assign(key, a.Value);
                    else Assign(key, def.Defaults[i] != null ? Eval(def.Defaults[i]) : null);
                }
                try { RunList(def.Body); }
                catch (ReturnSignal r) { ret = r.Value; }
                for (int i = 0; i < def.Params.Count; i++)
                {
                    string key = Rewriter.ParamName(def.Params[i][0]);
                    var a = args.FirstOrDefault(x => x.Name != null && Rewriter.ParamName(x.Name) == key);
                    if (a == null && i < args.Count && args[i].Name == null) a = args[i];
                    // A value is copied back whenever the caller wrote OUTPUT, even for a
                    // parameter the procedure did not declare OUTPUT, a call that SQL Server
                    // rejects.
                    if (a != null && a.Output) a.Value = nv[key];
                }
            }
            finally { vars = saveV; varTypes = saveT; inProc = saveP; nocount = saveN; }
            return ret;
        }

        static ProcDef ParseProc(List<Tok> t)
        {
            var d = new ProcDef();
            int i = 2;
            while (i + 2 < t.Count && t[i + 1].K == TK.Dot) i += 2;
            i++;
            if (i < t.Count && t[i].K == TK.Op && t[i].T == ";") i += 2;
            int asAt = -1, depth = 0;
            for (int j = i; j < t.Count; j++)
            {
                if (t[j].K == TK.LP) depth++; else if (t[j].K == TK.RP) depth--;
                else if (depth == 0 && t[j].Is("AS") && !(j > 0 && t[j - 1].K == TK.Var)) { asAt = j; break; }
            }
            if (asAt < 0) throw new SqlError("Incorrect syntax in procedure definition.", 102);
            int pa = i, pb = asAt;
            int withAt = FindTop(t.GetRange(0, asAt), pa, "WITH"); if (withAt >= 0) pb = withAt;
            if (pa < pb && t[pa].K == TK.LP && Lexer.Match(t, pa) == pb - 1) { pa++; pb--; }
            foreach (var item in SplitTop(t, pa, pb))
            {
                if (item.Count == 0 || item[0].K != TK.Var) continue;
                int eq = item.FindIndex(x => x.K == TK.Op && x.T == "=");
                bool outp = item.Any(x => x.Is("OUTPUT") || x.Is("OUT"));
                int tyEnd = eq >= 0 ? eq : item.FindIndex(x => x.Is("OUTPUT") || x.Is("OUT") || x.Is("READONLY"));
                if (tyEnd < 0) tyEnd = item.Count;
                int tyStart = item.Count > 1 && item[1].Is("AS") ? 2 : 1;
                string ty = string.Join("", item.Skip(tyStart).Take(tyEnd - tyStart).Where(x => !x.Is("VARYING")).Select(x => x.T)).ToLowerInvariant();
                List<Tok> def = null;
                if (eq >= 0) def = item.Skip(eq + 1).TakeWhile(x => !(x.Is("OUTPUT") || x.Is("OUT") || x.Is("READONLY"))).ToList();
                d.Params.Add(new[] { item[0].T, ty, null, outp ? "out" : "" });
                d.Defaults.Add(def);
            }
            d.Body = Parser.Parse(t.GetRange(asAt + 1, t.Count - asAt - 1));
            return d;
        }

        // ---- DDL ----
        void Ddl(List<Tok> t)
        {
            int k = 1;
            if (t[k].Is("OR") && t.Count > k + 2) k += 2;           // CREATE OR ALTER
            string what = t[k].U;
            if (what == "PROC" || what == "PROCEDURE")
            {
                // The text is stored without being parsed, and CREATE replaces an existing
                // procedure just as ALTER does, so syntax errors show only when it is called; SQL
                // Server checks the body at CREATE and refuses a name already taken.
                string name = F.ObjName(Name(t, k + 1));
                using (var c = conn.CreateCommand())
                {
                    c.CommandText = "INSERT OR REPLACE INTO __procs (name, body) VALUES (@n, @b)";
                    c.Parameters.Add(new SqliteParameter("@n", name));
                    c.Parameters.Add(new SqliteParameter("@b", Lexer.Join(t)));
                    c.ExecuteNonQuery();
                }
                Done(0, 0, false); return;
            }
            // CREATE DATABASE does nothing here; a database file is made the first time its name
            // is opened.
            if (what == "DATABASE") { Done(0, 0, false); return; }
            if (t[0].Is("ALTER") && what == "TABLE") { AlterTable(t); return; }
            if (t[0].Is("ALTER")) throw new SqlError("ALTER " + what + " is not supported by this server.", 102);
            if (what == "TABLE") { Exec1(CreateTable(t), null); DateTriggers(Name(t, k + 1)); Done(0, 0, false); return; }
            if (what == "VIEW")
            {
                int asAt = FindTop(t, k + 1, "AS");
                var sb = new StringBuilder("CREATE VIEW " + Rewriter.Q(Name(t, k + 1)) + " AS ");
                HashSet<string> ps;
                sb.Append(Rewriter.Sql(t.GetRange(asAt + 1, t.Count - asAt - 1), this, out ps));
                Exec1(sb.ToString(), null); Done(0, 0, false); return;
            }
            // CREATE [UNIQUE] [CLUSTERED|NONCLUSTERED] INDEX name ON table (cols) [INCLUDE ...] [WITH ...] [ON ...]
            var toks = t.Where(x => !x.Is("CLUSTERED") && !x.Is("NONCLUSTERED")).ToList();
            int ix = toks.FindIndex(x => x.Is("INDEX"));
            if (ix < 0) { Dml(t, 0); return; }
            int on = FindTop(toks, ix, "ON");
            string tbl = Name(toks, on + 1);
            int lp = toks.FindIndex(on, x => x.K == TK.LP);
            int rp = Lexer.Match(toks, lp);
            var cols = string.Join(", ", SplitTop(toks, lp + 1, rp).Select(c => Rewriter.Q(c[0].T) + (c.Count > 1 && c[1].Is("DESC") ? " DESC" : "")));
            // Only the key columns and DESC are kept. INCLUDE, a filter and WITH options are
            // dropped, the index is named table_index, and IF NOT EXISTS lets a repeated CREATE
            // succeed where SQL Server raises an error.
            Exec1("CREATE " + (toks[1].Is("UNIQUE") ? "UNIQUE " : "") + "INDEX IF NOT EXISTS " + Rewriter.Q(tbl + "_" + toks[ix + 1].T) + " ON " + Rewriter.Q(tbl) + " (" + cols + ")", null);
            Done(0, 0, false);
        }

        string ColumnDef(List<Tok> c, bool hasIdentity, out bool isIdentity)
        {
            isIdentity = c.Any(x => x.Is("IDENTITY"));
            string name = Rewriter.Q(c[0].T);
            // A computed column is left out of the table altogether.
            if (c.Count > 1 && c[1].Is("AS")) return null;            // computed column
            // Seed and increment are not read: every IDENTITY column becomes a 64-bit INTEGER
            // rowid alias that counts from 1 by 1, and any other PRIMARY KEY on the table is
            // turned into UNIQUE.
            if (isIdentity) return name + " INTEGER PRIMARY KEY AUTOINCREMENT";
            int i = 1; string type = "";
            if (i < c.Count && c[i].IsName && !c[i].Is("NOT") && !c[i].Is("NULL") && !c[i].Is("DEFAULT") && !c[i].Is("CONSTRAINT"))
            {
                type = c[i].T.ToLowerInvariant(); i++;
                if (i < c.Count && c[i].K == TK.LP)
                {
                    int m = Lexer.Match(c, i);
                    string args = string.Join("", c.Skip(i + 1).Take(m - i - 1).Select(x => x.T));
                    if (!args.Equals("max", StringComparison.OrdinalIgnoreCase)) type += "(" + args + ")";
                    i = m + 1;
                }
                if (type == "sysname") type = "nvarchar(128)";
            }
            var rest = new List<Tok>();
            for (; i < c.Count; i++)
            {
                var k = c[i];
                if (k.Is("CLUSTERED") || k.Is("NONCLUSTERED") || k.Is("ROWGUIDCOL") || k.Is("SPARSE") || k.Is("FILESTREAM")) continue;
                if (k.Is("CONSTRAINT")) { i++; continue; }
                if (k.Is("COLLATE")) { i++; continue; }
                if (k.Is("NOT") && i + 2 < c.Count && c[i + 1].Is("FOR") && c[i + 2].Is("REPLICATION")) { i += 2; continue; }
                if (k.Is("PRIMARY") && hasIdentity) { rest.Add(new Tok(TK.Id, "UNIQUE")); i++; continue; }
                // CHECK constraints are dropped, both here and at table level, so rows that SQL
                // Server would refuse are stored.
                if (k.Is("CHECK") && i + 1 < c.Count && c[i + 1].K == TK.LP) { i = Lexer.Match(c, i + 1); continue; }
                if (k.Is("DEFAULT") && i + 2 < c.Count && c[i + 1].K == TK.Id && c[i + 2].K == TK.LP)
                {
                    // SQLite wants a function default in parentheses: DEFAULT getdate() -> DEFAULT (getdate())
                    int m = Lexer.Match(c, i + 2);
                    rest.Add(k); rest.Add(new Tok(TK.LP, "(")); rest.AddRange(c.GetRange(i + 1, m - i)); rest.Add(new Tok(TK.RP, ")"));
                    i = m; continue;
                }
                rest.Add(k);
            }
            HashSet<string> ps;
            // Text columns always get COLLATE NOCASE and any declared COLLATE is dropped; SQLite's
            // NOCASE folds only ASCII letters, so accented letters still compare by case.
            return name + (type != "" ? " " + type : "") + (IsTextType(type) ? " COLLATE NOCASE" : "") + (rest.Count > 0 ? " " + Rewriter.Sql(rest, this, out ps) : "");
        }

        string CreateTable(List<Tok> t)
        {
            int lp = t.FindIndex(x => x.K == TK.LP);
            string name = Name(t, 2);
            int rp = Lexer.Match(t, lp);
            var items = SplitTop(t, lp + 1, rp);
            bool hasId = items.Any(it => it.Any(x => x.Is("IDENTITY")));
            string idCol = hasId ? items.First(it => it.Any(x => x.Is("IDENTITY")))[0].T : null;
            var defs = new List<string>();
            foreach (var raw in items)
            {
                var it = raw;
                if (it.Count == 0) continue;
                if (it[0].Is("CONSTRAINT")) it = it.GetRange(2, it.Count - 2);
                if (it[0].Is("PRIMARY") || it[0].Is("UNIQUE"))
                {
                    int a = it.FindIndex(x => x.K == TK.LP), b = Lexer.Match(it, a);
                    var cols = SplitTop(it, a + 1, b).Select(c => c[0].T).ToList();
                    bool pk = it[0].Is("PRIMARY");
                    if (pk && hasId && cols.Count == 1 && cols[0].Equals(idCol, StringComparison.OrdinalIgnoreCase)) continue;
                    defs.Add((pk && !hasId ? "PRIMARY KEY" : "UNIQUE") + " (" + string.Join(", ", cols.Select(Rewriter.Q)) + ")");
                    continue;
                }
                if (it[0].Is("FOREIGN"))
                {
                    HashSet<string> ps;
                    defs.Add(Rewriter.Sql(it, this, out ps).Replace("NOT FOR REPLICATION", ""));
                    continue;
                }
                if (it[0].Is("INDEX") || it[0].Is("CHECK")) continue;
                bool isId;
                string def = ColumnDef(it, hasId, out isId);
                if (def != null) defs.Add(def);
            }
            return "CREATE " + (name.StartsWith("#") ? "TEMP " : "") + "TABLE " + Rewriter.Q(name) + " (" + string.Join(", ", defs) + ")";
        }

        // Like SQL Server converting what is stored in a datetime column, triggers rewrite any date text
        // (culture formats, dates without time) to the sortable yyyy-MM-dd HH:mm:ss.fff form.
        void DateTriggers(string tbl)
        {
            var cols = new List<string>();
            using (var c = conn.CreateCommand())
            {
                c.CommandText = "SELECT name, type FROM pragma_table_info(@t)";
                c.Parameters.Add(new SqliteParameter("@t", tbl));
                using (var r = c.ExecuteReader())
                    while (r.Read()) { int sc; if (FromDecl(r.IsDBNull(1) ? "" : r.GetString(1), out sc) == CT.DateTime) cols.Add(Rewriter.Q(r.GetString(0))); }
            }
            string q = Rewriter.Q(tbl);
            foreach (var ev in new[] { "INSERT", "UPDATE" })
            {
                string tn = Rewriter.Q(tbl + "__datefix_" + ev.ToLowerInvariant());
                Exec1("DROP TRIGGER IF EXISTS " + tn, null);
                if (cols.Count == 0) continue;
                Exec1("CREATE TRIGGER " + tn + " AFTER " + ev + " ON " + q + " WHEN " +
                    string.Join(" OR ", cols.Select(c => "NEW." + c + " NOT GLOB '[0-9][0-9][0-9][0-9]-[0-9][0-9]-[0-9][0-9] [0-9][0-9]:[0-9][0-9]:[0-9][0-9].[0-9][0-9][0-9]'")) +
                    " BEGIN UPDATE " + q + " SET " + string.Join(", ", cols.Select(c => c + " = ifnull(tsql_cast(" + c + ", 'datetime'), " + c + ")")) + " WHERE rowid = NEW.rowid; END", null);
            }
        }

        void AlterTable(List<Tok> t)
        {
            string tbl = Name(t, 2);
            int i = 3; while (i < t.Count && t[i].K == TK.Dot) i += 2;
            if (i < t.Count && t[i].Is("ADD"))
            {
                foreach (var item in SplitTop(t, i + 1, t.Count))
                {
                    // Constraints and defaults added by ALTER TABLE ADD are skipped without error.
                    if (item.Count == 0 || item[0].Is("CONSTRAINT") || item[0].Is("PRIMARY") || item[0].Is("FOREIGN") || item[0].Is("CHECK") || item[0].Is("UNIQUE") || item[0].Is("DEFAULT")) continue;
                    var it = item[0].Is("COLUMN") ? item.GetRange(1, item.Count - 1) : item;
                    bool isId;
                    string def = ColumnDef(it, false, out isId);
                    if (def != null) Exec1("ALTER TABLE " + Rewriter.Q(tbl) + " ADD COLUMN " + def, null);
                }
                DateTriggers(tbl);
            }
            else if (i + 2 < t.Count && t[i].Is("DROP") && t[i + 1].Is("COLUMN"))
                foreach (var item in SplitTop(t, i + 2, t.Count)) Exec1("ALTER TABLE " + Rewriter.Q(tbl) + " DROP COLUMN " + Rewriter.Q(item[item.Count - 1].T), null);
            // Any other ALTER TABLE form, such as ALTER COLUMN, ends here having changed nothing
            // and raised no error.
            Done(0, 0, false);
        }

        void Drop(List<Tok> t)
        {
            string what = t[1].U; int i = 2;
            bool ifExists = i + 1 < t.Count && t[i].Is("IF") && t[i + 1].Is("EXISTS");
            if (ifExists) i += 2;
            // Drops never fail on a missing object. Tables and views always use IF EXISTS, and
            // procedures and indexes are deleted only if present; SQL Server raises an error
            // unless IF EXISTS was written.
            foreach (var item in SplitTop(t, i, t.Count))
            {
                string name = F.ObjName(string.Join("", item.TakeWhile(x => !x.Is("ON")).Select(x => x.T)));
                if (what == "PROC" || what == "PROCEDURE")
                    Exec1("DELETE FROM __procs WHERE name = @n", new Dictionary<string, object> { { "@n", name } });
                else if (what == "TABLE" || what == "VIEW")
                    Exec1("DROP " + what + " IF EXISTS " + Rewriter.Q(name), null);
                else if (what == "INDEX")
                {
                    int on = item.FindIndex(x => x.Is("ON"));
                    string full = on >= 0 ? F.ObjName(string.Join("", item.Skip(on + 1).Select(x => x.T))) + "_" + item[0].T
                        : string.Join("", item.Select(x => x.T)).Replace("[", "").Replace("]", "").Replace("dbo.", "").Replace('.', '_');
                    Exec1("DROP INDEX IF EXISTS " + Rewriter.Q(full), null);
                }
            }
            Done(0, 0, false);
        }

        // ---- SQLite execution ----
        string lastSql;

        static object Store(object v)
        {
            if (v == null || v is DBNull) return null;
            if (v is DateTime) return F.Fmt((DateTime)v);
            if (v is bool) return (bool)v ? 1L : 0L;
            if (v is Guid) return v.ToString().ToUpperInvariant();
            // Decimal and money values are stored as doubles, so digits past about 15 significant
            // figures are lost, unlike SQL Server's exact decimal.
            if (v is decimal || v is float) return Convert.ToDouble(v, CultureInfo.InvariantCulture);
            if (v is int || v is short || v is byte || v is sbyte || v is ushort || v is uint) return Convert.ToInt64(v);
            return v;
        }

        long Exec1(List<Tok> t) { return Query(t, null, null); }

        long Exec1(string sql, Dictionary<string, object> ps)
        {
            lastSql = sql;
            using (var c = conn.CreateCommand())
            {
                c.CommandText = sql;
                if (ps != null) foreach (var kv in ps) c.Parameters.Add(new SqliteParameter(kv.Key, kv.Value ?? DBNull.Value));
                return c.ExecuteNonQuery();
            }
        }

        ResultSet RawQuery(string sql, Dictionary<string, object> ps)
        {
            lastSql = sql; ResultSet res = null;
            using (var c = conn.CreateCommand())
            {
                c.CommandText = sql;
                foreach (var kv in ps) c.Parameters.Add(new SqliteParameter(kv.Key, kv.Value ?? DBNull.Value));
                Read(c, null, rs => res = rs);
            }
            return res;
        }

        // Runs one statement; rows go to onRow, the whole result set to onResult; returns rows changed.
        long Query(List<Tok> t, Action<ResultSet, object[]> onRow, Action<ResultSet> onResult = null)
        {
            HashSet<string> ps;
            string sql = Rewriter.Sql(t, this, out ps);
            lastSql = sql;
            using (var c = conn.CreateCommand())
            {
                c.CommandText = sql;
                foreach (var p in ps)
                {
                    object v; vars.TryGetValue(p, out v);
                    c.Parameters.Add(new SqliteParameter(p, Store(v) ?? DBNull.Value));
                }
                return Read(c, onRow, onResult);
            }
        }

        static FieldInfo fStmt = typeof(SqliteDataReader).GetField("_activeStatement", BindingFlags.NonPublic | BindingFlags.Instance);
        static FieldInfo fHandle = fStmt.FieldType.GetField("_sqlite_stmt", BindingFlags.NonPublic | BindingFlags.Instance);
        static FieldInfo fPtr = typeof(CriticalHandle).GetField("handle", BindingFlags.NonPublic | BindingFlags.Instance);

        [DllImport("sqlite3")] static extern int sqlite3_column_type(IntPtr s, int i);
        [DllImport("sqlite3")] static extern long sqlite3_column_int64(IntPtr s, int i);
        [DllImport("sqlite3")] static extern double sqlite3_column_double(IntPtr s, int i);
        [DllImport("sqlite3")] static extern IntPtr sqlite3_column_text16(IntPtr s, int i);
        [DllImport("sqlite3")] static extern int sqlite3_column_bytes16(IntPtr s, int i);
        [DllImport("sqlite3")] static extern IntPtr sqlite3_column_blob(IntPtr s, int i);
        [DllImport("sqlite3")] static extern int sqlite3_column_bytes(IntPtr s, int i);
        [DllImport("sqlite3")] static extern IntPtr sqlite3_column_decltype(IntPtr s, int i);

        static IntPtr StmtOf(SqliteDataReader r) { return (IntPtr)fPtr.GetValue(fHandle.GetValue(fStmt.GetValue(r))); }

        static object RawValue(IntPtr s, int i)
        {
            switch (sqlite3_column_type(s, i))
            {
                case 1: return sqlite3_column_int64(s, i);
                case 2: return sqlite3_column_double(s, i);
                case 3: { IntPtr p = sqlite3_column_text16(s, i); return Marshal.PtrToStringUni(p, sqlite3_column_bytes16(s, i) / 2); }
                case 4: { IntPtr p = sqlite3_column_blob(s, i); var b = new byte[sqlite3_column_bytes(s, i)]; if (b.Length > 0) Marshal.Copy(p, b, 0, b.Length); return b; }
            }
            return null;
        }

        // A column name (an alias may start with a digit, as [1AssignCount] does); a bare number or an expression is no name.
        static readonly Regex Ident = new Regex(@"^(?=[\w#@$ ]*[A-Za-z_#@$])[\w#@$ ]+$");

        // A name the statement gives with AS in quotes or brackets is an alias whatever it holds ('Opened Week Ending 21/11').
        static bool IsAlias(string sql, string name)
        {
            return name != "" && sql != null && Regex.IsMatch(sql, @"\bAS\s+['""\[]" + Regex.Escape(name) + @"['""\]]", RegexOptions.IgnoreCase);
        }

        long Read(SqliteCommand c, Action<ResultSet, object[]> onRow, Action<ResultSet> onResult)
        {
            using (var r = c.ExecuteReader())
            {
                if (r.FieldCount == 0) { r.Close(); return Math.Max(0, r.RecordsAffected); }
                var rs = new ResultSet(); IntPtr st = IntPtr.Zero;
                var decl = new string[r.FieldCount];
                while (r.Read())
                {
                    st = StmtOf(r);
                    var row = new object[r.FieldCount];
                    for (int i = 0; i < row.Length; i++) row[i] = RawValue(st, i);
                    rs.Rows.Add(row);
                }
                if (st == IntPtr.Zero) try { st = StmtOf(r); } catch { }
                for (int i = 0; i < r.FieldCount; i++)
                {
                    string name = r.GetName(i);
                    string d = st != IntPtr.Zero ? Marshal.PtrToStringAnsi(sqlite3_column_decltype(st, i)) : null;
                    name = Regex.Replace(name ?? "", @":\d+$", "");
                    if (string.IsNullOrEmpty(d) && !Ident.IsMatch(name) && !IsAlias(c.CommandText, name)) name = "";
                    int scale; CT? ct = FromDecl(d, out scale);
                    CT hint;
                    if (ct == null && rs.Rows.TrueForAll(row => row[i] == null || row[i] is DBNull) && ItemTypes(c.CommandText).TryGetValue(name, out hint)) ct = hint;
                    rs.Cols.Add(new Column { Name = name, Type = ct ?? Infer(rs.Rows, i), Scale = scale });
                }
                if (onRow != null) foreach (var row in rs.Rows) onRow(rs, row);
                if (onResult != null) onResult(rs);
                return 0;
            }
        }

        // Select items named by AS whose type SQL Server knows without a row: a date function's result
        // (DATEADD, GETDATE, GETUTCDATE) is datetime, an integer literal or NULL is int. SQLite gives an
        // expression no declared type, so a result without values would otherwise say text.
        static readonly Regex DateItem = new Regex(@"\b(?:dateadd|getdate|getutcdate)\s*\((?>[^()]+|\((?<d>)|\)(?<-d>))*(?(d)(?!))\)\s+AS\s+[""\[]?(\w+)", RegexOptions.IgnoreCase);
        static readonly Regex IntItem = new Regex(@"[,\s](?:\d+|NULL)\s+AS\s+[""\[]?(\w+)", RegexOptions.IgnoreCase);
        static Dictionary<string, CT> ItemTypes(string sql)
        {
            var map = new Dictionary<string, CT>(StringComparer.OrdinalIgnoreCase);
            if (sql == null) return map;
            foreach (Match m in IntItem.Matches(sql)) map[m.Groups[1].Value] = CT.Int;
            foreach (Match m in DateItem.Matches(sql)) map[m.Groups[1].Value] = CT.DateTime;
            return map;
        }

        // ---- types ----
        static CT? FromDecl(string d, out int scale)
        {
            scale = 0;
            if (string.IsNullOrEmpty(d)) return null;
            d = d.ToLowerInvariant(); int lp = d.IndexOf('(');
            string b = (lp < 0 ? d : d.Substring(0, lp)).Trim();
            if (lp > 0) { var parts = d.Substring(lp + 1).TrimEnd(')').Split(','); if (parts.Length > 1) int.TryParse(parts[1].Trim(), out scale); }
            switch (b)
            {
                case "int": case "integer": return CT.Int;
                case "bigint": return CT.BigInt;
                case "smallint": return CT.SmallInt;
                case "tinyint": return CT.TinyInt;
                case "bit": return CT.Bit;
                case "decimal": case "numeric": return CT.Decimal;
                case "money": case "smallmoney": scale = 4; return CT.Decimal;
                case "float": case "real": case "double": return CT.Float;
                case "datetime": case "smalldatetime": case "datetime2": case "date": case "datetimeoffset": return CT.DateTime;
                case "uniqueidentifier": return CT.Guid;
                case "varbinary": case "binary": case "image": case "blob": case "timestamp": case "rowversion": return CT.VarBinary;
                case "char": case "varchar": case "nchar": case "nvarchar": case "text": case "ntext": case "xml": case "sysname": return CT.NVarChar;
            }
            return null;
        }

        static readonly Regex DateRx = new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}$");

        static CT Infer(List<object[]> rows, int i)
        {
            bool l = false, d = false, s = false, b = false, dates = true;
            foreach (var row in rows)
            {
                var v = row[i];
                if (v is long) l = true; else if (v is double) d = true; else if (v is byte[]) b = true;
                else if (v is string) { s = true; dates &= DateRx.IsMatch((string)v); }
            }
            if (s) return dates && !l && !d && !b ? CT.DateTime : CT.NVarChar;
            if (b) return l || d ? CT.NVarChar : CT.VarBinary;
            if (d) return CT.Float;
            return l ? CT.Int : CT.NVarChar;
        }

        // Converts every value to its column's type; a column whose values don't fit falls back to text.
        static void Finish(ResultSet rs)
        {
            for (int c = 0; c < rs.Cols.Count; c++)
            {
                var col = rs.Cols[c];
                var conv = new object[rs.Rows.Count];
                bool ok = true; CT ty = col.Type;
                for (int r = 0; r < rs.Rows.Count && ok; r++) ok = Coerce(rs.Rows[r][c], ref ty, out conv[r]);
                if (ty != col.Type && ok)
                {
                    col.Type = ty;   // widened (int -> bigint): convert again with the final type
                    for (int r = 0; r < rs.Rows.Count && ok; r++) ok = Coerce(rs.Rows[r][c], ref ty, out conv[r]);
                }
                // The type sent to the client can thus differ from the declared one (nvarchar, or
                // bigint for a widened int), which never happens in SQL Server.
                if (!ok) { col.Type = CT.NVarChar; for (int r = 0; r < rs.Rows.Count; r++) conv[r] = F.Str(rs.Rows[r][c]); }
                for (int r = 0; r < rs.Rows.Count; r++) rs.Rows[r][c] = conv[r];
            }
        }

        static bool Coerce(object v, ref CT t, out object r)
        {
            r = null;
            if (F.Null(v)) return true;
            long n; double d; DateTime dt;
            switch (t)
            {
                case CT.Int: case CT.BigInt: case CT.SmallInt: case CT.TinyInt:
                    if (v is string && !Regex.IsMatch(((string)v).Trim(), @"^[-+]?\d+$")) return false;
                    if (!F.ToLong(v, out n)) return false;
                    if (t == CT.TinyInt && (n < 0 || n > 255)) t = CT.Int;
                    if (t == CT.SmallInt && (n < short.MinValue || n > short.MaxValue)) t = CT.Int;
                    if (t == CT.Int && (n < int.MinValue || n > int.MaxValue)) t = CT.BigInt;
                    r = n; return true;
                case CT.Bit:
                    {
                        string s = v as string;
                        if (s != null && s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase)) { r = true; return true; }
                        if (s != null && s.Trim().Equals("false", StringComparison.OrdinalIgnoreCase)) { r = false; return true; }
                        if (!F.ToDouble(v, out d)) return false;
                        r = d != 0; return true;
                    }
                case CT.Float: if (!F.ToDouble(v, out d)) return false; r = d; return true;
                case CT.Decimal:
                    if (v is decimal) { r = v; return true; }
                    if (v is long) { r = (decimal)(long)v; return true; }
                    if (!F.ToDouble(v, out d) || Math.Abs(d) > 7.9e27) return false;
                    r = (decimal)d; return true;
                case CT.DateTime:
                    if (!F.ToDate(v, out dt)) return false;
                    // Dates before 1753-01-01 are raised to that day instead of failing, as an
                    // out-of-range datetime conversion does in SQL Server.
                    r = dt < new DateTime(1753, 1, 1) ? new DateTime(1753, 1, 1) : dt; return true;
                case CT.Guid:
                    {
                        if (v is Guid) { r = v; return true; }
                        var b = v as byte[]; if (b != null && b.Length == 16) { r = new Guid(b); return true; }
                        Guid g; if (!Guid.TryParse(F.Str(v), out g)) return false; r = g; return true;
                    }
                case CT.VarBinary:
                    r = v is byte[] ? v : v is string ? Encoding.UTF8.GetBytes((string)v) : null;
                    return r != null;
                default:
                    r = v is DateTime ? F.Fmt((DateTime)v) : v is bool ? ((bool)v ? "1" : "0") : F.Str(v); return true;
            }
        }
    }
}
