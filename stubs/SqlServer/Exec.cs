// Stand-in for SQL Server, written for this project (not the real server): runs parsed T-SQL statements
// on the session's SQLite database and sends the results with SQL Server column types, picked from each
// column's declared T-SQL type, or from the values when an expression has none.
using System.Globalization;
using SQLitePCL;

partial class Session
{
    record Result(string[] Names, string[] Decl, List<object[]> Rows);

    void Nodes(List<Node> nodes)
    {
        foreach (var nd in nodes)
            if (nd.T != null) Stmt(nd.T);
            else if (nd.Cond == null) Nodes(nd.Then);
            else
            {
                var r = Query("select case when " + Tr(nd.Cond) + " then 1 else 0 end");
                Nodes(r.Rows[0][0] is long l && l != 0 ? nd.Then : nd.Else ?? []);
            }
    }

    void Stmt(List<Tok> t)
    {
        string w0 = t[0].K == K.W ? t[0].S.ToLowerInvariant() : "";
        Tok t1 = t.Count > 1 ? t[1] : null;
        switch (w0)
        {
            case "use": Use(t1?.S ?? ""); return;
            // SET, PRINT, DECLARE and RETURN only get a done token here: no option changes, no
            // message is sent and no variable is declared, unlike SQL Server, which runs them.
            case "set": case "print": case "declare": case "return": Done(0, 0, 0); return;
            case "begin": case "commit": case "rollback":
                // Transactions do not nest here: a BEGIN inside an open one is ignored and the
                // first COMMIT or ROLLBACK ends it, whereas SQL Server counts nested BEGINs and
                // commits only when that count returns to zero.
                if (w0 == "begin") { if (raw.sqlite3_get_autocommit(h) != 0) Exec("begin"); }
                else if (raw.sqlite3_get_autocommit(h) == 0) Exec(w0);
                Done(0, 0, 0); return;
            case "exec": case "execute":
                int i = 1; while (i + 1 < t.Count && t[i + 1].S == ".") i += 2;
                var args = TSql.Split(t, i + 1, t.Count).Where(a => a.Count > 0)
                    .Select(a => Tr(a.Count > 2 && a[0].K == K.V && a[1].S == "=" ? a[2..] : a)).ToList();
                Run(Meta.Proc(t[i].S, args, db)); return;
            case "create" when t1 != null && t1.Is("database"): Server.Create(t[2].S); Done(0, 0, 0); return;
            // SQLite cannot add constraints to a table: foreign keys added later are accepted and not kept
            case "alter" when t.Any(x => x.Is("add")) && t.Any(x => x.Is("constraint")): Done(0, 0, 0); return;
        }
        Run(Tr(t), w0 is "insert" or "update" or "delete");
    }

    readonly List<string> need = new();
    string Tr(List<Tok> t) => TSql.Translate(t, name =>
    {
        var n = Server.Find(name) ?? throw new SqlErr(208, $"Invalid object name '{name}.dbo...'. The database does not exist.");
        if (n == db) return null;
        need.Add(n); return n;
    }, v => Meta.View(v, db), v => v switch
    {
        "servername" => "'" + Server.Name + "'",
        "identity" => "last_insert_rowid()",
        "rowcount" => "changes()",
        "version" => "'SQL Server stand-in over SQLite " + raw.sqlite3_libversion().utf8_to_string() + "'",
        "spid" => spid.ToString(),
        "trancount" => raw.sqlite3_get_autocommit(h) == 0 ? "1" : "0",
        "error" => "0",
        _ => throw new SqlErr(137, $"Must declare the scalar variable \"@@{v}\".")
    });

    void Exec(string sql) => Query(sql);

    void Run(string sql, bool count = false)
    {
        var r = Query(sql);
        if (r.Names.Length > 0) { Send(r); Done(0x10, 0xC1, r.Rows.Count); }
        else if (count) Done(0x10, 0, raw.sqlite3_changes(h));
        else Done(0, 0, 0);
    }

    Result Query(string sql)
    {
        Log("sqlite: " + sql);
        foreach (var n in need.Distinct())
            if (attached.Add(n)) Check(raw.sqlite3_exec(h, $"attach database '{Server.Path_(n).Replace("'", "''")}' as \"{n}\""));
        need.Clear();
        try
        {
            Check(raw.sqlite3_prepare_v2(h, sql, out sqlite3_stmt st, out string _));
            using (st)
            {
                for (int i = 1; i <= raw.sqlite3_bind_parameter_count(st); i++)
                {
                    var pn = raw.sqlite3_bind_parameter_name(st, i).utf8_to_string()?.TrimStart('@', ':', '$').ToLowerInvariant();
                    switch (pn != null ? P.GetValueOrDefault(pn) : null)
                    {
                        case long l: raw.sqlite3_bind_int64(st, i, l); break;
                        case double f: raw.sqlite3_bind_double(st, i, f); break;
                        case string s: raw.sqlite3_bind_text(st, i, s); break;
                        case byte[] b: raw.sqlite3_bind_blob(st, i, b); break;
                    }
                }
                int nc = raw.sqlite3_column_count(st);
                var names = new string[nc]; var decl = new string[nc];
                for (int c = 0; c < nc; c++)
                {
                    names[c] = raw.sqlite3_column_name(st, c).utf8_to_string() ?? "";
                    decl[c] = raw.sqlite3_column_decltype(st, c).utf8_to_string();
                }
                var rows = new List<object[]>(); int rc;
                while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
                {
                    var row = new object[nc];
                    for (int c = 0; c < nc; c++)
                        row[c] = raw.sqlite3_column_type(st, c) switch
                        {
                            raw.SQLITE_INTEGER => raw.sqlite3_column_int64(st, c),
                            raw.SQLITE_FLOAT => raw.sqlite3_column_double(st, c),
                            raw.SQLITE_TEXT => raw.sqlite3_column_text(st, c).utf8_to_string(),
                            raw.SQLITE_BLOB => raw.sqlite3_column_blob(st, c).ToArray(),
                            _ => null
                        };
                    rows.Add(row);
                }
                if (rc != raw.SQLITE_DONE) Check(rc);
                return new Result(names, decl, rows);
            }
        }
        finally
        {
            if (raw.sqlite3_get_autocommit(h) != 0)
            {
                foreach (var n in attached) raw.sqlite3_exec(h, $"detach database \"{n}\"");
                attached.Clear();
            }
        }
    }

    // SQLite's errors, told with the numbers that SQL Server gives for the same fault
    void Check(int rc)
    {
        if (rc == raw.SQLITE_OK) return;
        string m = raw.sqlite3_errmsg(h).utf8_to_string() ?? "error " + rc;
        // Every SQLite constraint failure, NOT NULL and foreign key included, comes out as 2627,
        // which SQL Server keeps for duplicate keys; SQL Server gives 515 and 547 for those
        // others.
        throw m switch
        {
            _ when m.StartsWith("no such table:") => new SqlErr(208, $"Invalid object name '{m[15..]}'."),
            _ when m.StartsWith("no such column:") => new SqlErr(207, $"Invalid column name '{m[16..]}'."),
            _ when m.Contains("syntax error") => new SqlErr(102, "Incorrect syntax: " + m),
            _ => new SqlErr(m.Contains("constraint failed") ? 2627 : 50000, m)
        };
    }

    static Col Pick(string name, string decl, IEnumerable<object> vals)
    {
        var a = (decl ?? "").Split('(', ',', ')');
        byte Num(int i, byte dflt) => a.Length > i && byte.TryParse(a[i].Trim(), out var x) ? x : dflt;
        var vs = vals.Where(v => v != null).ToList();
        // Binary, image and blob columns are treated as character data here and their bytes are
        // sent as hex text, and every date type is sent as datetime, whereas SQL Server sends each
        // with its own type.
        var t = TSql.Base(a[0]) switch
        {
            "char" or "varchar" or "nchar" or "nvarchar" or "text" or "ntext" or "sysname" or "varbinary" or "binary" or "image" or "blob" => T.Str,
            "int" => T.I4, "smallint" => T.I2, "tinyint" => T.I1, "bigint" => T.I8, "bit" => T.Bit,
            "datetime" or "smalldatetime" or "date" or "datetime2" => T.Dt, "uniqueidentifier" => T.Guid,
            "decimal" or "numeric" or "money" or "smallmoney" => T.Dec, "float" or "real" or "double" => T.Flt,
            // no declared type (an expression): as its values are; blobs go as hex text
            _ => vs.Count == 0 || vs.Any(v => v is string or byte[]) ? T.Str : vs.Any(v => v is double) ? T.Flt
                : vs.All(v => v is long l && l == (int)l) ? T.I4 : T.I8
        };
        if (t == T.Str && vs.Any(v => v is string s && s.Length > 4000 || v is byte[] b && b.Length > 2000)) t = T.StrMax;
        // Money and smallmoney go out as decimal(19,4) rather than as SQL Server's money types.
        bool money = a[0].Contains("money", StringComparison.OrdinalIgnoreCase);
        return new Col(name, t, money ? (byte)19 : Math.Min(Num(1, 18), (byte)38), money ? (byte)4 : Num(2, 0));
    }

    void Send(Result r)
    {
        var cols = r.Names.Select((n, i) => Pick(n, r.Decl[i], r.Rows.Select(x => x[i]))).ToArray();
        FlushPend(true);
        w.Write((byte)0x81); w.Write((ushort)cols.Length);
        foreach (var c in cols)
        {
            w.Write(0); w.Write((ushort)1);
            switch (c.T)
            {
                case T.Str: case T.StrMax: w.Write((byte)0xE7); w.Write((ushort)(c.T == T.Str ? 8000 : 0xFFFF)); w.Write(Collation); break;
                case T.Dec: w.Write((byte)0x6A); w.Write(DecLen(c.Prec)); w.Write(c.Prec); w.Write(c.Scale); break;
                default: w.Write(c.T switch { T.Bit => (byte)0x68, T.Flt => (byte)0x6D, T.Dt => (byte)0x6F, T.Guid => (byte)0x24, _ => (byte)0x26 }); w.Write(Size(c.T)); break;
            }
            BVar(c.Name.Length > 128 ? c.Name[..128] : c.Name);
        }
        foreach (var row in r.Rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < cols.Length; i++) Value(cols[i], row[i]);
        }
    }

    static byte DecLen(byte prec) => (byte)(prec <= 9 ? 5 : prec <= 19 ? 9 : prec <= 28 ? 13 : 17);
    static byte Size(T t) => t switch { T.I1 or T.Bit => 1, T.I2 => 2, T.I4 => 4, T.Guid => 16, _ => 8 };

    void Value(Col c, object v)
    {
        var inv = CultureInfo.InvariantCulture;
        string s = v switch { string x => x, double x => x.ToString("R", inv), byte[] x => Convert.ToHexString(x), null => null, _ => Convert.ToString(v, inv) };
        double? f = v switch { long x => x, double x => x, string x when double.TryParse(x, NumberStyles.Float, inv, out var y) => y, _ => null };
        switch (c.T)
        {
            case T.Str:
                if (s == null) { w.Write((ushort)0xFFFF); break; }
                w.Write((ushort)(s.Length * 2)); w.Write(U.GetBytes(s)); break;
            case T.StrMax:
                if (s == null) { w.Write(ulong.MaxValue); break; }
                w.Write((ulong)s.Length * 2); if (s.Length > 0) { w.Write(s.Length * 2); w.Write(U.GetBytes(s)); } w.Write(0); break;
            case T.Flt: if (f == null) w.Write((byte)0); else { w.Write((byte)8); w.Write(f.Value); } break;
            case T.Dec:
                if (f == null) { w.Write((byte)0); break; }
                decimal m = 1; for (int i = 0; i < c.Scale; i++) m *= 10;
                decimal d = v is string ds && decimal.TryParse(ds, NumberStyles.Float, inv, out var dd) ? dd : (decimal)f.Value;
                var bits = decimal.GetBits(decimal.Truncate(Math.Abs(Math.Round(d, c.Scale)) * m));
                int len = DecLen(c.Prec);
                w.Write((byte)len); w.Write((byte)(d < 0 ? 0 : 1));
                for (int i = 0; i < (len - 1) / 4; i++) w.Write(i < 3 ? bits[i] : 0);
                break;
            case T.Dt:
                var dt = s == null ? null : TSql.Date(s);
                if (dt == null) { w.Write((byte)0); break; }
                var day = dt.Value.Date; int days = (day - new DateTime(1900, 1, 1)).Days;
                uint ticks = (uint)Math.Round((dt.Value - day).Ticks / 1e7 * 300);
                if (ticks >= 25920000) { days++; ticks = 0; }
                w.Write((byte)8); w.Write(days); w.Write(ticks); break;
            case T.Guid:
                Guid? g = v is byte[] gb && gb.Length == 16 ? new Guid(gb) : s != null && Guid.TryParse(s, out var gg) ? gg : null;
                if (g == null) w.Write((byte)0); else { w.Write((byte)16); w.Write(g.Value.ToByteArray()); }
                break;
            default:
                long? l = v switch { long x => x, double x => (long)x, string x when f != null => (long)f.Value, _ => null };
                if (c.T == T.Bit && l != null) l = l != 0 ? 1 : 0;
                if (l == null) { w.Write((byte)0); break; }
                byte n = Size(c.T); w.Write(n);
                if (n == 1) w.Write((byte)l.Value); else if (n == 2) w.Write((short)l.Value); else if (n == 4) w.Write((int)l.Value); else w.Write(l.Value);
                break;
        }
    }
}
