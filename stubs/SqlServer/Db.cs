// Stands in for SQL Server: the database (SQLite, built at start from db/*.sql), stored procedures from db/procs/,
// T-SQL batches, transactions and the SQL Server types of result columns.
using System.Globalization;
using Microsoft.Data.Sqlite;
using SQLitePCL;

class SqlErr : Exception
{
    public int Num;
    public SqlErr(string m, int n = 0) : base(m) { Num = n; }
}

class Col { public string Name; public char T; public byte S; public byte Sc; }

class Db
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    readonly SqliteConnection C = new("Data Source=:memory:");
    readonly sqlite3 H;
    readonly string Dir;
    readonly Dictionary<string, Dictionary<string, string>> schemas = new(StringComparer.OrdinalIgnoreCase);
    public int Tran;
    public object Owner;

    public Db(string dir, string data)
    {
        Dir = dir;
        C.Open();
        H = C.Handle;
        Functions();
        var db = Directory.GetFiles(dir, "*.sql").OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal).ToList();
        Load(db.SelectMany(f => Stmts(File.ReadAllText(f))).ToList());
        if (data != null) Load(Stmts(File.ReadAllText(data)).ToList());
    }

    /// <summary>Splits a SQLite script into statements.</summary>
    static IEnumerable<string> Stmts(string s)
    {
        int st = 0;
        for (int i = 0; i < s.Length; i++)
            if (s[i] == ';' && raw.sqlite3_complete(s[st..(i + 1)]) != 0) { yield return s[st..(i + 1)]; st = i + 1; }
        if (s[st..].Trim().Length > 0) yield return s[st..];
    }

    /// <summary>Runs the statements; those that fail are tried again while any other succeeds.</summary>
    void Load(List<string> todo)
    {
        var err = new List<string>();
        while (todo.Count > 0)
        {
            var failed = new List<string>();
            err.Clear();
            foreach (var s in todo)
                try { Run(NoCase(s), null, null); }
                catch (SqlErr e) { failed.Add(s); err.Add(e.Message + ": " + s.Trim()); }
            if (failed.Count == todo.Count) break;
            todo = failed;
        }
        foreach (var e in err) Console.Error.WriteLine("db: " + e);
    }

    /// <summary>Text columns of CREATE TABLE compare without case, as in SQL Server's usual collation.</summary>
    static string NoCase(string s)
    {
        var t = TSql.Lex(s);
        if (t.Count < 3 || !t[0].Is("create") || !t[1].Is("table")) return s;
        for (int i = t.Count - 3; i >= 0; i--)
            if (t[i].T == "(" && t[i + 1].Is("max") && t[i + 2].T == ")") t.RemoveRange(i, 3);
        var o = new List<Tok>();
        for (int i = 0, d = 0; i < t.Count; i++)
        {
            o.Add(t[i]);
            if (t[i].T == "(") d++; else if (t[i].T == ")") d--;
            if (d != 1 || !t[i].Is("varchar", "nvarchar", "char", "nchar", "text", "ntext", "clob") || i == 0 || t[i - 1].T == "," || t[i - 1].T == "(") continue;
            if (i + 1 < t.Count && t[i + 1].T == "(") { int c = TSql.Close(t, i + 1); o.AddRange(t.GetRange(i + 1, c - i)); i = c; }
            // SQLite's NOCASE folds only ASCII letters, so accented capitals such as É still
            // differ from their small forms, unlike SQL Server's case-insensitive collations.
            if (i + 1 < t.Count && !t[i + 1].Is("collate")) o.Add(new('w', "COLLATE NOCASE"));
        }
        return TSql.Join(o);
    }

    // ---- T-SQL functions the program's statements use ----
    public static DateTime? Date(object v)
    {
        if (v is not string s) return null;
        s = TSql.Iso(s) ?? s;
        return DateTime.TryParse(s, Inv, DateTimeStyles.None, out var d) ? d : null;
    }
    static string Txt(DateTime? d) => d?.ToString("yyyy-MM-dd HH:mm:ss", Inv);
    static readonly Dictionary<string, string> Styles = "1=MM/dd/yy|101=MM/dd/yyyy|2=yy.MM.dd|102=yyyy.MM.dd|3=dd/MM/yy|103=dd/MM/yyyy|4=dd.MM.yy|104=dd.MM.yyyy|5=dd-MM-yy|105=dd-MM-yyyy|8=HH:mm:ss|108=HH:mm:ss|10=MM-dd-yy|110=MM-dd-yyyy|11=yy/MM/dd|111=yyyy/MM/dd|12=yyMMdd|112=yyyyMMdd|20=yyyy-MM-dd HH:mm:ss|120=yyyy-MM-dd HH:mm:ss|21=yyyy-MM-dd HH:mm:ss.fff|121=yyyy-MM-dd HH:mm:ss.fff|23=yyyy-MM-dd|126=yyyy-MM-ddTHH:mm:ss.fff"
        .Split('|').ToDictionary(p => p.Split('=')[0], p => p.Split('=')[1]);

    static long? Part(string p, object v)
    {
        if (Date(v) is not DateTime d) return null;
        // These dateparts count weeks from Monday, and Monday is weekday 1, as SQL Server does
        // only under SET DATEFIRST 1; its us_english default starts the week on Sunday, so Sunday
        // is weekday 1.
        return p.ToLowerInvariant() switch
        {
            "year" or "yy" or "yyyy" => d.Year,
            "month" or "mm" or "m" => d.Month,
            "day" or "dd" or "d" => d.Day,
            "dayofyear" or "dy" or "y" => d.DayOfYear,
            "quarter" or "qq" or "q" => (d.Month + 2) / 3,
            "week" or "wk" or "ww" => Inv.Calendar.GetWeekOfYear(d, CalendarWeekRule.FirstDay, DayOfWeek.Monday),
            "weekday" or "dw" => ((int)d.DayOfWeek + 6) % 7 + 1,
            "hour" or "hh" => d.Hour,
            "minute" or "mi" or "n" => d.Minute,
            "second" or "ss" or "s" => d.Second,
            "iso_week" or "isowk" or "isoww" => ISOWeek.GetWeekOfYear(d),
            _ => throw new Exception("datepart " + p)
        };
    }

    /// <summary>
    /// Any datepart not listed, millisecond included, adds days here, where SQL Server adds the
    /// named unit or rejects a name it does not know.
    /// </summary>
    static DateTime Add(string p, long n, DateTime d) => p.ToLowerInvariant() switch
    {
        "year" or "yy" or "yyyy" => d.AddYears((int)n),
        "quarter" or "qq" or "q" => d.AddMonths(3 * (int)n),
        "month" or "mm" or "m" => d.AddMonths((int)n),
        "week" or "wk" or "ww" => d.AddDays(7 * n),
        "hour" or "hh" => d.AddHours(n),
        "minute" or "mi" or "n" => d.AddMinutes(n),
        "second" or "ss" or "s" => d.AddSeconds(n),
        _ => d.AddDays(n)
    };

    void Functions()
    {
        // GETDATE gives text in whole seconds here, unlike SQL Server, whose GETDATE returns a
        // datetime that keeps milliseconds.
        C.CreateFunction("getdate", () => Txt(DateTime.Now), false);
        C.CreateFunction("todatetime", (object v) => Txt(Date(v)));
        C.CreateFunction("todate", (object v) => Txt(Date(v)?.Date));
        C.CreateFunction("convdate", (object v, string st) => Date(v) is DateTime d && Styles.TryGetValue(st.Trim(), out var f) ? d.ToString(f, Inv) : v is double x ? x.ToString(Inv) : v?.ToString());
        C.CreateFunction("datepart", (string p, object v) => Part(p, v));
        foreach (var p in new[] { "year", "month", "day" }) C.CreateFunction(p, (object v) => Part(p, v));
        C.CreateFunction("getISOwkYear", (object v) => Date(v) is DateTime d ? ISOWeek.GetYear(d) : (long?)null);
        C.CreateFunction("dateadd", (string p, long n, object v) => Date(v) is DateTime d ? Txt(Add(p, n, d)) : null);
        C.CreateFunction("datediff", (string p, object a, object b) =>
        {
            if (Date(a) is not DateTime x || Date(b) is not DateTime y) return (long?)null;
            // Week differences count Monday boundaries here, while SQL Server's DATEDIFF always
            // counts Sunday boundaries whatever DATEFIRST is set to; any datepart not listed gives
            // days instead of that unit or an error.
            return p.ToLowerInvariant() switch
            {
                "year" or "yy" or "yyyy" => y.Year - x.Year,
                "month" or "mm" or "m" => (y.Year - x.Year) * 12 + y.Month - x.Month,
                "week" or "wk" or "ww" => ((long)(y.Date - x.Date).TotalDays + ((int)x.DayOfWeek + 6) % 7 - ((int)y.DayOfWeek + 6) % 7) / 7,
                "hour" or "hh" => (long)(y - x).TotalHours,
                "minute" or "mi" or "n" => (long)(y - x).TotalMinutes,
                "second" or "ss" or "s" => (long)(y - x).TotalSeconds,
                _ => (long)(y.Date - x.Date).TotalDays
            };
        });
        C.CreateFunction("len", (string s) => s?.TrimEnd(' ').Length);
        C.CreateFunction("charindex", (string a, string b) => a == null || b == null ? (long?)null : b.IndexOf(a, StringComparison.OrdinalIgnoreCase) + 1);
        C.CreateFunction("charindex", (string a, string b, long s) => a == null || b == null ? (long?)null : s > b.Length ? 0 : b.IndexOf(a, (int)Math.Max(s - 1, 0), StringComparison.OrdinalIgnoreCase) + 1);
        // A negative length gives an empty string here, where SQL Server's LEFT and RIGHT raise an
        // invalid length error.
        C.CreateFunction("left", (string s, long n) => s?[..(int)Math.Clamp(n, 0, s.Length)]);
        C.CreateFunction("right", (string s, long n) => s?[^(int)Math.Clamp(n, 0, s.Length)..]);
        // A negative count gives an empty string here, while SQL Server's REPLICATE returns NULL.
        C.CreateFunction("replicate", (string s, long n) => s == null ? null : string.Concat(Enumerable.Repeat(s, (int)Math.Max(n, 0))));
        C.CreateFunction<string, object>("raiserror", m => throw new Exception("\u0001" + m));
    }

    // ---- running statements ----
    static SqlErr Err(string m)
    {
        if (m.StartsWith('\u0001')) return new SqlErr(m[1..], 50000);
        // Any message not matched here gets error number 0, not the number SQL Server would report
        // for that failure.
        int n = m.StartsWith("no such table") ? 208 : m.StartsWith("no such column") ? 207 : m.StartsWith("UNIQUE") ? 2627
            : m.StartsWith("FOREIGN KEY") ? 547 : m.StartsWith("NOT NULL") ? 515 : m.Contains("syntax error") ? 102 : 0;
        return new SqlErr(m, n);
    }

    /// <summary>Runs SQLite statements with @parameters bound by name; results go to w (null: discarded).</summary>
    public void Run(string sql, Dictionary<string, object> p, Tds w)
    {
        while (!string.IsNullOrWhiteSpace(sql))
        {
            if (raw.sqlite3_prepare_v2(H, sql, out var st, out sql) != 0) throw Err(raw.sqlite3_errmsg(H).utf8_to_string());
            using (st)
            {
                if (st.IsInvalid) continue;
                for (int i = 1; i <= raw.sqlite3_bind_parameter_count(st); i++)
                {
                    object v = null;
                    p?.TryGetValue(raw.sqlite3_bind_parameter_name(st, i).utf8_to_string(), out v);
                    _ = v switch
                    {
                        long l => raw.sqlite3_bind_int64(st, i, l),
                        double x => raw.sqlite3_bind_double(st, i, x),
                        string s => raw.sqlite3_bind_text(st, i, s),
                        byte[] b => raw.sqlite3_bind_blob(st, i, b),
                        _ => raw.sqlite3_bind_null(st, i)
                    };
                }
                int n = raw.sqlite3_column_count(st), rc;
                var rows = new List<object[]>();
                while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
                {
                    var r = new object[n];
                    for (int i = 0; i < n; i++)
                        r[i] = raw.sqlite3_column_type(st, i) switch
                        {
                            raw.SQLITE_INTEGER => raw.sqlite3_column_int64(st, i),
                            raw.SQLITE_FLOAT => raw.sqlite3_column_double(st, i),
                            raw.SQLITE_TEXT => raw.sqlite3_column_text(st, i).utf8_to_string(),
                            raw.SQLITE_BLOB => raw.sqlite3_column_blob(st, i).ToArray(),
                            _ => null
                        };
                    rows.Add(r);
                }
                if (rc != raw.SQLITE_DONE) throw Err(raw.sqlite3_errmsg(H).utf8_to_string());
                string text = raw.sqlite3_sql(st).utf8_to_string();
                var first = TSql.Lex(text.Length > 40 ? text[..40] : text).FirstOrDefault();
                if (first.Is("create", "drop", "alter")) schemas.Clear();
                if (w == null) continue;
                if (n > 0) w.Result(Cols(st, text, rows), rows);
                else w.Done(raw.sqlite3_stmt_readonly(st) == 0 && !first.Is("create", "drop", "alter", "pragma"), raw.sqlite3_changes(H), false);
            }
        }
    }

    /// <summary>SQL Server type of each result column: declared type, else the select list's CAST/function/column, else the values.</summary>
    List<Col> Cols(sqlite3_stmt st, string sql, List<object[]> rows)
    {
        var cols = new List<Col>();
        (Dictionary<string, List<Tok>> items, List<(string t, string a)> from)? sel = null;
        for (int i = 0; i < raw.sqlite3_column_count(st); i++)
        {
            string name = raw.sqlite3_column_name(st, i).utf8_to_string(), decl = raw.sqlite3_column_decltype(st, i).utf8_to_string();
            if (decl == null)
            {
                sel ??= TSql.Select(TSql.Lex(sql));
                var (items, from) = sel.Value;
                decl = items.TryGetValue(name, out var e) ? TSql.Type(e, from, ColType) : ColType(null, name, from);
            }
            var c = FromDecl(decl) ?? Infer(rows, i);
            c.Name = name;
            cols.Add(c);
        }
        return cols;
    }

    static Col FromDecl(string d)
    {
        if (string.IsNullOrEmpty(d)) return null;
        d = d.ToUpperInvariant();
        var m = System.Text.RegularExpressions.Regex.Match(d, @"\(\s*\d+\s*,\s*(\d+)");
        return d.Contains("BIGINT") ? new() { T = 'i', S = 8 } : d.Contains("SMALLINT") ? new() { T = 'i', S = 2 } : d.Contains("TINYINT") ? new() { T = 'i', S = 1 }
            : d.Contains("INT") ? new() { T = 'i', S = 4 } : d.Contains("BIT") || d.Contains("BOOL") ? new() { T = 'b' }
            : d.Contains("MONEY") ? new() { T = 'd', Sc = 4 } : d.Contains("DEC") || d.StartsWith("NUMERIC") ? new() { T = 'd', Sc = (byte)(m.Success ? int.Parse(m.Groups[1].Value) : 0) }
            : d.Contains("FLOA") || d.Contains("REAL") || d.Contains("DOUB") ? new() { T = 'f' } : d.Contains("DATE") ? new() { T = 't' }
            : d.Contains("CHAR") || d.Contains("TEXT") || d.Contains("CLOB") || d.Contains("TIME") || d.Contains("UNIQUE") ? new() { T = 's' }
            : d.Contains("BLOB") || d.Contains("BINARY") || d.Contains("IMAGE") ? new() { T = 'x' } : null;
    }

    static Col Infer(List<object[]> rows, int i)
    {
        var vs = rows.Select(r => r[i]).Where(v => v != null).ToList();
        if (vs.Any(v => v is byte[])) return new() { T = 'x' };
        if (vs.Count == 0 || vs.Any(v => v is string)) return new() { T = 's' };
        if (vs.Any(v => v is double)) return new() { T = 'f' };
        return new() { T = 'i', S = (byte)(vs.All(v => (long)v is >= int.MinValue and <= int.MaxValue) ? 4 : 8) };
    }

    /// <summary>Declared type of a column of the FROM tables/views (for a view column: its expression's type).</summary>
    string ColType(string q, string name, List<(string t, string a)> from) => ColType(q, name, from, 0);

    string ColType(string q, string name, List<(string t, string a)> from, int depth)
    {
        if (depth > 8) return null;
        foreach (var (t, a) in from)
            if (q == null || q.Equals(a, StringComparison.OrdinalIgnoreCase) || q.Equals(t, StringComparison.OrdinalIgnoreCase))
                if (Schema(t, depth).TryGetValue(name, out var ty) && ty != null) return ty;
        return null;
    }

    Dictionary<string, string> Schema(string t, int depth)
    {
        if (schemas.TryGetValue(t, out var s)) return s;
        s = new(StringComparer.OrdinalIgnoreCase);
        schemas[t] = s;
        var cols = Query("select name, type from pragma_table_info(@t)", t);
        var def = Query("select sql from sqlite_master where type = 'view' and name = @t collate nocase", t);
        foreach (var r in cols) s[(string)r[0]] = r[1] is string ty && ty != "" && ty != "NUM" ? ty : null;
        if (def.Count > 0 && def[0][0] is string sql)
        {
            var x = TSql.Lex(sql);
            int a = x.FindIndex(k => k.Is("as"));
            var (items, from) = TSql.Select(x.GetRange(a + 1, x.Count - a - 1));
            foreach (var (n, e) in items)
                if (TSql.Type(e, from, (q, c, f) => ColType(q, c, f, depth + 1)) is string ty) s[n] = ty;
        }
        return s;
    }

    List<object[]> Query(string sql, string t)
    {
        var rows = new List<object[]>();
        raw.sqlite3_prepare_v2(H, sql, out var st);
        using (st)
        {
            raw.sqlite3_bind_text(st, 1, t);
            while (raw.sqlite3_step(st) == raw.SQLITE_ROW)
                rows.Add(Enumerable.Range(0, raw.sqlite3_column_count(st)).Select(i => (object)raw.sqlite3_column_text(st, i).utf8_to_string()).ToArray());
        }
        return rows;
    }

    // ---- T-SQL batches, procedures, transactions ----
    /// <summary>Runs a T-SQL batch; false when a statement failed (its error is in w).</summary>
    public bool Batch(string text, Dictionary<string, object> p, Tds w, Session s)
    {
        foreach (var x in TSql.Split(TSql.Lex(text)))
            try
            {
                // SET options other than ANSI_NULLS, and PRINT, DECLARE, USE and REVERT, do
                // nothing here, where SQL Server would set the option, send the message, declare
                // the variable or switch context.
                if (x[0].Is("exec", "execute") && x.Count > 1 && !x[1].Is("as")) Exec(x, p, w);
                else if (x[0].Is("set")) { if (x.Count > 2 && x[1].Is("ansi_nulls")) s.AnsiOff = x[2].Is("off"); }
                else if (x[0].Is("begin") && x.Count > 1 && x[1].Is("tran", "transaction")) Begin(s);
                else if (x[0].Is("commit")) Commit();
                else if (x[0].Is("rollback")) Rollback();
                else if (!x[0].Is("exec", "execute", "revert", "print", "declare", "use"))
                    Run(TSql.Rewrite(x, s.AnsiOff, Tran), p, w);
            }
            catch (SqlErr e)
            {
                if (e.Num != -1) { w.Error(e.Num, e.Message); w.Done(false, 0, false, true); }
                return false;
            }
        return true;
    }

    /// <summary>exec [@r =] name @a = x, @b ... (a positional @variable is passed under its own name)</summary>
    void Exec(List<Tok> x, Dictionary<string, object> p, Tds w)
    {
        int i = x.Count > 3 && x[1].T.StartsWith('@') && x[2].T == "=" ? 3 : 1;
        string name = x[i].N;
        for (i++; i + 1 < x.Count && x[i].T == "."; i += 2) name = x[i + 1].N;
        var a = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        if (i < x.Count)
            foreach (var arg in TSql.Args(x.GetRange(i, x.Count - i)))
            {
                // OUTPUT markers are dropped and no value is written back to the caller's
                // variable, unlike SQL Server, which returns output parameters.
                var e = arg.Where(t => !t.Is("output", "out")).ToList();
                if (e.Count == 0 || !e[0].T.StartsWith('@')) continue;
                var vals = new List<object[]>();
                Run("select " + TSql.Rewrite(e.Count > 2 && e[1].T == "=" ? e.GetRange(2, e.Count - 2) : e, false, Tran), p, new Tds { Rows = vals });
                a[e[0].T] = vals[0][0];
            }
        Proc(name, a, w);
    }

    string ProcFile(string name)
    {
        var d = Path.Combine(Dir, "procs");
        var f = Directory.Exists(d) ? Directory.GetFiles(d, "*.sql").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).Equals(name, StringComparison.OrdinalIgnoreCase)) : null;
        return f != null ? File.ReadAllText(f) : throw new SqlErr($"Could not find stored procedure '{name}'.", 2812);
    }

    /// <summary>Runs a stored procedure: its statements' results, then RETURNSTATUS and DONEPROC.</summary>
    public void Proc(string name, Dictionary<string, object> p, Tds w)
    {
        bool inProc = w.InProc;
        w.InProc = true;
        try { Run(ProcFile(name), p, w); }
        catch (SqlErr e) { w.Error(e.Num, e.Message); w.Done(false, 0, false, true); w.ReturnStatus(-6); w.Done(false, 0, false, true, 0xFE); throw new SqlErr(e.Message, -1); }
        finally { w.InProc = inProc; }
        w.ReturnStatus(0);
        w.Done(false, 0, false, false, 0xFE);
    }

    void Exec0(string s) { raw.sqlite3_exec(H, s); }
    public void Begin(object s) { if (Tran++ == 0) { Exec0("BEGIN"); Owner = s; } }
    /// <summary>
    /// COMMIT or ROLLBACK with no open transaction does nothing here, where SQL Server raises
    /// errors 3902 and 3903.
    /// </summary>
    public void Commit() { if (Tran > 0 && --Tran == 0) Exec0("COMMIT"); }
    public void Rollback() { if (Tran > 0) { Tran = 0; Exec0("ROLLBACK"); } }
    public void Drop(object s) { if (Tran > 0 && Owner == s) Rollback(); }
}
