// SQL Server stand-in of this project: T-SQL -> PostgreSQL translation (token based) and the batch executor.
// Supported subset: statements split without ';' (SELECT/INSERT/UPDATE/DELETE/DECLARE/SET start one), db..table and
// dbo. prefixes, WITH(NOLOCK) hints (dropped; UPDLOCK -> FOR UPDATE), TOP(n)/TOP n (-> LIMIT, also in subqueries), ISNULL, CONVERT(type, x[, style]),
// CAST type names, FORMAT(x,'N2'), DATEADD/DATEDIFF/DATEPART(word, ...), COUNT -> int, LIKE -> ILIKE (CI collation),
// 'alias' and expr-alias column names, unnamed columns -> "", SCOPE_IDENTITY()/@@IDENTITY/@@ROWCOUNT, parameters
// @name -> $n (untyped), and a small interpreter for DECLARE @v type / DECLARE @t TABLE(...) / SET @v = / SELECT @v = ...
// (the COALESCE(@v + sep, '') + x concatenation idiom becomes string_agg). No IF/WHILE/EXEC/procedures.
using System.Globalization;
using System.Text;
using Npgsql;
using NpgsqlTypes;

enum K { Word, QIdent, Str, Num, Var, Op, Raw }
record Tok(K K, string S)
{
    public bool Is(string w) => K == K.Word && string.Equals(S, w, StringComparison.OrdinalIgnoreCase);
    public bool IsOp(string o) => K == K.Op && S == o;
}

/// <summary>A parameter value as it came over TDS: text for PostgreSQL (untyped) and the .NET value (typed retry).</summary>
record Prm(string Text, object Value);

/// <summary>One statement's outcome: a row set (Cols != null) and/or a row count.</summary>
class Res
{
    public List<ColInfo> Cols; public List<object[]> Rows = new();
    public long Count; public bool HasCount; public ushort CurCmd = 0xC1;
}
record ColInfo(string Name, Type NetType, int? Precision, int? Scale);

static class Lexer
{
    public static readonly HashSet<string> Keywords = new(StringComparer.OrdinalIgnoreCase) {
        "select","from","where","and","or","not","null","is","in","like","ilike","between","as","on","join","left","right",
        "inner","outer","full","cross","group","order","by","having","union","all","except","intersect","distinct","top",
        "case","when","then","else","end","asc","desc","offset","fetch","first","next","rows","row","only","limit","insert",
        "into","values","update","set","delete","declare","table","exists","over","partition","with","nolock","true","false",
        "int","integer","bigint","smallint","tinyint","bit","varchar","nvarchar","char","nchar","text","ntext","date",
        "datetime","datetime2","decimal","numeric","float","real","money","primary","key","references","create","view",
        "default","unique","constraint","foreign","check","index","serial","bigserial","boolean","timestamp","varying",
        "character","double","precision","returning","if","drop","cascade","schema","replace","function","returns","language"};

    public static List<Tok> Lex(string s)
    {
        var r = new List<Tok>(); int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
            if (c == '/' && i + 1 < n && s[i + 1] == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? n : e + 2; continue; }
            if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
            if (c == '\'' || c == '"' || c == '[')
            {
                char q = c == '[' ? ']' : c; var sb = new StringBuilder(); i++;
                while (i < n) { if (s[i] == q) { if (i + 1 < n && s[i + 1] == q) { sb.Append(q); i += 2; continue; } i++; break; } sb.Append(s[i++]); }
                var v = sb.ToString();
                // A bracketed name that is a plain identifier becomes an unquoted word, which
                // PostgreSQL folds to lower case; any other bracketed or double-quoted name stays
                // quoted and so matches case-sensitively, unlike SQL Server under a CI collation.
                r.Add(c == '\'' ? new Tok(K.Str, v) : c == '[' && IsIdent(v) ? new Tok(K.Word, v) : new Tok(K.QIdent, v));
                continue;
            }
            int st = i;
            if (c == '@') { i++; if (i < n && s[i] == '@') i++; while (i < n && IsIdChar(s[i])) i++; r.Add(new Tok(K.Var, s.Substring(st + 1, i - st - 1))); continue; }
            if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
            {
                while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || ((s[i + 1] == '+' || s[i + 1] == '-') && i + 2 < n && char.IsDigit(s[i + 2]))))
                { i += 2; while (i < n && char.IsDigit(s[i])) i++; }
                r.Add(new Tok(K.Num, s[st..i])); continue;
            }
            if (char.IsLetter(c) || c == '_' || c == '#') { while (i < n && IsIdChar(s[i])) i++; r.Add(new Tok(K.Word, s[st..i])); continue; }
            string two = i + 1 < n ? s.Substring(i, 2) : "";
            if (two is "<=" or ">=" or "<>" or "!=" or "::" or "||" or "!<" or "!>") { r.Add(new Tok(K.Op, two)); i += 2; continue; }
            r.Add(new Tok(K.Op, c.ToString())); i++;
        }
        return r;
    }
    static bool IsIdChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#';
    public static bool IsIdent(string v) => v.Length > 0 && (char.IsLetter(v[0]) || v[0] == '_') && v.All(IsIdChar);

    public static string Emit(IEnumerable<Tok> toks)
    {
        var sb = new StringBuilder(); Tok prev = null;
        foreach (var t in toks)
        {
            if (prev != null && !t.IsOp(".") && !prev.IsOp(".") && !(t.IsOp("(") && prev.K == K.Word && !Keywords.Contains(prev.S)) && !t.IsOp(",") && !t.IsOp(")") && !prev.IsOp("(")) sb.Append(' ');
            sb.Append(t.K switch
            {
                K.Str => "'" + t.S.Replace("'", "''") + "'",
                K.QIdent => "\"" + t.S.Replace("\"", "\"\"") + "\"",
                K.Var => "@" + t.S,
                _ => t.S
            });
            prev = t;
        }
        return sb.ToString();
    }

    /// <summary>Index of the ')' matching the '(' at i.</summary>
    public static int Close(List<Tok> t, int i)
    {
        for (int d = 0; i < t.Count; i++) { if (t[i].IsOp("(")) d++; else if (t[i].IsOp(")") && --d == 0) return i; }
        return t.Count - 1;
    }

    /// <summary>Splits a T-SQL batch into statements: ';' or a statement keyword at paren depth 0.</summary>
    public static List<List<Tok>> Split(List<Tok> all)
    {
        var res = new List<List<Tok>>(); var cur = new List<Tok>(); int depth = 0; bool main = false, set = false;
        foreach (var t in all)
        {
            if (depth == 0 && t.IsOp(";")) { Flush(); continue; }
            if (depth == 0 && cur.Count > 0 && t.K == K.Word && (t.Is("select") || t.Is("insert") || t.Is("update") || t.Is("delete") || t.Is("declare") || t.Is("set") || t.Is("begin") || t.Is("commit") || t.Is("rollback")))
            {
                var first = cur[0]; var prev = cur[^1];
                bool cont = prev.Is("union") || prev.Is("all") || prev.Is("except") || prev.Is("intersect") || prev.IsOp("(")
                    || (first.Is("with") && !main)
                    || (t.Is("select") && first.Is("insert") && !main)
                    || (t.Is("set") && first.Is("update") && !set);
                if (!cont) Flush();
                else if (t.Is("select") || t.Is("insert") || t.Is("update") || t.Is("delete")) main = true;
                if (t.Is("set")) set = true;
            }
            else if (depth == 0 && t.Is("values")) main = true;
            if (t.IsOp("(")) depth++; else if (t.IsOp(")")) depth--;
            cur.Add(t);
        }
        Flush();
        return res;
        void Flush() { if (cur.Count > 0) res.Add(cur); cur = new List<Tok>(); depth = 0; main = false; set = false; }
    }

    /// <summary>PostgreSQL type for a T-SQL type (name plus optional "(n[,m])").</summary>
    public static string PgType(List<Tok> t)
    {
        string name = t.Count > 0 ? t[0].S.ToLowerInvariant() : "text", args = t.Count > 1 ? Emit(t.Skip(1)) : "";
        if (args.Contains("max", StringComparison.OrdinalIgnoreCase)) args = "";
        // bit and tinyint both become smallint, so such a column or variable comes back to the
        // client as a 2-byte integer rather than the bit or tinyint type SQL Server would return.
        return name switch
        {
            "nvarchar" or "varchar" or "sysname" => args == "" ? "text" : "varchar" + args,
            "nchar" or "char" => args == "" ? "char(1)" : "char" + args,
            "ntext" or "text" or "xml" => "text",
            "datetime" or "datetime2" or "smalldatetime" => "timestamp",
            "datetimeoffset" => "timestamptz",
            "bit" or "tinyint" => "smallint",
            "money" or "smallmoney" => "numeric(19,4)",
            "float" => "double precision",
            "uniqueidentifier" => "uuid",
            "varbinary" or "binary" or "image" => "bytea",
            "decimal" or "numeric" => "numeric" + args,
            _ => name + args
        };
    }
}

/// <summary>Per-connection T-SQL session: variables, table variables, identity and the statements' execution.</summary>
class Session
{
    public NpgsqlConnection Pg; public NpgsqlTransaction Tx; public string Database = "RAVI";
    public volatile NpgsqlCommand Current;
    readonly Dictionary<string, (string Type, string Val)> vars = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, string> tables = new(StringComparer.OrdinalIgnoreCase);
    Dictionary<string, Prm> prms = new(StringComparer.OrdinalIgnoreCase);
    decimal? identity; long rowcount;
    static readonly Dictionary<string, string> identCols = new(StringComparer.OrdinalIgnoreCase);
    public static Func<string, string> SchemaName = s => null;

    public void Reset() { vars.Clear(); DropTables(); identity = null; rowcount = 0; }

    void DropTables()
    {
        foreach (var t in tables.Values) try { Exec("DROP TABLE IF EXISTS " + t, null); } catch { }
        tables.Clear();
    }

    /// <summary>Runs one batch; each statement's result goes to emit. Errors propagate (the batch stops there).</summary>
    public void Run(string text, Dictionary<string, Prm> p, Action<Res> emit)
    {
        prms = p ?? new(StringComparer.OrdinalIgnoreCase); vars.Clear();
        try { foreach (var st in Lexer.Split(Strip(Lexer.Lex(text)))) Statement(st, emit); }
        finally { if (tables.Count > 0) DropTables(); }
    }

    /// <summary>Drops table hints WITH(NOLOCK...) / (NOLOCK) everywhere; UPDLOCK leaves a mark that Exec turns into FOR UPDATE.</summary>
    static List<Tok> Strip(List<Tok> t)
    {
        for (int i = 0; i < t.Count; i++)
        {
            int j = t[i].Is("with") && i + 1 < t.Count && t[i + 1].IsOp("(") ? i + 1 : t[i].IsOp("(") ? i : -1;
            if (j >= 0 && j + 1 < t.Count && (t[j + 1].Is("nolock") || t[j + 1].Is("readuncommitted") || t[j + 1].Is("rowlock") || t[j + 1].Is("updlock") || t[j + 1].Is("holdlock")))
            {
                int e = Lexer.Close(t, j);
                bool upd = t.GetRange(j, e - j).Any(x => x.Is("updlock"));
                t.RemoveRange(i, e - i + 1);
                if (upd) t.Insert(i, ForUpdate); else i--;
            }
        }
        return t;
    }

    static readonly Tok ForUpdate = new Tok(K.Raw, "");

    void Statement(List<Tok> t, Action<Res> emit)
    {
        var f = t[0];
        for (int i = 0; i + 2 < t.Count; i++) // PostgreSQL answers FETCH FIRST 0 ROWS with no rows; SQL Server refuses it
            if (t[i].Is("fetch") && t[i + 2].K == K.Num && decimal.Parse(t[i + 2].S, CultureInfo.InvariantCulture) <= 0)
                throw new Exception("The number of rows provided for a FETCH clause must be greater then zero.");
        if (f.Is("declare")) { Declare(t); return; }
        if (f.Is("set"))
        {
            if (t.Count > 2 && t[1].K == K.Var && t[2].IsOp("=")) vars[t[1].S] = (Type(t[1].S), Scalar(t.Skip(3).ToList(), null));
            return; // SET NOCOUNT ON and other options: nothing to do
        }
        if (f.Is("begin") || f.Is("commit") || f.Is("rollback"))
        {
            // A second BEGIN inside an open transaction does nothing and the next COMMIT ends the
            // whole transaction, whereas SQL Server nests: each BEGIN raises @@TRANCOUNT and only
            // the outermost COMMIT commits.
            if (f.Is("begin")) Tx ??= Pg.BeginTransaction();
            else if (Tx != null) { if (f.Is("commit")) Tx.Commit(); else Tx.Rollback(); Tx = null; }
            return;
        }
        // A SELECT that assigns variables always reports one row here, while SQL Server reports
        // the number of rows the assignment read.
        if (f.Is("select") && t.Count > 2 && t[1].K == K.Var && t[2].IsOp("=")) { AssignSelect(t); emit(new Res { HasCount = true, Count = 1 }); return; }
        emit(Exec(t));
    }

    string Type(string v) => vars.TryGetValue(v, out var x) ? x.Type : "text";

    void Declare(List<Tok> t)
    {
        int i = 1;
        while (i < t.Count && t[i].K == K.Var)
        {
            string name = t[i++].S; if (i < t.Count && t[i].Is("as")) i++;
            if (i < t.Count && t[i].Is("table"))
            {
                int e = Lexer.Close(t, i + 1);
                var defs = new List<string>(); var one = new List<Tok>();
                for (int k = i + 2; k <= e; k++)
                {
                    if ((t[k].IsOp(",") && Depth(t, i + 2, k) == 0) || k == e) { if (one.Count > 0) defs.Add(one[0].S + " " + Lexer.PgType(one.Skip(1).ToList())); one.Clear(); }
                    else one.Add(t[k]);
                }
                string tn = "tsqlv_" + name.ToLowerInvariant();
                Exec($"DROP TABLE IF EXISTS {tn}", null); Exec($"CREATE TEMP TABLE {tn} ({string.Join(", ", defs)})", null);
                tables[name] = tn; i = e + 1;
            }
            else
            {
                int s = i; while (i < t.Count && !(t[i].IsOp(",") && Depth(t, s, i) == 0) && !t[i].IsOp("=")) i++;
                vars[name] = (Lexer.PgType(t.GetRange(s, i - s)), null);
                if (i < t.Count && t[i].IsOp("="))
                {
                    int e = ++i; while (e < t.Count && !(t[e].IsOp(",") && Depth(t, i, e) == 0)) e++;
                    vars[name] = (vars[name].Type, Scalar(t.GetRange(i, e - i), null)); i = e;
                }
            }
            if (i < t.Count && t[i].IsOp(",")) i++;
        }
    }

    static int Depth(List<Tok> t, int from, int to)
    {
        int d = 0; for (int k = from; k < to; k++) { if (t[k].IsOp("(")) d++; else if (t[k].IsOp(")")) d--; }
        return d;
    }

    /// <summary>Value (as text) of an expression with an optional FROM... tail.</summary>
    string Scalar(List<Tok> expr, List<Tok> rest)
    {
        var r = Exec(Lexer.Lex("SELECT (" + Lexer.Emit(expr) + ")::text " + (rest == null ? "" : Lexer.Emit(rest))));
        return r.Rows.Count == 0 ? null : r.Rows[^1][0] as string;
    }

    /// <summary>SELECT @v = expr [, @w = expr] [FROM ...]: the last row's values; COALESCE(@v + s, '') + x builds a list.</summary>
    void AssignSelect(List<Tok> t)
    {
        int from = 1, d = 0; while (from < t.Count && !(d == 0 && (t[from].Is("from") || t[from].Is("where")))) { if (t[from].IsOp("(")) d++; else if (t[from].IsOp(")")) d--; from++; }
        var rest = t.GetRange(from, t.Count - from); var items = new List<List<Tok>> { new() };
        for (int i = 1; i < from; i++) { if (t[i].IsOp(",") && Depth(t, 1, i) == 0) items.Add(new()); else items[^1].Add(t[i]); }
        var results = new List<(string, string)>();
        foreach (var it in items)
        {
            string v = it[0].S; var e = it.Skip(2).ToList();
            // COALESCE ( @v + SEP , '' ) + X
            if (e.Count > 8 && e[0].Is("coalesce") && e[1].IsOp("(") && e[2].K == K.Var && e[2].S.Equals(v, StringComparison.OrdinalIgnoreCase) && e[3].IsOp("+"))
            {
                int c = Lexer.Close(e, 1), comma = 4; while (comma < c && !(e[comma].IsOp(",") && Depth(e, 4, comma) == 0)) comma++;
                if (c + 1 < e.Count && e[c + 1].IsOp("+") && c - comma == 2 && e[comma + 1].K == K.Str && e[comma + 1].S == "")
                {
                    string sep = Lexer.Emit(e.GetRange(4, comma - 4)), x = Lexer.Emit(e.Skip(c + 2));
                    var sql = $"SELECT CASE WHEN count(*) = 0 THEN @{v} ELSE coalesce(@{v} || ({sep}), '') || string_agg(({x})::text, ({sep})::text) END::text {Lexer.Emit(rest)}";
                    var r = Exec(Lexer.Lex(sql));
                    results.Add((v, r.Rows.Count > 0 ? r.Rows[0][0] as string : vars.GetValueOrDefault(v).Val));
                    continue;
                }
            }
            var r2 = Exec(Lexer.Lex("SELECT (" + Lexer.Emit(e) + ")::text " + Lexer.Emit(rest)));
            results.Add((v, r2.Rows.Count > 0 ? r2.Rows[^1][0] as string : vars.GetValueOrDefault(v).Val));
        }
        foreach (var (v, val) in results) vars[v] = (Type(v), val);
    }

    /// <summary>Translates and runs one ordinary statement.</summary>
    Res Exec(List<Tok> t)
    {
        var aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        var idents = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        var ps = new List<Prm>(); var pix = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        bool forUpdate = t.RemoveAll(x => ReferenceEquals(x, ForUpdate)) > 0;
        string sql = Translate(t, aliases, idents, ps, pix, out string identCol, out ushort cmdKind) + (forUpdate ? " FOR UPDATE" : "");
        var res = Run(sql, ps);
        res.CurCmd = cmdKind;
        if (identCol != null) { identity = res.Rows.Count > 0 && res.Rows[^1][0] != null ? Convert.ToDecimal(res.Rows[^1][0]) : null; res.Cols = null; res.Rows.Clear(); }
        else if (cmdKind == 0xC3) identity = null;
        if (res.Cols != null)
        {
            var cols = res.Cols;
            for (int i = 0; i < cols.Count; i++)
            {
                string n = cols[i].Name;
                // PostgreSQL folds unquoted names to lower case, so the name as written in the
                // statement, or failing that in schema.sql, is put back to give the casing SQL
                // Server would return.
                n = n is "__noname__" or "?column?" ? "" : aliases.GetValueOrDefault(n) ?? idents.GetValueOrDefault(n) ?? SchemaName(n) ?? n;
                cols[i] = cols[i] with { Name = n };
            }
        }
        rowcount = res.Cols != null ? res.Rows.Count : res.Count;
        return res;
    }

    string Translate(List<Tok> src, Dictionary<string, string> aliases, Dictionary<string, string> idents, List<Prm> ps,
        Dictionary<string, int> pix, out string identCol, out ushort cmdKind)
    {
        var t = new List<Tok>(src);
        identCol = null;
        cmdKind = t[0].Is("insert") ? (ushort)0xC3 : t[0].Is("update") ? (ushort)0xC5 : t[0].Is("delete") ? (ushort)0xC4 : (ushort)0xC1;
        for (int i = 0; i < t.Count; i++)
        {
            var x = t[i]; bool call = i + 1 < t.Count && t[i + 1].IsOp("(");
            // table variables, db..table, db.dbo.table, dbo.table
            if (x.K == K.Var && tables.TryGetValue(x.S, out var tn)) { t[i] = new Tok(K.Word, tn); continue; }
            if (x.K == K.Word && i + 3 < t.Count && t[i + 1].IsOp(".") && (t[i + 2].IsOp(".") || (t[i + 2].Is("dbo") && t[i + 3].IsOp("."))))
            {
                t.RemoveRange(i + 2, t[i + 2].Is("dbo") ? 2 : 1);
                if (x.S.Equals(Database, StringComparison.OrdinalIgnoreCase) || x.Is("ravi")) { t.RemoveRange(i, 2); i--; }
                continue;
            }
            if (x.Is("dbo") && i + 1 < t.Count && t[i + 1].IsOp(".")) { t.RemoveRange(i, 2); i--; continue; }
            if (x.Is("select"))
            {
                int j = i + 1; if (j < t.Count && (t[j].Is("distinct") || t[j].Is("all"))) j++;
                if (j < t.Count && t[j].Is("top"))
                {
                    int e = t[j + 1].IsOp("(") ? Lexer.Close(t, j + 1) : j + 1;
                    var lim = t.GetRange(j + 1, e - j); t.RemoveRange(j, e - j + 1);
                    // PERCENT is dropped, so TOP n PERCENT returns n rows rather than n percent of
                    // the rows as in SQL Server.
                    if (j < t.Count && t[j].Is("percent")) t.RemoveAt(j);
                    int k = j, d = 0;
                    for (; k < t.Count; k++)
                    {
                        if (t[k].IsOp("(")) d++;
                        else if (t[k].IsOp(")")) { if (d == 0) break; d--; }
                        else if (d == 0 && (t[k].Is("union") || t[k].Is("except") || t[k].Is("intersect"))) break;
                    }
                    t.InsertRange(k, new[] { new Tok(K.Word, "LIMIT"), new Tok(K.Raw, "(" + Lexer.Emit(lim) + ")") });
                }
                continue;
            }
            if (x.Is("in") && i + 8 < t.Count && t[i + 2].Is("select") && t[i + 3].K == K.Var && t[i + 4].Is("where") && Lexer.Emit(t.GetRange(i + 5, 4)) == "1 = 0)")
            {   // Dapper's expansion of an empty list: IN (SELECT @p WHERE 1 = 0)
                bool not = i > 0 && t[i - 1].Is("not");
                t.RemoveRange(i, 9); t.Insert(i, new Tok(K.Raw, not ? "<> ALL('{}')" : "= ANY('{}')"));
                if (not) { t.RemoveAt(i - 1); i--; }
                continue;
            }
            if (x.Is("like")) { t[i] = new Tok(K.Word, "ILIKE"); continue; }
            if (x.Is("isnull") && call) { t[i] = new Tok(K.Word, "COALESCE"); continue; }
            if (x.Is("format") && call) { t[i] = new Tok(K.Word, "tsql_format"); continue; }
            if (x.Is("newid") && call) { t[i] = new Tok(K.Word, "gen_random_uuid"); continue; }
            if ((x.Is("dateadd") || x.Is("datediff") || x.Is("datepart") || x.Is("datename")) && call && i + 3 < t.Count && t[i + 2].K == K.Word && t[i + 3].IsOp(","))
            { t[i + 2] = new Tok(K.Str, t[i + 2].S.ToLowerInvariant()); continue; }
            if (x.Is("count") && call)
            {
                int e = Lexer.Close(t, i + 1);
                // PostgreSQL's count gives bigint where SQL Server's gives int, hence the cast; a
                // windowed COUNT ... OVER is left as bigint.
                if (e + 1 >= t.Count || !t[e + 1].Is("over")) { t.Insert(e + 1, new Tok(K.Raw, ")::int")); t.Insert(i, new Tok(K.Raw, "(")); i++; }
                continue;
            }
            if ((x.Is("cast") || x.Is("convert")) && call)
            {
                int e = Lexer.Close(t, i + 1);
                var inner = t.GetRange(i + 2, e - i - 2); var parts = new List<List<Tok>> { new() };
                for (int k = 0; k < inner.Count; k++) { if (inner[k].IsOp(",") && Depth(inner, 0, k) == 0) parts.Add(new()); else parts[^1].Add(inner[k]); }
                List<Tok> type, expr; string style = null;
                if (x.Is("cast"))
                {
                    int a = parts[0].FindLastIndex(q => q.Is("as")); if (a < 0) continue;
                    expr = parts[0].GetRange(0, a); type = parts[0].Skip(a + 1).ToList();
                }
                else { type = parts[0]; expr = parts.Count > 1 ? parts[1] : new(); style = parts.Count > 2 ? Lexer.Emit(parts[2]) : null; }
                string tn0 = type.Count > 0 ? type[0].S.ToLowerInvariant() : "";
                bool str = tn0 is "varchar" or "nvarchar" or "char" or "nchar";
                var rep = str && !x.Is("cast")
                    ? Lexer.Lex("tsql_str(" + Lexer.Emit(expr) + ", " + (style ?? "0") + ")" + (Lexer.PgType(type).StartsWith("varchar(") ? "::" + Lexer.PgType(type) : ""))
                    : new[] { new Tok(K.Raw, "CAST"), new Tok(K.Op, "(") }.Concat(expr).Append(new Tok(K.Word, "AS")).Append(new Tok(K.Raw, Lexer.PgType(type))).Append(new Tok(K.Op, ")")).ToList();
                t.RemoveRange(i, e - i + 1); t.InsertRange(i, rep); i--; continue;
            }
            if (x.Is("scope_identity") && call) { t.RemoveRange(i, Lexer.Close(t, i + 1) - i + 1); t.Insert(i, Param(ps, pix, "@identity", null)); continue; }
            if (x.K == K.Str && i > 0 && (t[i - 1].IsOp(")") || (t[i - 1].Is("as") && i > 1))) { t[i] = new Tok(K.QIdent, x.S); aliases.TryAdd(x.S.ToLowerInvariant(), x.S); continue; }
            if (x.K == K.Var) { t[i] = Param(ps, pix, x.S, vars.TryGetValue(x.S, out var v) ? v.Type : null); continue; }
            if (x.K == K.Word && !Lexer.Keywords.Contains(x.S) && !call)
            {
                var p = i > 0 ? t[i - 1] : null;
                bool alias = p != null && (p.Is("as") || AliasAfter(p));
                (alias ? aliases : idents).TryAdd(x.S.ToLowerInvariant(), x.S);
            }
        }
        if (t[0].Is("select") || t[0].Is("with")) Unnamed(t);
        if (cmdKind == 0xC3 && !t.Any(q => q.Is("returning")))
        {
            int n = t.Count > 1 && t[1].Is("into") ? 2 : 1; string table = t[n].S;
            if (n + 2 < t.Count && t[n + 1].IsOp(".")) table += "." + t[n + 2].S;
            identCol = IdentityColumn(table);
            if (identCol != null) { t.Add(new Tok(K.Word, "RETURNING")); t.Add(new Tok(K.QIdent, identCol)); }
        }
        return Lexer.Emit(t);
    }

    /// <summary>Adds AS "__noname__" to select-list items that SQL Server would leave without a name.</summary>
    static void Unnamed(List<Tok> t)
    {
        int s = 0, d = 0;
        for (; s < t.Count; s++) { if (t[s].IsOp("(")) d++; else if (t[s].IsOp(")")) d--; else if (d == 0 && t[s].Is("select")) break; }
        if (s >= t.Count) return;
        s++; if (s < t.Count && (t[s].Is("distinct") || t[s].Is("all"))) s++;
        var ends = new List<(int From, int To)>(); int start = s; d = 0; int k = s;
        for (; k < t.Count; k++)
        {
            var x = t[k];
            if (x.IsOp("(")) d++; else if (x.IsOp(")")) d--;
            else if (d == 0 && (x.IsOp(",") || x.Is("from") || x.Is("into") || x.Is("where") || x.Is("group") || x.Is("order") || x.Is("union") || x.Is("having") || x.Is("limit") || x.Is("offset") || x.Is("except") || x.Is("intersect")))
            { ends.Add((start, k - 1)); start = k + 1; if (!x.IsOp(",")) break; }
        }
        if (k >= t.Count) ends.Add((start, t.Count - 1));
        for (int e = ends.Count - 1; e >= 0; e--)
        {
            var (a, b) = ends[e]; if (b < a) continue;
            var last = t[b]; var prev = b > a ? t[b - 1] : null;
            bool named = last.IsOp("*")
                || Enumerable.Range(a, b - a + 1).All(q => (q - a) % 2 == 0 ? t[q].K is K.Word or K.QIdent && !t[q].Is("null") : t[q].IsOp("."))
                || (last.K is K.Word or K.QIdent && !Lexer.Keywords.Contains(last.S) && prev != null && (prev.Is("as") || AliasAfter(prev)))
                || (last.K == K.QIdent && prev != null && prev.Is("as"));
            if (!named) t.InsertRange(b + 1, new[] { new Tok(K.Word, "AS"), new Tok(K.QIdent, "__noname__") });
        }
    }

    /// <summary>Whether a name after this token is a column alias (expr alias, without AS).</summary>
    static bool AliasAfter(Tok p) => p.IsOp(")") || p.K is K.Str or K.Num or K.QIdent or K.Raw
        || (p.K == K.Word && (!Lexer.Keywords.Contains(p.S) || p.Is("end") || p.Is("null") || p.Is("true") || p.Is("false")));

    Tok Param(List<Prm> ps, Dictionary<string, int> pix, string name, string declared)
    {
        Prm p;
        // @@IDENTITY and SCOPE_IDENTITY() both read this one per-session value, so they never
        // differ here, while in SQL Server they differ when a trigger inserts into another table
        // with an identity column.
        if (name.Equals("@identity", StringComparison.OrdinalIgnoreCase)) { p = new Prm(identity?.ToString(CultureInfo.InvariantCulture), identity); declared = "numeric(38,0)"; }
        else if (name.Equals("@rowcount", StringComparison.OrdinalIgnoreCase)) return new Tok(K.Raw, rowcount.ToString());
        else if (name.Equals("@trancount", StringComparison.OrdinalIgnoreCase)) return new Tok(K.Raw, Tx == null ? "0" : "1");
        else if (declared != null) p = new Prm(vars[name].Val, vars[name].Val);
        else if (!prms.TryGetValue(name, out p)) return new Tok(K.Raw, "NULL");
        if (!pix.TryGetValue(name, out int ix)) { ps.Add(p); ix = ps.Count; pix[name] = ix; }
        return new Tok(K.Raw, declared != null ? $"CAST(${ix} AS {declared})" : "$" + ix);
    }

    string IdentityColumn(string table)
    {
        lock (identCols)
            if (identCols.TryGetValue(table, out var c) && !table.StartsWith("tsqlv_")) return c == "" ? null : c;
        var r = Run(@"SELECT a.attname::text FROM pg_attribute a LEFT JOIN pg_attrdef d ON d.adrelid = a.attrelid AND d.adnum = a.attnum
            WHERE a.attrelid = to_regclass($1) AND a.attnum > 0 AND NOT a.attisdropped
              AND (a.attidentity <> '' OR pg_get_expr(d.adbin, d.adrelid) LIKE 'nextval%') ORDER BY a.attnum LIMIT 1", new() { new Prm(table, table) });
        string col = r.Rows.Count > 0 ? (string)r.Rows[0][0] : null;
        lock (identCols) identCols[table] = col ?? "";
        return col;
    }

    Res Exec(string sql, List<Prm> ps) => Run(sql, ps ?? new());

    /// <summary>Runs one PostgreSQL statement (under a savepoint inside a transaction, so an error keeps the
    /// transaction usable as in SQL Server). Parameters go untyped; a type-inference failure retries them typed.</summary>
    Res Run(string sql, List<Prm> ps)
    {
        Exception first = null;
        for (int attempt = 0; ; attempt++)
        {
            if (Tx != null) Tx.Save("tsql_sp");
            try
            {
                var r = Query(sql, ps, attempt > 0);
                if (Tx != null) Tx.Release("tsql_sp");
                return r;
            }
            catch (Exception e)
            {
                if (Tx != null) try { Tx.Rollback("tsql_sp"); } catch { }
                first ??= e;
                if (attempt > 0 || ps.Count == 0 || e is not PostgresException { SqlState: "42P18" or "42725" or "42883" or "42804" or "22P02" }) throw first;
            }
        }
    }

    Res Query(string sql, List<Prm> ps, bool typed)
    {
        using var cmd = new NpgsqlCommand(sql, Pg, Tx);
        foreach (var p in ps)
            cmd.Parameters.Add(typed && p.Value != null ? new NpgsqlParameter { Value = p.Value ?? DBNull.Value }
                : new NpgsqlParameter { Value = (object)p.Text ?? DBNull.Value, NpgsqlDbType = NpgsqlDbType.Unknown });
        Current = cmd;
        try
        {
            using var rd = cmd.ExecuteReader();
            var res = new Res();
            if (rd.FieldCount > 0)
            {
                res.Cols = Enumerable.Range(0, rd.FieldCount).Select(i =>
                {   // "numeric(18, 2)" carries precision and scale; plain "numeric" takes them from the values
                    var m = System.Text.RegularExpressions.Regex.Match(rd.GetDataTypeName(i), @"^numeric\((\d+), ?(\d+)\)");
                    var ft = rd.GetFieldType(i);
                    return new ColInfo(rd.GetName(i), ft == typeof(DateOnly) ? typeof(DateTime) : ft,
                        m.Success ? int.Parse(m.Groups[1].Value) : null, m.Success ? int.Parse(m.Groups[2].Value) : null);
                }).ToList();
                while (rd.Read())
                {
                    var row = new object[rd.FieldCount];
                    for (int i = 0; i < row.Length; i++) row[i] = Value(rd, i);
                    res.Rows.Add(row);
                }
            }
            while (rd.NextResult()) { }
            res.Count = res.Cols != null ? res.Rows.Count : Math.Max(rd.RecordsAffected, 0);
            res.HasCount = true;
            return res;
        }
        finally { Current = null; }
    }

    static object Value(NpgsqlDataReader rd, int i)
    {
        if (rd.IsDBNull(i)) return null;
        object v;
        try { v = rd.GetValue(i); } catch (Exception) { return rd.GetFieldValue<string>(i); }
        return v switch
        {
            DateTime d when d.Kind == DateTimeKind.Utc => d.ToLocalTime(),
            DateOnly d => d.ToDateTime(TimeOnly.MinValue),
            TimeOnly t => t.ToString("HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture).TrimEnd('.'),
            string or int or long or short or decimal or double or float or bool or DateTime or byte[] => v,
            _ => Convert.ToString(v, CultureInfo.InvariantCulture)
        };
    }
}
