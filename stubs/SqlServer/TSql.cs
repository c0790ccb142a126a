// Stands in for SQL Server: reads the T-SQL the program sends (tokens, statements) and rewrites it for SQLite.
using System.Globalization;
using System.Text.RegularExpressions;

record struct Tok(char K, string T)
{
    // K: w word or @name, n number, s 'string', q [name] or "name", p punctuation
    public bool Is(params string[] w)
    {
        if (K == 'w') foreach (var x in w) if (x.Equals(T, StringComparison.OrdinalIgnoreCase)) return true;
        return false;
    }
    public bool Name => K == 'q' || K == 'w' && !T.StartsWith('@');
    public string N => K == 'q' ? T[1..^1].Replace(T[0] == '[' ? "]]" : "\"\"", T[0] == '[' ? "]" : "\"") : T;
}

static class TSql
{
    public static List<Tok> Lex(string s)
    {
        var r = new List<Tok>();
        int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i];
            int st = i;
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
            if (c == '/' && i + 1 < n && s[i + 1] == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? n : e + 2; continue; }
            if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { st = ++i; c = '\''; }
            if (c == '\'' || c == '"' || c == '[')
            {
                char end = c == '[' ? ']' : c;
                for (i++; i < n; i++)
                    if (s[i] == end) { if (i + 1 < n && s[i + 1] == end) i++; else break; }
                i = Math.Min(i + 1, n);
                r.Add(new(c == '\'' ? 's' : 'q', s[st..i]));
            }
            else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
            {
                while (i < n && (char.IsLetterOrDigit(s[i]) || "_@#$".Contains(s[i]))) i++;
                r.Add(new('w', s[st..i]));
            }
            else if (char.IsDigit(c) || c == '.' && i + 1 < n && char.IsDigit(s[i + 1]))
            {
                while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '.')) i++;
                r.Add(new('n', s[st..i]));
            }
            else
            {
                i += i + 1 < n && new[] { "<>", "<=", ">=", "!=", "||", "==", "!<", "!>" }.Contains(s.Substring(i, 2)) ? 2 : 1;
                r.Add(new('p', s[st..i]));
            }
        }
        return r;
    }

    public static string Join(IEnumerable<Tok> t) => string.Join(" ", t.Select(k => k.T));

    /// <summary>Index of the ")" closing the "(" at i.</summary>
    public static int Close(List<Tok> t, int i)
    {
        for (int d = 0; i < t.Count; i++)
            if (t[i].T == "(" && t[i].K == 'p') d++;
            else if (t[i].T == ")" && t[i].K == 'p' && --d == 0) return i;
        return t.Count - 1;
    }

    /// <summary>Splits tokens at depth-0 commas.</summary>
    public static List<List<Tok>> Args(List<Tok> t)
    {
        var r = new List<List<Tok>> { new() };
        int d = 0;
        foreach (var k in t)
        {
            if (k.K == 'p') { if (k.T == "(") d++; else if (k.T == ")") d--; else if (k.T == "," && d == 0) { r.Add(new()); continue; } }
            r[^1].Add(k);
        }
        return r;
    }

    /// <summary>Splits a T-SQL batch into statements (";" or a keyword that starts a new statement).</summary>
    public static List<List<Tok>> Split(List<Tok> t)
    {
        var r = new List<List<Tok>>();
        var cur = new List<Tok>();
        int d = 0;
        bool sel = false, set = false;
        foreach (var k in t)
        {
            if (d == 0 && k.K == 'p' && k.T == ";") { if (cur.Count > 0) r.Add(cur); cur = new(); sel = set = false; continue; }
            if (d == 0 && k.K == 'w' && cur.Count > 0 && Starts(k, cur, sel, set)) { r.Add(cur); cur = new(); sel = set = false; }
            if (k.K == 'p') { if (k.T == "(") d++; else if (k.T == ")") d--; }
            if (d == 0) { sel |= k.Is("select", "values"); set |= k.Is("set"); }
            cur.Add(k);
        }
        if (cur.Count > 0) r.Add(cur);
        return r;
    }

    static bool Starts(Tok k, List<Tok> cur, bool sel, bool set)
    {
        var f = cur[0];
        if (f.Is("create")) return false;
        if (k.Is("select"))
            return !cur[^1].Is("union", "all", "except", "intersect") && !(f.Is("insert", "with") && !sel);
        if (k.Is("set")) return !(f.Is("update") && !set);
        if (k.Is("insert", "update", "delete")) return !cur[^1].Is("on");
        return k.Is("exec", "execute", "declare", "revert", "print", "commit", "rollback", "begin", "truncate",
            "drop", "alter", "create", "use", "if", "while", "return");
    }

    static readonly string[] Hints = { "nolock", "rowlock", "updlock", "holdlock", "readpast", "tablock", "tablockx", "readcommitted", "readuncommitted", "xlock", "paglock", "serializable", "repeatableread", "noexpand" };
    static readonly Regex Dmy = new(@"^(\d{1,2})[-/.](\d{1,2})[-/.](\d{4})(?:[ T]+(\d{1,2}):(\d{2})(?::(\d{2})(?:\.\d+)?)?\s*([ap])?\.?\s*m?\.?)?$", RegexOptions.IgnoreCase);

    /// <summary>A text in SQL Server's dmy form ('dd-MM-yyyy[ HH:mm:ss]') as the stored ISO form, else null.</summary>
    public static string Iso(string s)
    {
        var m = Dmy.Match(s.Trim());
        if (!m.Success) return null;
        int h = m.Groups[4].Success ? int.Parse(m.Groups[4].Value) : 0;
        if (m.Groups[7].Success) h = h % 12 + (char.ToLower(m.Groups[7].Value[0]) == 'p' ? 12 : 0);
        try
        {
            return new DateTime(int.Parse(m.Groups[3].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[1].Value), h,
                m.Groups[5].Success ? int.Parse(m.Groups[5].Value) : 0, m.Groups[6].Success ? int.Parse(m.Groups[6].Value) : 0)
                .ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
        catch (ArgumentException) { return null; }
    }

    static bool CharType(Tok k) => k.Is("varchar", "nvarchar", "char", "nchar", "text", "ntext", "sysname");

    /// <summary>T-SQL statement → SQLite statement.</summary>
    public static string Rewrite(List<Tok> x, bool ansiOff, int tranCount)
    {
        var o = new List<Tok>();
        for (int i = 0; i < x.Count; i++)
        {
            var k = x[i];
            Tok At(int j) => j < x.Count ? x[j] : new('p', "");
            if (k.Name && At(i + 1).T == ".")
            {
                if (k.N.Equals("dbo", StringComparison.OrdinalIgnoreCase) && At(i + 2).Name) { i++; continue; }
                if (At(i + 2).T == "." && At(i + 3).Name) { i += 2; continue; }
                if (At(i + 2).Name && At(i + 2).N.Equals("dbo", StringComparison.OrdinalIgnoreCase) && At(i + 3).T == ".") { i++; continue; }
                if (k.Is("information_schema") && At(i + 2).Is("columns"))
                {
                    o.AddRange(Lex("(select m.name as table_name, p.name as column_name, p.type as data_type, p.cid + 1 as ordinal_position from sqlite_master m join pragma_table_info(m.name) p where m.type in ('table','view'))"));
                    i += 2; continue;
                }
            }
            if (k.T == "(" && At(i + 1).Is("max") && At(i + 2).T == ")") { i += 2; continue; }
            // Table hints are removed here, so NOLOCK, UPDLOCK and the others have no effect,
            // unlike SQL Server, which applies them as locking hints.
            if (k.Is("with") && At(i + 1).T == "(" && Hints.Any(h => At(i + 2).Is(h))) { i = Close(x, i + 1); continue; }
            if (k.Is("@@identity") || k.Is("scope_identity") && At(i + 1).T == "(") { o.AddRange(Lex("last_insert_rowid()")); if (k.Is("scope_identity")) i += 2; continue; }
            if (k.Is("@@rowcount")) { o.AddRange(Lex("changes()")); continue; }
            if (k.Is("@@trancount")) { o.Add(new('n', tranCount.ToString())); continue; }
            if (k.Is("isnull") && At(i + 1).T == "(") k = new('w', "ifnull");
            if (k.Is("datepart", "dateadd", "datediff", "datename") && At(i + 1).T == "(" && At(i + 2).K == 'w')
            {
                o.Add(k); o.Add(At(i + 1)); o.Add(new('s', "'" + At(i + 2).T + "'")); i += 2; continue;
            }
            if (k.K == 's' && Iso(k.T[1..^1]) is string iso) k = new('s', "'" + iso + "'");
            if (k.K == 'q' && k.T.Contains("]]")) k = new('q', "\"" + k.N.Replace("\"", "\"\"") + "\"");
            if (i == 0 && k.Is("delete") && !At(1).Is("from")) { o.Add(k); k = new('w', "from"); }
            if (i == 0 && k.Is("insert") && !At(1).Is("into")) { o.Add(k); k = new('w', "into"); }
            if (i == 0 && k.Is("truncate") && At(1).Is("table")) { o.AddRange(Lex("delete from")); i++; continue; }
            o.Add(k);
        }
        Top(o);
        Convert(o);
        Concat(o);
        if (ansiOff)
        {
            bool where = false;
            for (int i = 0; i < o.Count; i++)
            {
                if (o[i].Is("where", "on", "having")) where = true;
                if (o[i].Is("set")) where = false;
                if (!where || o[i].K != 'p' || o[i].T != "=" && o[i].T != "<>" && o[i].T != "!=") continue;
                bool Var(int j) => j >= 0 && j < o.Count && (o[j].K == 'w' && o[j].T.StartsWith('@') && !o[j].T.StartsWith("@@") || o[j].Is("null"));
                if (Var(i - 1) || Var(i + 1)) o[i] = new('w', o[i].T == "=" ? "IS" : "IS NOT");
            }
        }
        return Join(o);
    }

    /// <summary>select [distinct] top n ... → select [distinct] ... limit n</summary>
    static void Top(List<Tok> o)
    {
        for (int i = 0; i < o.Count; i++)
        {
            if (!o[i].Is("select")) continue;
            int j = i + 1;
            if (j < o.Count && o[j].Is("distinct", "all")) j++;
            if (j + 1 >= o.Count || !o[j].Is("top")) continue;
            int e = o[j + 1].T == "(" ? Close(o, j + 1) + 1 : j + 2;
            var lim = o.GetRange(j + 1, e - j - 1);
            if (e < o.Count && o[e].Is("percent")) { lim = null; e++; }
            if (e + 1 < o.Count && o[e].Is("with") && o[e + 1].Is("ties")) e += 2;
            o.RemoveRange(j, e - j);
            if (lim == null) continue;
            int p = i, d = 0;
            for (; p < o.Count; p++)
                if (o[p].T == "(" && o[p].K == 'p') d++;
                else if (o[p].T == ")" && o[p].K == 'p' && --d < 0) break;
            o.Insert(p, new('w', "LIMIT"));
            o.InsertRange(p + 1, lim);
        }
    }

    /// <summary>convert(type, x[, style]) and cast(x as type) → SQLite (dates through todate/todatetime/convdate).</summary>
    static void Convert(List<Tok> o)
    {
        for (int i = o.Count - 2; i >= 0; i--)
        {
            bool cv = o[i].Is("convert"), ca = o[i].Is("cast");
            if (!cv && !ca || o[i + 1].T != "(") continue;
            int c = Close(o, i + 1);
            var inner = o.GetRange(i + 2, c - i - 2);
            List<Tok> type, expr;
            string style = null;
            if (cv)
            {
                var a = Args(inner);
                if (a.Count < 2) continue;
                type = a[0]; expr = a[1];
                if (a.Count > 2) style = Join(a[2]);
            }
            else
            {
                int d = 0, asAt = -1;
                for (int j = 0; j < inner.Count && asAt < 0; j++)
                    if (inner[j].T == "(") d++; else if (inner[j].T == ")") d--; else if (d == 0 && inner[j].Is("as")) asAt = j;
                if (asAt < 0) continue;
                expr = inner.GetRange(0, asAt); type = inner.GetRange(asAt + 1, inner.Count - asAt - 1);
            }
            var r = new List<Tok>();
            if (type[0].Is("date", "datetime", "datetime2", "smalldatetime", "datetimeoffset"))
            {
                r.Add(new('w', type[0].Is("date") ? "todate" : "todatetime")); r.Add(new('p', "(")); r.AddRange(expr); r.Add(new('p', ")"));
            }
            else if (style != null && CharType(type[0]))
            {
                r.Add(new('w', "convdate")); r.Add(new('p', "(")); r.AddRange(expr); r.Add(new('p', ",")); r.Add(new('s', "'" + style + "'")); r.Add(new('p', ")"));
            }
            else
            {
                r.Add(new('w', "CAST")); r.Add(new('p', "(")); r.AddRange(expr); r.Add(new('w', "AS")); r.AddRange(type); r.Add(new('p', ")"));
            }
            o.RemoveRange(i, c - i + 1);
            o.InsertRange(i, r);
        }
    }

    static readonly string[] StrFn = { "convdate", "strftime", "substr", "substring", "replace", "upper", "lower", "trim", "ltrim", "rtrim", "left", "right", "printf", "replicate", "char", "nchar", "datename" };

    /// <summary>The + of a chain that holds a text operand becomes ||.</summary>
    static void Concat(List<Tok> o)
    {
        int Open(int c) { for (int d = 0, j = c; j >= 0; j--) { if (o[j].T == ")") d++; else if (o[j].T == "(" && --d == 0) return j; } return 0; }
        (int, int) Left(int p)
        {
            int l = p - 1;
            if (l < 0) return (0, -1);
            if (o[l].T == ")") { int m = Open(l); return (m > 0 && o[m - 1].K == 'w' ? m - 1 : m, l); }
            while (l >= 2 && o[l - 1].T == ".") l -= 2;
            return (l, p - 1);
        }
        (int, int) Right(int p)
        {
            int r = p + 1;
            if (r >= o.Count) return (r, r - 1);
            if (o[r].K == 'w' && r + 1 < o.Count && o[r + 1].T == "(") return (r, Close(o, r + 1));
            if (o[r].T == "(") return (r, Close(o, r));
            while (r + 2 < o.Count && o[r + 1].T == ".") r += 2;
            return (p + 1, r);
        }
        bool Str(int a, int b)
        {
            if (a > b) return false;
            if (a == b) return o[a].K == 's';
            int f = o[a].T == "(" ? a : a + 1;
            if (o[a].K == 'w' && (StrFn.Any(s => o[a].Is(s)) || o[a].Is("cast") && CharType(o[b - 1].T == ")" ? o[Open(b - 1) - 1] : o[b - 1]))) return true;
            for (int j = f + 1, d = 0; j < b; j++)
            {
                if (o[j].T == "(") d++; else if (o[j].T == ")") d--;
                else if (d == 0 && (o[j].T == "||" || o[j].K == 's' && (o[a].T == "(" || o[a].Is("ifnull", "coalesce", "iif")))) return true;
            }
            return false;
        }
        for (bool ch = true; ch;)
        {
            ch = false;
            for (int p = 0; p < o.Count; p++)
            {
                if (o[p].K != 'p' || o[p].T != "+") continue;
                var (la, lb) = Left(p);
                var (ra, rb) = Right(p);
                if (Str(la, lb) || Str(ra, rb) || la > 0 && o[la - 1].T == "||" || rb + 1 < o.Count && o[rb + 1].T == "||")
                { o[p] = new('p', "||"); ch = true; }
            }
        }
    }

    /// <summary>The select list (alias → expression) and the FROM tables (name, alias) of a SELECT statement.</summary>
    public static (Dictionary<string, List<Tok>> items, List<(string t, string a)> from) Select(List<Tok> x)
    {
        var items = new Dictionary<string, List<Tok>>(StringComparer.OrdinalIgnoreCase);
        var from = new List<(string, string)>();
        int d = 0, s = -1;
        for (int i = 0; i < x.Count; i++)
        {
            if (x[i].T == "(") d++; else if (x[i].T == ")") d--;
            else if (d == 0 && x[i].Is("select")) { s = i + 1; break; }
        }
        if (s < 0) return (items, from);
        if (s < x.Count && x[s].Is("distinct", "all")) s++;
        int f = s;
        for (d = 0; f < x.Count; f++)
        {
            if (x[f].T == "(") d++; else if (x[f].T == ")") d--;
            else if (d == 0 && x[f].Is("from", "where", "group", "order", "union", "limit")) break;
        }
        foreach (var it in Args(x.GetRange(s, f - s)))
        {
            if (it.Count == 0) continue;
            string alias = null;
            var e = it;
            if (it.Count >= 3 && it[^2].Is("as")) { alias = it[^1].N; e = it.GetRange(0, it.Count - 2); }
            else if (it.Count >= 2 && (it[^1].Name || it[^1].K == 's') && !it[^1].Is("end") && (it[^2].K != 'p' || it[^2].T == ")"))
            { alias = it[^1].K == 's' ? it[^1].T[1..^1] : it[^1].N; e = it.GetRange(0, it.Count - 1); }
            else if (it[^1].Name && (it.Count == 1 || it[^2].T == ".")) alias = it[^1].N;
            if (alias != null) items[alias] = e;
        }
        if (f >= x.Count || !x[f].Is("from")) return (items, from);
        for (int i = f; i < x.Count; i++)
        {
            if (x[i].T == "(") { i = Close(x, i); continue; }
            if (x[i].Is("where", "group", "order", "having", "limit", "union", "except", "intersect")) break;
            if (!(x[i].Is("from", "join") || x[i].T == ",") || i + 1 >= x.Count || !x[i + 1].Name) continue;
            string t = x[i + 1].N, a = t;
            int j = i + 2;
            if (j < x.Count && x[j].Is("as")) j++;
            if (j < x.Count && x[j].Name && !x[j].Is("on", "where", "inner", "left", "right", "full", "cross", "outer", "join", "group", "order", "limit", "union", "natural", "using"))
                a = x[j].N;
            from.Add((t, a));
        }
        return (items, from);
    }

    /// <summary>Declared type of an expression: CAST, typed functions, or the column it wraps; null when unknown.</summary>
    public static string Type(List<Tok> e, List<(string t, string a)> from, Func<string, string, List<(string t, string a)>, string> col)
    {
        if (e.Count == 0) return null;
        while (e.Count > 2 && e[0].T == "(" && Close(e, 0) == e.Count - 1) e = e.GetRange(1, e.Count - 2);
        if (e.Count == 1) return e[0].K == 's' ? "NVARCHAR" : e[0].Name ? col(null, e[0].N, from) : null;
        if (e.Count == 3 && e[1].T == "." && e[2].Name) return col(e[0].N, e[2].N, from);
        for (int j = 0, d = 0; j < e.Count; j++)
        {
            if (e[j].T == "(") d++; else if (e[j].T == ")") d--; else if (d == 0 && e[j].T == "||") return "NVARCHAR";
        }
        if (e[0].Is("case"))
        {
            int th = e.FindIndex(k => k.Is("then")), en = e.FindIndex(th + 1, k => k.Is("when", "else", "end"));
            return th < 0 || en < 0 ? null : Type(e.GetRange(th + 1, en - th - 1), from, col);
        }
        if (e[0].K != 'w' || e[1].T != "(" || Close(e, 1) != e.Count - 1) return null;
        var f = e[0];
        var inner = e.GetRange(2, e.Count - 3);
        if (f.Is("cast"))
        {
            int a = inner.FindLastIndex(k => k.Is("as"));
            return a < 0 ? null : Join(inner.Skip(a + 1));
        }
        if (f.Is("ifnull", "coalesce", "max", "min", "sum", "abs", "round", "avg", "nullif", "total")) return Type(Args(inner)[0], from, col);
        if (f.Is("todatetime", "todate", "getdate", "dateadd", "datetime", "date")) return "DATETIME";
        if (f.Is("count", "datepart", "year", "month", "day", "getisowkyear", "len", "length", "charindex", "instr", "datediff")) return "INT";
        if (StrFn.Any(s => f.Is(s)) || f.Is("group_concat", "format")) return "NVARCHAR";
        return null;
    }
}
