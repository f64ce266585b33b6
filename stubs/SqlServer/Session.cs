// Stand-in for SQL Server, written for this project (not the real server): one client connection
// speaking TDS 7.4 (pre-login without encryption, LOGIN7, SQL batches, RPC sp_executesql and friends,
// transaction manager requests, attention), running its statements on SQLite.
using System.Buffers.Binary;
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;
using SQLitePCL;

/// <summary>
/// Serves one client by running its T-SQL on a SQLite connection, whereas SQL Server runs
/// statements in its own engine; pre-login always answers that encryption is not supported, where
/// SQL Server can negotiate TLS, and several kinds of request that SQL Server accepts are answered
/// with an error instead.
/// </summary>
enum T { Str, StrMax, I1, I2, I4, I8, Bit, Flt, Dec, Dt, Guid }
record class Col(string Name, T T, byte Prec = 0, byte Scale = 0);

partial class Session(Stream ns)
{
    static int lastId = 50;
    static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34]; // SQL_Latin1_General_CP1_CI_AS
    static readonly Encoding U = Encoding.Unicode;
    readonly int spid = Interlocked.Increment(ref lastId);
    readonly MemoryStream ms = new();
    BinaryWriter w;
    int pktSize = 4096, packetNo;
    string db, loginDb;
    byte[] tran;
    SqliteConnection con;
    sqlite3 h;
    Dictionary<string, object> P = new();
    readonly HashSet<string> attached = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<int, (string stmt, string decl)> prepared = new();
    (byte tok, ushort st, ushort cmd, long n)? pend;
    bool inProc;

    public void Run()
    {
        w = new BinaryWriter(ms);
        try
        {
            while (true)
            {
                var (type, status, d) = Read();
                if (d == null) break;
                if ((status & 0x08) != 0 && type != 16) Reset();
                switch (type)
                {
                    case 18: PreLogin(); break;
                    case 16: if (!Login(d)) { Flush(); return; } break;
                    case 1: int hl = BitConverter.ToInt32(d, 0); Batch(U.GetString(d, hl, d.Length - hl)); break;
                    case 3: Rpc(d); break;
                    case 14: Tm(d); break;
                    // An attention gets its DONE at once, because each request here has already
                    // run to its end before the next packet is read; SQL Server instead stops the
                    // request that is still running.
                    case 6: DoneTok(0xFD, 0x20, 0, 0); break;
                    default: Error(new SqlErr(4002, "The incoming tabular data stream (TDS) protocol stream is incorrect.", 20)); DoneTok(0xFD, 2, 0, 0); break;
                }
                Flush();
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.Error.WriteLine($"session {spid}: {e}"); }
        finally { con?.Dispose(); }
    }

    // Runs a script at start-up (the sample data); errors stop the load.
    public void Load(string script)
    {
        w = new BinaryWriter(ms);
        try { Nodes(TSql.Parse(TSql.Lex(script))); } finally { con?.Dispose(); }
    }

    (byte, byte, byte[]) Read()
    {
        var all = new MemoryStream(); byte type = 0, status = 0; var hd = new byte[8];
        do
        {
            if (!Fill(hd)) return (0, 0, null);
            type = hd[0]; status = hd[1];
            var body = new byte[BinaryPrimitives.ReadUInt16BigEndian(hd.AsSpan(2)) - 8];
            if (!Fill(body)) return (0, 0, null);
            all.Write(body);
        } while ((status & 1) == 0);
        return (type, status, all.ToArray());
    }

    bool Fill(byte[] b)
    {
        for (int n = 0, r; n < b.Length; n += r) if ((r = ns.Read(b, n, b.Length - n)) == 0) return false;
        return true;
    }

    void Flush()
    {
        var data = ms.ToArray(); ms.SetLength(0);
        if (ns == null) return;
        int max = pktSize - 8, off = 0;
        do
        {
            int n = Math.Min(max, data.Length - off);
            var hd = new byte[8] { 4, (byte)(off + n >= data.Length ? 1 : 0), 0, 0, (byte)(spid >> 8), (byte)spid, (byte)++packetNo, 0 };
            BinaryPrimitives.WriteUInt16BigEndian(hd.AsSpan(2), (ushort)(n + 8));
            ns.Write(hd); ns.Write(data, off, n); off += n;
        } while (off < data.Length);
        ns.Flush();
    }

    void BVar(string s) { w.Write((byte)s.Length); w.Write(U.GetBytes(s)); }
    void BBytes(byte[] b) { w.Write((byte)(b?.Length ?? 0)); if (b != null) w.Write(b); }

    // token with a 2-byte length in front of its body
    void Tok(byte id, Action body)
    {
        FlushPend(true);
        w.Write(id); long at = ms.Position; w.Write((ushort)0); body();
        long end = ms.Position; ms.Position = at; w.Write((ushort)(end - at - 2)); ms.Position = end;
    }

    void Env(byte type, string nv, string ov) => Tok(0xE3, () => { w.Write(type); BVar(nv); BVar(ov); });
    void EnvB(byte type, byte[] nv, byte[] ov) => Tok(0xE3, () => { w.Write(type); BBytes(nv); BBytes(ov); });

    void Error(SqlErr e)
    {
        Log($"error {e.Number}: {e.Message}");
        Tok(e.Class > 10 ? (byte)0xAA : (byte)0xAB, () =>
        {
            w.Write(e.Number); w.Write((byte)1); w.Write(e.Class);
            w.Write((ushort)e.Message.Length); w.Write(U.GetBytes(e.Message)); BVar(Server.Name); BVar(""); w.Write(1);
        });
    }

    void Log(string s) { if (Server.Verbose) Console.Error.WriteLine($"[{spid}] {s}"); }
    void DoneTok(byte tok, ushort st, ushort cmd, long n) { w.Write(tok); w.Write(st); w.Write(cmd); w.Write(n); }

    // Each statement's DONE is held back until it is known whether more follows.
    void Done(ushort st, ushort cmd, long n) { FlushPend(true); pend = (inProc ? (byte)0xFF : (byte)0xFD, st, cmd, n); }
    void FlushPend(bool more)
    {
        if (pend is not { } p) return;
        pend = null; DoneTok(p.tok, (ushort)(p.st | (more ? 1 : 0)), p.cmd, p.n);
    }

    void PreLogin()
    {
        // VERSION, ENCRYPTION = not supported, INSTOPT, MARS = off
        byte[] opts = [0, 1, 2, 4]; byte[][] vals = [[10, 0, 6, 64, 0, 0], [2], [0], [0]];
        int off = opts.Length * 5 + 1;
        for (int i = 0; i < opts.Length; i++)
        {
            w.Write(opts[i]); w.Write(BinaryPrimitives.ReverseEndianness((ushort)off)); w.Write(BinaryPrimitives.ReverseEndianness((ushort)vals[i].Length));
            off += vals[i].Length;
        }
        w.Write((byte)0xFF);
        foreach (var v in vals) w.Write(v);
    }

    bool Login(byte[] d)
    {
        string Str(int at) => U.GetString(d, BitConverter.ToUInt16(d, at), BitConverter.ToUInt16(d, at + 2) * 2);
        uint version = BitConverter.ToUInt32(d, 4);
        int size = BitConverter.ToInt32(d, 8);
        string user = Str(40), database = Str(68);
        var pw = d.AsSpan(BitConverter.ToUInt16(d, 44), BitConverter.ToUInt16(d, 46) * 2).ToArray();
        for (int i = 0; i < pw.Length; i++) { int b = pw[i] ^ 0xA5; pw[i] = (byte)((b << 4 | b >> 4) & 0xFF); }
        Log($"login {user} db={database} tds={version:X8} packet={size}");
        var name = Server.Find(database == "" ? Server.SysDb : database);
        var fail = version < 0x72090002 ? new SqlErr(4002, "This stand-in speaks TDS 7.2 and later only.", 20)
            : !user.Equals(Server.User, StringComparison.OrdinalIgnoreCase) || U.GetString(pw) != Server.Password ? new SqlErr(18456, $"Login failed for user '{user}'.", 14)
            : name == null ? new SqlErr(4060, $"Cannot open database \"{database}\" requested by the login. The login failed.", 11) : null;
        if (fail != null) { Error(fail); DoneTok(0xFD, 2, 0, 0); return false; }
        Open(name); loginDb = name;
        Env(1, name, "master");
        EnvB(7, Collation, null);
        Env(2, "us_english", "");
        // LOGINACK reports TDS 7.4 whatever version the client asked for, whereas SQL Server
        // answers with the version it agrees on with the client.
        Tok(0xAD, () => { w.Write((byte)1); w.Write(new byte[] { 0x74, 0, 0, 4 }); BVar("Microsoft SQL Server"); w.Write(new byte[] { 10, 0, 6, 64 }); });
        int old = pktSize; pktSize = size < 512 ? 4096 : Math.Min(size, 32767);
        Env(4, pktSize.ToString(), old.ToString());
        DoneTok(0xFD, 0, 0, 0);
        return true;
    }

    void Open(string name)
    {
        con?.Dispose(); attached.Clear();
        con = Server.Connect(name); h = con.Handle; db = name;
        con.CreateFunction("db_name", () => db);
        con.CreateFunction("suser_sname", () => Server.User);
    }

    void Reset()
    {
        if (raw.sqlite3_get_autocommit(h) == 0) Exec("rollback");
        tran = null; prepared.Clear();
        EnvB(18, null, null);
        if (db != loginDb) { var old = db; Open(loginDb); Env(1, db, old); }
    }

    void Use(string name)
    {
        var n = Server.Find(name) ?? throw new SqlErr(911, $"Database '{name}' does not exist. Make sure that the name is entered correctly.");
        var old = db; Open(n); Env(1, n, old ?? "master");
        Done(0, 0, 0);
    }

    void Batch(string sql)
    {
        Log($"batch: {sql}");
        P = new(); inProc = false;
        bool err = Guard(() => Nodes(TSql.Parse(TSql.Lex(sql))));
        if (err) { FlushPend(true); DoneTok(0xFD, 2, 0, 0); }
        else if (pend != null) FlushPend(false);
        else DoneTok(0xFD, 0, 0, 0);
    }

    bool Guard(Action a)
    {
        try { a(); return false; }
        catch (SqlErr e) { Error(e); }
        catch (Exception e) { Error(new SqlErr(50000, e.Message)); }
        return true;
    }

    void Rpc(byte[] d)
    {
        rd = d; rp = BitConverter.ToInt32(d, 0);
        while (rp < d.Length)
        {
            string name = null; int id = 0;
            int nl = BitConverter.ToUInt16(d, rp); rp += 2;
            if (nl == 0xFFFF) { id = BitConverter.ToUInt16(d, rp); rp += 2; }
            else { name = U.GetString(d, rp, nl * 2); rp += nl * 2; }
            rp += 2;
            var pars = new List<(string name, object val)>();
            while (rp < d.Length && d[rp] is not (0xFF or 0xFE or 0x80))
            {
                string pn = U.GetString(d, rp + 1, d[rp] * 2); rp += 2 + d[rp] * 2; // name, status flags
                pars.Add((pn.TrimStart('@').ToLowerInvariant(), Param()));
            }
            bool more = rp < d.Length; if (more) rp++;
            string proc = name?.Split('.')[^1].ToLowerInvariant() ?? id switch
            { 10 => "sp_executesql", 11 => "sp_prepare", 12 => "sp_execute", 13 => "sp_prepexec", 15 => "sp_unprepare", _ => "proc" + id };
            Log($"rpc {proc}: " + string.Join(" | ", pars.Select(x => x.name + "=" + x.val)));
            P = new(); inProc = true; int? handle = null;
            bool err = Guard(() =>
            {
                string S(int i) => i < pars.Count ? pars[i].val as string : null;
                switch (proc)
                {
                    case "sp_executesql": Call(S(0), S(1), pars.Skip(2)); break;
                    case "sp_prepexec": case "sp_prepare":
                        handle = prepared.Count == 0 ? 1 : prepared.Keys.Max() + 1; prepared[handle.Value] = (S(2), S(1));
                        if (proc == "sp_prepexec") Call(S(2), S(1), pars.Skip(3));
                        break;
                    case "sp_execute":
                        var h = prepared.GetValueOrDefault((int)(long)pars[0].val);
                        if (h.stmt == null) throw new SqlErr(8179, "Could not find prepared statement with handle " + pars[0].val + ".");
                        Call(h.stmt, h.decl, pars.Skip(1)); break;
                    case "sp_unprepare": prepared.Remove((int)(long)pars[0].val); break;
                    default:
                        for (int i = 0; i < pars.Count; i++) P["__a" + i] = pars[i].val;
                        // Any other procedure name goes to Meta.Proc, which answers only three
                        // catalogue procedures, unlike SQL Server, which runs the stored
                        // procedures of the database.
                        Run(Meta.Proc(proc, pars.Select((_, i) => "@__a" + i).ToList(), db)); break;
                }
            });
            FlushPend(true);
            w.Write((byte)0x79); w.Write(err ? 1 : 0);
            if (handle is int hv)
            {   // RETURNVALUE of the OUTPUT handle
                w.Write((byte)0xAC); w.Write((ushort)0); BVar("@handle"); w.Write((byte)1); w.Write(0); w.Write((ushort)0);
                w.Write((byte)0x26); w.Write((byte)4); w.Write((byte)4); w.Write(hv);
            }
            DoneTok(0xFE, (ushort)((err ? 2 : 0) | (more ? 1 : 0)), 0, 0);
        }
        inProc = false;
    }

    // sp_executesql: the values come named (@p0 ...) or, from ODBC, in the order of the declarations.
    void Call(string stmt, string decl, IEnumerable<(string name, object val)> vals)
    {
        var names = new List<string>();
        if (!string.IsNullOrEmpty(decl))
        {
            var t = TSql.Lex(decl);
            foreach (var part in TSql.Split(t, 0, t.Count)) if (part.Count > 0 && part[0].K == K.V) names.Add(part[0].S);
        }
        int i = 0;
        foreach (var (n, v) in vals) { P[n != "" ? n : i < names.Count ? names[i] : "p" + (i + 1)] = v; i++; }
        Log($"sql: {stmt}");
        Nodes(TSql.Parse(TSql.Lex(stmt ?? "")));
    }

    void Tm(byte[] d)
    {
        int p = BitConverter.ToInt32(d, 0), rt = BitConverter.ToUInt16(d, p); p += 2;
        Log($"tm {rt}");
        bool err = Guard(() =>
        {
            // A begin request ignores the isolation level and transaction name it carries, which
            // SQL Server applies; only begin, commit and rollback are handled, so save points and
            // distributed requests fail here.
            if (rt == 5) { Begin(); return; }
            if (rt != 7 && rt != 8) throw new SqlErr(8523, "Distributed transactions are not supported by this stand-in.");
            p += 1 + d[p] * 2;
            byte flags = p < d.Length ? d[p] : (byte)0;
            if (raw.sqlite3_get_autocommit(h) == 0) Exec(rt == 7 ? "commit" : "rollback");
            EnvB((byte)(rt == 7 ? 9 : 10), null, tran ?? new byte[8]); tran = null;
            if ((flags & 1) != 0) Begin();
        });
        DoneTok(0xFD, (ushort)(err ? 2 : 0), 0, 0);
    }

    void Begin()
    {
        if (raw.sqlite3_get_autocommit(h) != 0) Exec("begin");
        tran = BitConverter.GetBytes((long)spid << 32 | (uint)Environment.TickCount);
        EnvB(8, tran, null);
    }

    // One parameter value (TYPE_INFO and data) at rd[rp], turned into what SQLite stores.
    byte[] rd;
    int rp;
    long I(int n, int a) => n switch { 1 => rd[a], 2 => BitConverter.ToInt16(rd, a), 4 => BitConverter.ToInt32(rd, a), _ => BitConverter.ToInt64(rd, a) };
    static string Dt(DateTime x) => x.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
    string Old(int n, int a) => Dt(n == 4 ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(rd, a)).AddMinutes(BitConverter.ToUInt16(rd, a + 2))
        : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(rd, a)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(rd, a + 4) / 0.3)));
    double Money(int n, int a) => (n == 4 ? BitConverter.ToInt32(rd, a) : (long)BitConverter.ToInt32(rd, a) << 32 | BitConverter.ToUInt32(rd, a + 4)) / 10000.0;
    object Fixed(int n, Func<int, int, object> f) { var v = f(n, rp); rp += n; return v; }
    object Var(Func<int, int, object> f) { int n = rd[rp++]; var v = n == 0 ? null : f(n, rp); rp += n; return v; }
    byte[] Take(int n) { var b = rd[rp..(rp + n)]; rp += n; return b; }

    object Param()
    {
        byte t = rd[rp++];
        switch (t)
        {
            case 0x30: case 0x34: case 0x38: case 0x7F: return Fixed(t == 0x30 ? 1 : t == 0x34 ? 2 : t == 0x38 ? 4 : 8, (n, a) => I(n, a));
            case 0x32: return Fixed(1, (n, a) => (long)Math.Min(rd[a], (byte)1));
            case 0x3B: return Fixed(4, (n, a) => (double)BitConverter.ToSingle(rd, a));
            case 0x3E: return Fixed(8, (n, a) => BitConverter.ToDouble(rd, a));
            case 0x3D: case 0x3A: return Fixed(t == 0x3D ? 8 : 4, Old);
            case 0x3C: case 0x7A: return Fixed(t == 0x3C ? 8 : 4, (n, a) => Money(n, a));
            case 0x26: rp++; return Var((n, a) => I(n, a));
            case 0x68: rp++; return Var((n, a) => (long)Math.Min(rd[a], (byte)1));
            case 0x6D: rp++; return Var((n, a) => n == 4 ? BitConverter.ToSingle(rd, a) : BitConverter.ToDouble(rd, a));
            case 0x6E: rp++; return Var((n, a) => Money(n, a));
            case 0x6F: rp++; return Var(Old);
            case 0x24: rp++; return Var((n, a) => new Guid(rd.AsSpan(a, 16)).ToString().ToUpperInvariant());
            case 0x6A: case 0x6C:
                int scale = rd[rp + 2]; rp += 3;
                // Decimal and numeric values become doubles, so digits beyond double precision are
                // lost, while SQL Server keeps them exact.
                return Var((n, a) => (double)(decimal)new System.Numerics.BigInteger(rd.AsSpan(a + 1, n - 1), true) / Math.Pow(10, scale) * (rd[a] == 1 ? 1 : -1));
            case 0x28: case 0x29: case 0x2A: case 0x2B: // date, time, datetime2, datetimeoffset
                int sc = t == 0x28 ? 0 : rd[rp++], tl = t == 0x28 ? 0 : sc <= 2 ? 3 : sc <= 4 ? 4 : 5;
                return Var((n, a) =>
                {
                    long ticks = 0;
                    for (int i = tl - 1; i >= 0; i--) ticks = ticks << 8 | rd[a + i];
                    var time = TimeSpan.FromTicks(ticks * (long)Math.Pow(10, 7 - sc));
                    return t == 0x29 ? time.ToString() : Dt(new DateTime(1, 1, 1).AddDays(rd[a + tl] | rd[a + tl + 1] << 8 | rd[a + tl + 2] << 16) + time);
                });
            case 0xE7: case 0xA7: case 0xEF: case 0xAF: case 0xA5: case 0xAD: // (n)(var)char, (var)binary
            case 0x63: case 0x23: case 0x22: // ntext, text, image
                bool big = t is 0x63 or 0x23 or 0x22, text = t is not (0xA5 or 0xAD or 0x22);
                int max = big ? -1 : BitConverter.ToUInt16(rd, rp);
                rp += (big ? 4 : 2) + (text ? 5 : 0);
                byte[] b;
                if (big) { int n = BitConverter.ToInt32(rd, rp); rp += 4; b = n == -1 ? null : Take(n); }
                else if (max != 0xFFFF) { int n = BitConverter.ToUInt16(rd, rp); rp += 2; b = n == 0xFFFF ? null : Take(n); }
                else if (BitConverter.ToUInt64(rd, rp) == ulong.MaxValue) { rp += 8; b = null; }
                else
                {   // PLP: total length, then chunks until a zero-length one
                    var all = new MemoryStream(); rp += 8;
                    for (int n; (n = BitConverter.ToInt32(rd, rp)) != 0;) { rp += 4; all.Write(Take(n)); }
                    rp += 4; b = all.ToArray();
                }
                return b == null || !text ? b : t is 0xE7 or 0xEF or 0x63 ? U.GetString(b) : Encoding.Latin1.GetString(b);
            // Types not listed above, such as xml or table-valued parameters, are refused here,
            // though SQL Server accepts them.
            default: throw new SqlErr(8016, $"Parameter type 0x{t:X2} is not supported by this stand-in.");
        }
    }
}
