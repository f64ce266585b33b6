// Stand-in for SQL Server, written for this project (not the real server): the T-SQL that arrives
// is split into statements, turned into SQLite SQL and run on the session's SQLite file. Every result
// is what SQLite returns for the translated statement.
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;
using SQLitePCL;

/// <summary>
/// Rewrites each T-SQL statement token by token into SQLite SQL instead of parsing it as SQL Server
/// does, so any construct it does not rewrite reaches SQLite unchanged and gets SQLite's meaning;
/// the catalogue views and procedures it answers are built from SQLite's catalogue, not from SQL
/// Server's.
/// </summary>
enum K { W, Q, S, N, V, G, P } // word, quoted name, string, number, @var, @@var, punctuation
record class Tok(K K, string S)
{
    public bool Is(string w) => K == K.W && S.Equals(w, StringComparison.OrdinalIgnoreCase);
    public bool Name => K == K.W || K == K.Q;
    public bool NameIs(string w) => Name && S.Equals(w, StringComparison.OrdinalIgnoreCase);
    public override string ToString() => K switch
    {
        K.Q => "\"" + S.Replace("\"", "\"\"") + "\"", K.S => "'" + S.Replace("'", "''") + "'", K.V => "@" + S, _ => S
    };
}

class Node { public List<Tok> T, Cond; public List<Node> Then, Else; }

class SqlErr(int number, string msg, byte cls = 16) : Exception(msg) { public int Number = number; public byte Class = cls; }

static class TSql
{
    public static List<Tok> Lex(string s)
    {
        var r = new List<Tok>(); int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i]; int st = i;
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
            if (c == '/' && i + 1 < n && s[i + 1] == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? n : e + 2; continue; }
            if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
            if (c == '\'' || c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : c; var sb = new StringBuilder(); i++;
                while (i < n)
                {
                    if (s[i] == close) { if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i += 2; continue; } i++; break; }
                    sb.Append(s[i++]);
                }
                r.Add(new Tok(c == '\'' ? K.S : K.Q, sb.ToString())); continue;
            }
            if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
            {
                while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '.')) i++;
                r.Add(new Tok(K.N, s[st..i])); continue;
            }
            if (c == '@')
            {
                bool g = i + 1 < n && s[i + 1] == '@'; i += g ? 2 : 1; st = i;
                while (i < n && IsW(s[i])) i++;
                r.Add(new Tok(g ? K.G : K.V, s[st..i].ToLowerInvariant())); continue;
            }
            if (IsW(c)) { while (i < n && IsW(s[i])) i++; r.Add(new Tok(K.W, s[st..i])); continue; }
            string two = i + 1 < n ? s.Substring(i, 2) : "";
            if (two is "<>" or "<=" or ">=" or "!=" or "||" or "!<" or "!>") { r.Add(new Tok(K.P, two)); i += 2; continue; }
            r.Add(new Tok(K.P, c.ToString())); i++;
        }
        return r;
    }
    static bool IsW(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#';

    static readonly HashSet<string> Starts = new(StringComparer.OrdinalIgnoreCase)
    { "select", "insert", "update", "delete", "use", "if", "else", "set", "create", "alter", "drop", "exec", "execute",
      "declare", "begin", "commit", "rollback", "print", "return", "end" };

    public static List<Node> Parse(List<Tok> t)
    {
        int i = 0; var r = new List<Node>();
        while (i < t.Count) { var nd = One(t, ref i); if (nd != null) r.Add(nd); }
        return r;
    }

    static bool Semi(Tok k) => k.K == K.P && k.S == ";";

    // One statement, or a BEGIN ... END block, as the branch of an IF
    static List<Node> Branch(List<Tok> t, ref int i)
    {
        while (i < t.Count && Semi(t[i])) i++;
        var r = new List<Node>();
        if (i < t.Count && t[i].Is("begin") && !(i + 1 < t.Count && (t[i + 1].Is("tran") || t[i + 1].Is("transaction"))))
        {
            i++;
            while (i < t.Count && !t[i].Is("end")) { var nd = One(t, ref i); if (nd != null) r.Add(nd); }
            i++; return r;
        }
        if (i < t.Count) { var x = One(t, ref i); if (x != null) r.Add(x); }
        return r;
    }

    static Node One(List<Tok> t, ref int i)
    {
        if (Semi(t[i])) { i++; return null; }
        if (t[i].Is("if"))
        {
            int s = ++i; Scan(t, ref i, null);
            var nd = new Node { Cond = t[s..i], Then = Branch(t, ref i) };
            while (i < t.Count && Semi(t[i])) i++;
            if (i < t.Count && t[i].Is("else")) { i++; nd.Else = Branch(t, ref i); }
            return nd;
        }
        if (t[i].Is("begin") && !(i + 1 < t.Count && (t[i + 1].Is("tran") || t[i + 1].Is("transaction"))))
            return new Node { Then = Branch(t, ref i) };
        int st = i++; Scan(t, ref i, t[st]);
        return new Node { T = t[st..i] };
    }

    // Moves i to where the next statement starts (T-SQL needs no semicolons between statements).
    static void Scan(List<Tok> t, ref int i, Tok first)
    {
        int depth = 0, cases = 0; bool ins = first != null && first.Is("insert"), upd = first != null && first.Is("update");
        for (; i < t.Count; i++)
        {
            var k = t[i];
            if (k.K == K.P) { if (k.S == "(") depth++; else if (k.S == ")") depth--; else if (k.S == ";" && depth <= 0) return; continue; }
            if (k.K != K.W || depth > 0) continue;
            if (k.Is("case")) { cases++; continue; }
            if (k.Is("end") && cases > 0) { cases--; continue; }
            if (cases > 0 || !Starts.Contains(k.S)) { if (k.Is("values")) ins = false; continue; }
            var prev = i > 0 ? t[i - 1] : null;
            if (first != null && prev != null)
            {
                if (k.Is("select") && (ins || prev.Is("union") || prev.Is("all") || prev.Is("except") || prev.Is("intersect") || prev.Is("as")))
                { ins = false; continue; }
                if (k.Is("set") && upd) { upd = false; continue; }
                if (prev.Is("on") || (first.Is("alter") && (k.Is("drop") || k.Is("set")))) continue;
            }
            return;
        }
    }

    public static int Match(List<Tok> t, int open)
    {
        for (int d = 0, i = open; i < t.Count; i++)
            if (t[i].K == K.P) { if (t[i].S == "(") d++; else if (t[i].S == ")" && --d == 0) return i; }
        return t.Count - 1;
    }

    // Top-level pieces between start and end, split at commas
    public static List<List<Tok>> Split(List<Tok> t, int start, int end)
    {
        var r = new List<List<Tok>> { new() };
        for (int i = start, d = 0; i < end; i++)
        {
            var k = t[i];
            if (k.K == K.P) { if (k.S == "(") d++; else if (k.S == ")") d--; else if (k.S == "," && d == 0) { r.Add(new()); continue; } }
            r[^1].Add(k);
        }
        return r;
    }

    public static string Base(string type)
    {
        int p = type.IndexOf('('); return (p < 0 ? type : type[..p]).Trim().ToLowerInvariant();
    }
    static Tok W(string s) => new(K.W, s);

    // Column definitions of CREATE TABLE and ALTER TABLE ADD: text and GUID columns compare without case,
    // as under the server's default collation; (max) becomes a length that SQLite accepts; IDENTITY is a rowid.
    static List<Tok> ColDef(List<Tok> c)
    {
        // IDENTITY columns become SQLite autoincrement keys, so a seed or increment given with
        // IDENTITY is ignored, while SQL Server honours both.
        if (c.Any(x => x.Is("identity"))) return [c[0], W("integer"), W("primary"), W("key"), W("autoincrement")];
        if (c.Count < 2) return c;
        int e = c.Count > 2 && c[2].S == "(" ? Match(c, 2) + 1 : 2;
        c = c.Select(x => x.Is("max") ? new Tok(K.N, "2147483647") : x).ToList();
        if (Base(c[1].S) is "char" or "varchar" or "nchar" or "nvarchar" or "text" or "ntext" or "uniqueidentifier") c.InsertRange(e, [W("collate"), W("nocase")]);
        return c;
    }

    public static List<Tok> Ddl(List<Tok> t)
    {
        if (t.Count > 3 && t[0].Is("create") && t[1].Is("table"))
        {
            int o = t.FindIndex(x => x.S == "("), e = Match(t, o);
            var r = t[..(o + 1)];
            foreach (var p in Split(t, o + 1, e).Where(p => !(p.Count > 0 && p[0].Is("primary") && t.Any(x => x.Is("identity")))))
            {
                if (r.Count > o + 1) r.Add(new Tok(K.P, ","));
                r.AddRange(p.Count > 0 && p[0].S.ToLowerInvariant() is "constraint" or "primary" or "unique" or "foreign" or "check" ? p : ColDef(p));
            }
            r.AddRange(t[e..]); return r;
        }
        int a = t.FindIndex(x => x.Is("add"));
        if (t[0].Is("alter") && a > 0 && a + 1 < t.Count && t[a + 1].Name && !t[a + 1].Is("column"))
            return [.. t[..(a + 1)], W("column"), .. ColDef(t[(a + 1)..])];
        return t;
    }

    static string CastType(List<Tok> ty) => ty.Count == 0 ? "text" : Base(ty[0].S) switch
    {
        "int" or "integer" or "smallint" or "tinyint" or "bigint" or "bit" => "integer",
        "decimal" or "numeric" or "money" or "smallmoney" or "float" or "real" => "real",
        _ => "text"
    };

    // Rewrites CONVERT(type, x[, style]) to CAST and maps the type names inside CAST.
    static List<Tok> Casts(List<Tok> t)
    {
        t = new List<Tok>(t);
        for (int i = 0; i + 1 < t.Count; i++)
        {
            if (!(t[i].Is("convert") || t[i].Is("cast")) || t[i + 1].S != "(") continue;
            int e = Match(t, i + 1);
            var parts = Split(t, i + 2, e);
            List<Tok> x, ty;
            // The style argument of CONVERT is dropped and each target type is reduced to integer,
            // real or text, so SQL Server's date styles and exact decimals are not reproduced.
            if (t[i].Is("convert")) { if (parts.Count < 2) continue; ty = parts[0]; x = parts[1]; }
            else
            {
                var all = parts[0]; int a = all.FindLastIndex(k => k.Is("as"));
                if (a < 0) continue; x = all[..a]; ty = all[(a + 1)..];
            }
            t.RemoveRange(i, e - i + 1);
            t.InsertRange(i, [W("cast"), new Tok(K.P, "("), .. x, W("as"), W(CastType(ty)), new Tok(K.P, ")")]);
        }
        return t;
    }

    static readonly HashSet<string> Hints = new(StringComparer.OrdinalIgnoreCase)
    { "nolock", "rowlock", "updlock", "holdlock", "readpast", "readuncommitted", "tablock", "xlock", "nowait" };

    // Turns one T-SQL statement into SQLite SQL. db(name) returns the schema to use for a database
    // named in DB.dbo.TABLE (null for the session's own database).
    public static string Translate(List<Tok> t, Func<string, string> db, Func<string, string> view, Func<string, string> sysvar)
    {
        t = Casts(Ddl(t));
        var o = new StringBuilder(); var limits = new Dictionary<int, string>(); int depth = 0;
        void Put(string s)
        {
            if (o.Length > 0 && s is not ("." or "," or ")" or "(") && o[^1] is not ('.' or '(')) o.Append(' ');
            o.Append(s);
        }
        for (int i = 0; i < t.Count; i++)
        {
            var k = t[i]; Tok nx = i + 1 < t.Count ? t[i + 1] : null, pv = i > 0 ? t[i - 1] : null;
            // A + becomes concatenation only when a string literal stands on one side of it; two
            // text columns joined with + stay an addition in SQLite, where SQL Server would
            // concatenate them.
            if (k.K == K.P)
            {
                if (k.S == "(") depth++;
                else if (k.S == ")") { if (limits.Remove(depth, out var l)) Put("limit " + l); depth--; }
                else if (k.S == "+" && (pv?.K == K.S || nx?.K == K.S)) { Put("||"); continue; }
                Put(k.S); continue;
            }
            if (k.K == K.G) { Put(sysvar(k.S)); continue; }
            if (k.Name && nx?.S == ".")
            {
                // dbo.T, DB.dbo.T, DB..T, INFORMATION_SCHEMA.X
                if (k.NameIs("dbo")) { i++; continue; }
                if ((k.NameIs("INFORMATION_SCHEMA") || k.NameIs("sys")) && i + 2 < t.Count)
                {
                    string sub = view((k.NameIs("sys") ? "sys." : "") + t[i + 2].S); i += 2;
                    Put("(" + sub + ")");
                    if (!(i + 1 < t.Count && (t[i + 1].Is("as") || (t[i + 1].Name && !Keyword(t[i + 1].S))))) Put("as " + t[i].ToString());
                    continue;
                }
                if (i + 3 < t.Count && (t[i + 2].NameIs("dbo") && t[i + 3].S == "." || t[i + 2].S == "."))
                {
                    string schema = db(k.S); i += t[i + 2].S == "." ? 2 : 3;
                    if (schema != null) { Put("\"" + schema + "\""); Put("."); }
                    continue;
                }
            }
            if (k.K == K.W)
            {
                // Table hints are dropped, so they change no locking here, unlike SQL Server.
                if (k.Is("with") && nx?.S == "(" && i + 2 < t.Count && Hints.Contains(t[i + 2].S)) { i = Match(t, i + 1); continue; }
                if (k.Is("top") && pv != null && (pv.Is("select") || pv.Is("distinct") || pv.Is("all")))
                {
                    string l;
                    if (nx?.S == "(") { int e = Match(t, i + 1); l = string.Join(" ", t[(i + 2)..e]); i = e; }
                    else { l = nx.ToString(); i++; }
                    // TOP n PERCENT is treated as TOP n rows, whereas SQL Server returns that
                    // percentage of the rows.
                    if (i + 1 < t.Count && t[i + 1].Is("percent")) i++;
                    limits[depth] = l; continue;
                }
                if (k.Is("isnull")) { Put("ifnull"); continue; }
                if (k.Is("scope_identity")) { Put("last_insert_rowid"); continue; }
                if (k.Is("insert") && nx != null && nx.Name && !nx.Is("into")) { Put("insert into"); continue; }
                if (k.Is("delete") && nx != null && nx.Name && !nx.Is("from")) { Put("delete from"); continue; }
            }
            Put(k.ToString());
        }
        if (limits.Remove(0, out var last)) Put("limit " + last);
        return o.ToString();
    }

    static bool Keyword(string s) => s.ToLowerInvariant() is "where" or "order" or "group" or "join" or "inner" or "left" or "right"
        or "outer" or "cross" or "on" or "union" or "having" or "limit" or "full";

    static readonly string[] DateFormats =
    { "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd", "yyyyMMdd", "yyyyMMdd H:m:s.FFFFFFF", "yyyyMMdd H:m:s",
      "yyyyMMdd H:m", "yyyy-M-d", "yyyy-M-d H:m:s.FFFFFFF", "yyyy-M-d H:m:s", "yyyy-M-d H:m", "H:m:s.FFFFFFF", "H:m:s", "M/d/yyyy", "M/d/yyyy H:m:s" };
    public static DateTime? Date(string s) =>
        DateTime.TryParseExact(s.Trim(), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var d) ? d
        : DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : null;
}

// The catalogue queries that SqlClient's GetSchema and SchemaUpdate send, answered from SQLite's catalogue.
static class Meta
{
    // columns from pragma_table_info: t = lower-case type name, n = the first number in its brackets
    const string Cols = @"select {0} as TABLE_CATALOG, 'dbo' as TABLE_SCHEMA, tn as TABLE_NAME, name as COLUMN_NAME, cid + 1 as ORDINAL_POSITION,
 dflt_value as COLUMN_DEFAULT, case when ""notnull"" then 'NO' else 'YES' end as IS_NULLABLE, t as DATA_TYPE,
 case when t like '%char' or t like '%binary' then n end as CHARACTER_MAXIMUM_LENGTH, case when t like '%char' or t like '%binary' then n * (1 + (t like 'n%')) end as CHARACTER_OCTET_LENGTH,
 case when t in ('decimal', 'numeric') then n else case t when 'tinyint' then 3 when 'smallint' then 5 when 'int' then 10 when 'bigint' then 19 when 'money' then 19 when 'float' then 53 when 'real' then 24 end end as NUMERIC_PRECISION,
 case when t in ('float', 'real') then 2 when t in ('tinyint', 'smallint', 'int', 'bigint', 'decimal', 'numeric', 'money') then 10 end as NUMERIC_PRECISION_RADIX,
 case when t in ('decimal', 'numeric') then ifnull(cast(nullif(substr(type, instr(type, ',') + 1), type) as integer), 0) when t = 'money' then 4 when t like '%int' then 0 end as NUMERIC_SCALE,
 case when t like '%date%' then 3 end as DATETIME_PRECISION, null as CHARACTER_SET_CATALOG, null as CHARACTER_SET_SCHEMA,
 case when t like 'n%char' or t = 'ntext' then 'UNICODE' when t like '%char' or t = 'text' then 'iso_1' end as CHARACTER_SET_NAME,
 null as COLLATION_CATALOG, 0 as IS_SPARSE, 0 as IS_COLUMN_SET, 0 as IS_FILESTREAM
 from (select m.name collate nocase as tn, p.*, lower(trim(substr(p.type, 1, instr(p.type || '(', '(') - 1))) as t,
 cast(substr(p.type, instr(p.type, '(') + 1) as integer) as n from sqlite_master m join pragma_table_info(m.name) p
 where m.type in ('table', 'view') and m.name not like 'sqlite%')";

    const string Idx = @"select {0} as constraint_catalog, 'dbo' as constraint_schema, i.name as constraint_name, {0} as table_catalog,
 'dbo' as table_schema, m.name as table_name, i.name as index_name{1} from sqlite_master m join pragma_index_list(m.name) i{2}
 where m.type = 'table' and ({3} is null or m.name = {3} collate nocase) and ({4} is null or i.name = {4} collate nocase)";

    /// <summary>
    /// Only foreign keys are listed, each named FK_ plus the table and key number, whereas SQL
    /// Server's TABLE_CONSTRAINTS also holds primary key, unique and check constraints under their
    /// own names.
    /// </summary>
    const string Cons = @"select {0} as CONSTRAINT_CATALOG, 'dbo' collate nocase as CONSTRAINT_SCHEMA, 'FK_' || m.name || '_' || f.id as CONSTRAINT_NAME,
 {0} as TABLE_CATALOG, 'dbo' collate nocase as TABLE_SCHEMA, m.name collate nocase as TABLE_NAME, 'FOREIGN KEY' as CONSTRAINT_TYPE, 'NO' as IS_DEFERRABLE,
 'NO' as INITIALLY_DEFERRED from sqlite_master m join pragma_foreign_key_list(m.name) f where m.type = 'table' and f.seq = 0";

    static string Lit(string db) => "'" + db + "' collate nocase";

    /// <summary>
    /// Only TABLES, COLUMNS and TABLE_CONSTRAINTS are answered among the INFORMATION_SCHEMA views,
    /// and other names give error 208 though SQL Server has those views; sys.types is empty here,
    /// while SQL Server lists its built-in types in it.
    /// </summary>
    public static string View(string name, string db) => name.ToUpperInvariant() switch
    {
        "TABLES" => $@"select {Lit(db)} as TABLE_CATALOG, 'dbo' collate nocase as TABLE_SCHEMA, name collate nocase as TABLE_NAME,
 case type when 'view' then 'VIEW' else 'BASE TABLE' end as TABLE_TYPE from sqlite_master where type in ('table', 'view') and name not like 'sqlite%'",
        "COLUMNS" => string.Format(Cols, Lit(db)),
        "TABLE_CONSTRAINTS" => string.Format(Cons, Lit(db)),
        // SQLite has no CLR assemblies nor table types: SqlClient's DataTypes queries get empty answers
        "SYS.ASSEMBLIES" => "select '' as name, 0 as assembly_id where 0",
        "SYS.ASSEMBLY_TYPES" => "select '' as assembly_class, 0 as assembly_id, 0 as is_nullable, 0 as is_fixed_length, 0 as max_length where 0",
        "SYS.TYPES" => "select '' as name, 0 as is_nullable, 0 as max_length, 0 as is_table_type where 0",
        _ => throw new SqlErr(208, $"Invalid object name '{(name.Contains('.') ? name : "INFORMATION_SCHEMA." + name)}'.")
    };

    // Stored procedures, with their arguments already as SQL expressions
    public static string Proc(string name, List<string> a, string db)
    {
        string A(int i) => i < a.Count ? a[i] : "null";
        return name.ToLowerInvariant() switch
        {
            "sp_columns_managed" => string.Format(Cols, Lit(db)) + $" where ({A(2)} is null or tn = {A(2)}) and ({A(3)} is null or name = {A(3)} collate nocase) order by tn, cid",
            "sp_indexes_managed" => string.Format(Idx, Lit(db), ", case i.origin when 'pk' then 'CLUSTERED' else 'NONCLUSTERED' end as type_desc", "", A(2), A(3)),
            "sp_indexcolumns_managed" => string.Format(Idx, Lit(db), ", c.name as column_name, c.seqno + 1 as ordinal_position, 36 as KeyType",
                " join pragma_index_info(i.name) c", A(2), A(3)) + $" and ({A(4)} is null or c.name = {A(4)} collate nocase)",
            _ => throw new SqlErr(2812, $"Could not find stored procedure '{name}'.")
        };
    }
}
