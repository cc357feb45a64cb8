// SQL Server stand-in of this project: the TDS 7.4 server side (packets, PRELOGIN/LOGIN7, SQL batch, RPC sp_executesql,
// Transaction Manager requests, attention, reset-connection) over one PostgreSQL session per client connection.
// No TLS (PRELOGIN answers ENCRYPT_NOT_SUP), no MARS, no bulk load, no stored procedures other than sp_executesql,
// no output parameters. Results: INTN, BITN, DECIMALN, FLTN, DATETIMN, NVARCHAR (4000 or max/PLP), VARBINARY.
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Globalization;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using Npgsql;

/// <summary>Little-endian token writer.</summary>
class Tw
{
    public readonly MemoryStream M = new();
    public void U8(int v) => M.WriteByte((byte)v);
    public void U16(int v) { U8(v); U8(v >> 8); }
    public void U32(long v) { for (int i = 0; i < 4; i++) U8((int)(v >> (8 * i))); }
    public void U64(long v) { U32(v); U32(v >> 32); }
    public void Bytes(byte[] b) => M.Write(b);
    public void BVar(string s) { s ??= ""; U8(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVar(string s) { s ??= ""; U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public long Pos => M.Position;
}

/// <summary>Little-endian reader over a request.</summary>
class Rd
{
    readonly byte[] d; public int P;
    public Rd(byte[] d, int p = 0) { this.d = d; P = p; }
    public bool More => P < d.Length;
    public byte U8() => d[P++];
    public ushort U16() { P += 2; return BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(P - 2)); }
    public uint U32() { P += 4; return BinaryPrimitives.ReadUInt32LittleEndian(d.AsSpan(P - 4)); }
    public ulong U64() { P += 8; return BinaryPrimitives.ReadUInt64LittleEndian(d.AsSpan(P - 8)); }
    public byte[] Bytes(int n) { P += n; return d.AsSpan(P - n, n).ToArray(); }
    public string BVar() => Encoding.Unicode.GetString(Bytes(U8() * 2));
}

class TdsConn
{
    /// <summary>
    /// Every string column and the login's collation change report this one collation, whereas SQL
    /// Server reports the collation of the database and of each column.
    /// </summary>
    static readonly byte[] Collation = { 0x1F, 0x04, 0xD0, 0x00, 0x00 }; // Turkish_CI_AS (LCID 0x041F, code page 1254)
    public static bool Log;
    readonly Socket sock; readonly NetworkStream ns; readonly NpgsqlDataSource ds;
    readonly BlockingCollection<(byte Type, byte Status, byte[] Data)> inbox = new();
    int packetSize = 4096; long txId; Session ses; string client;

    public TdsConn(Socket s, NpgsqlDataSource ds) { sock = s; ns = new NetworkStream(s, true); this.ds = ds; client = s.RemoteEndPoint?.ToString(); }

    public void Run()
    {
        new Thread(Reader) { IsBackground = true }.Start();
        try
        {
            foreach (var m in inbox.GetConsumingEnumerable())
            {
                if (m.Type == 18) Prelogin();
                else if (m.Type == 16) { if (!Login(m.Data)) break; }
                else if (m.Type == 6) { var w = new Tw(); Done(w, 0xFD, 0x20, 0, 0); Send(w); }
                else
                {   // the PostgreSQL session is held only during a request or an open transaction
                    try
                    {
                        ses.Pg ??= ds.OpenConnection();
                        if ((m.Status & 0x08) != 0) { if (ses.Tx != null) try { ses.Tx.Rollback(); } catch { } ses.Tx = null; ses.Reset(); }
                        else if ((m.Status & 0x10) != 0) ses.Reset();
                        if (m.Type == 1) Batch(m.Data); else if (m.Type == 3) Rpc(m.Data); else if (m.Type == 14) Tm(m.Data);
                    }
                    catch (Exception e) when (e is not (IOException or SocketException)) { var w = new Tw(); Error(w, 50000, 16, e.Message); Done(w, 0xFD, 2, 0, 0); Send(w); }
                    if (ses.Tx == null) { ses.Pg?.Dispose(); ses.Pg = null; }
                }
            }
        }
        catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException) { }
        catch (Exception e) { Console.Error.WriteLine($"[{client}] {e}"); }
        finally { try { ses?.Tx?.Rollback(); } catch { } ses?.Pg?.Dispose(); sock.Close(); }
    }

    void Reader()
    {
        try
        {
            var hdr = new byte[8];
            while (true)
            {
                var ms = new MemoryStream(); byte type = 0, status0 = 0; bool first = true;
                while (true)
                {
                    ns.ReadExactly(hdr);
                    int len = hdr[2] << 8 | hdr[3];
                    if (first) { type = hdr[0]; status0 = hdr[1]; first = false; }
                    var buf = new byte[len - 8]; ns.ReadExactly(buf); ms.Write(buf);
                    if ((hdr[1] & 1) != 0) break;
                }
                if (type == 6) try { if (Log) Console.WriteLine($"[{client}] attention"); ses?.Current?.Cancel(); } catch (Exception e) { Console.Error.WriteLine(e); }
                inbox.Add((type, status0, ms.ToArray()));
            }
        }
        catch { }
        inbox.CompleteAdding();
    }

    void Send(Tw w)
    {
        var data = w.M.ToArray(); int max = packetSize - 8, off = 0; byte id = 1;
        do
        {
            int n = Math.Min(max, data.Length - off); var p = new byte[n + 8];
            p[0] = 4; p[1] = (byte)(off + n >= data.Length ? 1 : 0); p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = id++;
            Array.Copy(data, off, p, 8, n); ns.Write(p); off += n;
        } while (off < data.Length);
    }

    void Prelogin()
    {
        var w = new Tw(); // options: VERSION, ENCRYPTION, INSTOPT, THREADID, MARS; then their data
        (int tok, int len)[] opts = { (0, 6), (1, 1), (2, 1), (3, 0), (4, 1) };
        int off = opts.Length * 5 + 1;
        foreach (var (tok, len) in opts) { w.U8(tok); w.U8(off >> 8); w.U8(off); w.U8(len >> 8); w.U8(len); off += len; }
        w.U8(0xFF);
        w.Bytes(new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }); // version 15.0.2000
        w.U8(2); w.U8(0); w.U8(0);                     // ENCRYPT_NOT_SUP, INSTOPT, MARS off
        Send(w);
    }

    bool Login(byte[] d)
    {
        string Str(int at) => Encoding.Unicode.GetString(d, BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(at)), BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(at + 2)) * 2);
        int ps = (int)BinaryPrimitives.ReadUInt32LittleEndian(d.AsSpan(8));
        string db = Str(68); if (db == "") db = "RAVI";
        var w = new Tw();
        // Error 18456 is sent here only when no PostgreSQL connection can be opened; SQL Server
        // sends it for credentials it rejects or a database it cannot open.
        try { using (ds.OpenConnection()) ses = new Session { Database = db }; }
        catch (Exception e)
        {
            Error(w, 18456, 14, "Login failed: " + e.Message); Done(w, 0xFD, 2, 0, 0); Send(w);
            return false;
        }
        packetSize = ps is >= 512 and <= 32767 ? ps : 4096;
        EnvStr(w, 1, db, "master");
        w.U8(0xE3); w.U16(3 + Collation.Length); w.U8(7); w.U8(Collation.Length); w.Bytes(Collation); w.U8(0);
        EnvStr(w, 2, "us_english", "");
        var prog = "Microsoft SQL Server";
        // The LOGINACK always claims TDS 7.4, whatever version the client's LOGIN7 asked for; SQL
        // Server acknowledges the version it settles on with the client.
        w.U8(0xAD); w.U16(1 + 4 + 1 + prog.Length * 2 + 4); w.U8(1); w.Bytes(new byte[] { 0x74, 0, 0, 4 }); w.BVar(prog); w.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
        EnvStr(w, 4, packetSize.ToString(), "4096");
        Done(w, 0xFD, 0, 0, 0);
        Send(w);
        return true;
    }

    static void EnvStr(Tw w, int type, string nv, string ov) { w.U8(0xE3); w.U16(3 + 2 * (nv.Length + ov.Length)); w.U8(type); w.BVar(nv); w.BVar(ov); }
    static void EnvTx(Tw w, int type, long id)
    {
        w.U8(0xE3); w.U16(1 + 1 + 8 + 1); w.U8(type);
        if (type == 8) { w.U8(8); w.U64(id); w.U8(0); } else { w.U8(0); w.U8(8); w.U64(id); }
    }
    static long Done(Tw w, int token, int status, int cmd, long count)
    {
        w.U8(token); long at = w.Pos; w.U16(status); w.U16(cmd); w.U64(count); return at;
    }
    static void Error(Tw w, int number, int cls, string msg)
    {
        // State is always 1, the server name always RAVI, the procedure name empty and the line
        // always 1, where SQL Server fills in the real state, instance name, procedure and batch
        // line.
        var t = new Tw(); t.U32(number); t.U8(1); t.U8(cls); t.UsVar(msg); t.BVar("RAVI"); t.BVar(""); t.U32(1);
        w.U8(0xAA); w.U16((int)t.M.Length); w.Bytes(t.M.ToArray());
    }

    static int SkipHeaders(byte[] d) => (int)BinaryPrimitives.ReadUInt32LittleEndian(d);

    void Batch(byte[] d)
    {
        int off = SkipHeaders(d);
        Execute(Encoding.Unicode.GetString(d, off, d.Length - off), null, false);
    }

    void Rpc(byte[] d)
    {
        var r = new Rd(d, SkipHeaders(d));
        int nl = r.U16(); string proc = nl == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "?") : Encoding.Unicode.GetString(r.Bytes(nl * 2));
        r.U16();
        var list = new List<(string Name, Prm P)>();
        // The status byte after each name is skipped, so a parameter flagged for output is handled
        // as input and no value is sent back for it.
        while (r.More && r.U8() is var b && b != 0xFF && b != 0x80) { r.P--; string name = r.BVar().TrimStart('@'); r.U8(); list.Add((name, ReadParam(r))); }
        if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || list.Count == 0)
        { var w = new Tw(); Error(w, 2812, 16, $"Could not find stored procedure '{proc}'."); Done(w, 0xFE, 2, 0, 0); Send(w); return; }
        var prms = new Dictionary<string, Prm>(StringComparer.OrdinalIgnoreCase);
        // The second argument, the parameter definitions, is skipped, so values keep the type the
        // client sent them with instead of being converted to the declared types as SQL Server
        // does.
        foreach (var (n, p) in list.Skip(2)) prms[n] = p;
        Execute(list[0].P.Text, prms, true);
    }

    void Execute(string sql, Dictionary<string, Prm> prms, bool rpc)
    {
        var w = new Tw(); long last = -1; bool err = false;
        if (Log) Console.WriteLine($"[{client}] {sql.Trim()}" + (prms == null ? "" : " | " + string.Join(", ", prms.Select(p => p.Key + "=" + p.Value.Text))));
        try { ses.Run(sql, prms, r => last = WriteRes(w, r, rpc)); }
        catch (Exception e)
        {
            err = true;
            var pe = e as PostgresException;
            string msg = pe != null ? pe.MessageText + (pe.Detail != null ? " " + pe.Detail : "") : e.Message;
            Console.Error.WriteLine($"[{client}] error: {msg}\n  in: {sql.Trim()}");
            // Only these PostgreSQL states get a SQL Server error number; any other failure is
            // reported as 50000 and every error as severity 16, so numbers and classes can differ
            // from what SQL Server gives for the same problem.
            int num = pe?.SqlState switch { "42P01" => 208, "42703" => 207, "23505" => 2627, "23502" => 515, "23503" => 547, "22P02" or "22007" or "22008" => 245, "57014" => 3980, "42601" => 102, _ => 50000 };
            Error(w, num, 16, msg);
        }
        if (rpc) { w.U8(0x79); w.U32(0); Done(w, 0xFE, err ? 2 : 0, 0, 0); }
        else if (err || last < 0) Done(w, 0xFD, err ? 2 : 0, 0, 0);
        else { w.M.Position = last; w.U16(w.M.GetBuffer()[last] & ~1); w.M.Position = w.M.Length; }
        Send(w);
    }

    void Tm(byte[] d)
    {
        var r = new Rd(d, SkipHeaders(d)); int type = r.U16(); var w = new Tw();
        try
        {
            // The isolation-level byte of the begin request is read and ignored, and a begin while
            // a transaction is open keeps that one transaction and id instead of nesting as SQL
            // Server does.
            if (type == 5) { r.U8(); if (ses.Tx == null) { ses.Tx = ses.Pg.BeginTransaction(); txId++; } EnvTx(w, 8, txId); }
            else if (type is 7 or 8)
            {
                string name = r.More ? r.BVar() : ""; int flags = r.More ? r.U8() : 0;
                if (type == 8 && name != "" && ses.Tx != null) ses.Tx.Rollback(name);
                else
                {
                    var tx = ses.Tx; ses.Tx = null;
                    if (tx != null) { if (type == 7) tx.Commit(); else tx.Rollback(); tx.Dispose(); }
                    EnvTx(w, type == 7 ? 9 : 10, txId);
                    if ((flags & 1) != 0) { ses.Tx = ses.Pg.BeginTransaction(); EnvTx(w, 8, ++txId); }
                }
            }
            else if (type == 9) { string name = r.BVar(); ses.Tx?.Save(name); }
            Done(w, 0xFD, 0, 0, 0);
        }
        catch (Exception e) { Error(w, 3902, 16, e.Message); Done(w, 0xFD, 2, 0, 0); }
        Send(w);
    }

    // ---------- parameters ----------
    static Prm ReadParam(Rd r)
    {
        byte t = r.U8();
        int fixedLen = t switch { 0x30 or 0x32 => 1, 0x34 => 2, 0x38 or 0x3B or 0x3A or 0x7A => 4, 0x7F or 0x3E or 0x3D or 0x3C => 8, _ => -1 };
        if (fixedLen > 0) return Fixed(t, r.Bytes(fixedLen));
        switch (t)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                { r.U8(); int n = r.U8(); return n == 0 ? new Prm(null, null) : Fixed(t, r.Bytes(n)); }
            case 0x6A: case 0x6C:
                {
                    r.U8(); r.U8(); int scale = r.U8(), n = r.U8(); if (n == 0) return new Prm(null, null);
                    bool pos = r.U8() == 1; var mag = new BigInteger(r.Bytes(n - 1), isUnsigned: true);
                    string s = mag.ToString().PadLeft(scale + 1, '0'); if (scale > 0) s = s.Insert(s.Length - scale, "."); if (!pos) s = "-" + s;
                    return new Prm(s, decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out var m) ? m : s);
                }
            case 0x28: case 0x29: case 0x2A: case 0x2B:
                {
                    int scale = t == 0x28 ? 0 : r.U8(), n = r.U8(); if (n == 0) return new Prm(null, null);
                    var b = r.Bytes(n); long time = 0; int tl = t == 0x28 ? 0 : scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                    for (int i = tl - 1; i >= 0; i--) time = time << 8 | b[i];
                    int days = t == 0x29 ? 0 : b[tl] | b[tl + 1] << 8 | b[tl + 2] << 16;
                    var dt = new DateTime(0001, 1, 1).AddDays(days).AddTicks(time * (long)Math.Pow(10, 7 - scale));
                    if (t == 0x2B) { short off = BitConverter.ToInt16(b, tl + 3); dt = dt.AddMinutes(off); return new Prm(dt.ToString("yyyy-MM-dd HH:mm:ss.fffffff") + (off < 0 ? "-" : "+") + TimeSpan.FromMinutes(Math.Abs(off)).ToString(@"hh\:mm"), new DateTimeOffset(dt, TimeSpan.FromMinutes(off)).ToUniversalTime()); }
                    if (t == 0x29) return new Prm(dt.ToString("HH:mm:ss.fffffff"), dt.TimeOfDay);
                    return new Prm(dt.ToString(t == 0x28 ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss.fffffff"), dt);
                }
            case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD:
                {
                    int max = r.U16(); byte[] coll = t is 0xA5 or 0xAD ? null : r.Bytes(5);
                    byte[] v = max == 0xFFFF ? Plp(r) : r.U16() is var n && n == 0xFFFF ? null : r.Bytes(n);
                    return Bin(t, v, coll);
                }
            case 0x23: case 0x63: case 0x22:
                {
                    r.U32(); byte[] coll = t == 0x22 ? null : r.Bytes(5); uint n = r.U32();
                    return Bin(t == 0x22 ? (byte)0xA5 : t == 0x63 ? (byte)0xE7 : (byte)0xA7, n == 0xFFFFFFFF ? null : r.Bytes((int)n), coll);
                }
            case 0xF1: { if (r.U8() != 0) { r.BVar(); r.BVar(); r.Bytes(r.U16() * 2); } return Bin(0xE7, Plp(r), null); }
        }
        throw new NotSupportedException($"parameter type 0x{t:X2}");
    }

    static byte[] Plp(Rd r)
    {
        if (r.U64() == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        for (uint n; (n = r.U32()) != 0;) ms.Write(r.Bytes((int)n));
        return ms.ToArray();
    }

    static Prm Bin(byte t, byte[] v, byte[] coll)
    {
        if (v == null) return new Prm(null, null);
        if (t is 0xA5 or 0xAD) return new Prm("\\x" + Convert.ToHexString(v), v);
        string s = t is 0xE7 or 0xEF ? Encoding.Unicode.GetString(v) : CodePage(coll).GetString(v);
        return new Prm(s, s);
    }

    static Encoding CodePage(byte[] c)
    {
        if ((c[3] & 0x04) != 0) return Encoding.UTF8;
        int lcid = c[0] | c[1] << 8 | (c[2] & 0x0F) << 16;
        return Encoding.GetEncoding(c[4] != 0 ? 1252 : (lcid & 0xFFFF) switch { 0x041F => 1254, 0x0405 or 0x040E or 0x0415 or 0x041A => 1250, 0x0419 or 0x0422 => 1251, 0x0408 => 1253, _ => 1252 });
    }

    static Prm Fixed(byte t, byte[] b)
    {
        object v;
        switch (t)
        {
            case 0x6D: case 0x3B: case 0x3E: v = b.Length == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b); return new Prm(Convert.ToDouble(v).ToString("R", CultureInfo.InvariantCulture), Convert.ToDouble(v));
            case 0x6E: case 0x3C: case 0x7A:
                v = b.Length == 4 ? BitConverter.ToInt32(b) / 10000m : ((long)BitConverter.ToInt32(b, 0) << 32 | BitConverter.ToUInt32(b, 4)) / 10000m;
                return new Prm(((decimal)v).ToString(CultureInfo.InvariantCulture), v);
            case 0x6F: case 0x3D: case 0x3A:
                var dt = b.Length == 4 ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2))
                    : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) * 10000000.0 / 300));
                return new Prm(dt.ToString("yyyy-MM-dd HH:mm:ss.fff"), dt);
            case 0x24: var g = new Guid(b).ToString(); return new Prm(g, g);
            case 0x68: case 0x32: return new Prm(b[0] != 0 ? "1" : "0", b[0] != 0 ? 1 : 0);
        }
        object n = b.Length switch { 1 => (object)(short)b[0], 2 => BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) };
        return new Prm(Convert.ToString(n, CultureInfo.InvariantCulture), n);
    }

    // ---------- results ----------
    enum Ty { I2, I4, I8, Bit, Dec, Flt, Dtm, NVar, Bin }

    static long WriteRes(Tw w, Res r, bool rpc)
    {
        if (r.Cols != null)
        {
            var tys = new Ty[r.Cols.Count]; var prec = new byte[tys.Length]; var scale = new byte[tys.Length]; var plp = new bool[tys.Length];
            w.U8(0x81); w.U16(r.Cols.Count);
            for (int i = 0; i < tys.Length; i++)
            {
                var c = r.Cols[i]; var nt = c.NetType;
                tys[i] = nt == typeof(short) ? Ty.I2 : nt == typeof(int) ? Ty.I4 : nt == typeof(long) ? Ty.I8 : nt == typeof(bool) ? Ty.Bit
                    : nt == typeof(decimal) ? Ty.Dec : nt == typeof(double) || nt == typeof(float) ? Ty.Flt
                    : nt == typeof(DateTime) ? Ty.Dtm : nt == typeof(byte[]) ? Ty.Bin : Ty.NVar;
                // Every column is sent with user type 0 and only the nullable flag, whatever the
                // source column allows; SQL Server reports each column's real nullability,
                // identity and updatability flags.
                w.U32(0); w.U16(1);
                switch (tys[i])
                {
                    case Ty.I2: w.U8(0x26); w.U8(2); break;
                    case Ty.I4: w.U8(0x26); w.U8(4); break;
                    case Ty.I8: w.U8(0x26); w.U8(8); break;
                    case Ty.Bit: w.U8(0x68); w.U8(1); break;
                    case Ty.Flt: w.U8(0x6D); w.U8(8); break;
                    // Every date and time value, PostgreSQL date columns included, goes out as the
                    // 8-byte legacy datetime, so a date arrives with a midnight time and the time
                    // is rounded to 1/300 s, where SQL Server would send date or datetime2.
                    case Ty.Dtm: w.U8(0x6F); w.U8(8); break;
                    case Ty.Dec:
                        {
                            int s = c.Scale ?? 0, p = c.Precision is int cp and > 0 and <= 38 ? cp : 38;
                            if (c.Scale == null || c.Precision is null or 0 or > 38)
                            {
                                int ms = 0, mi = 1;
                                foreach (var row in r.Rows) if (row[i] is decimal m) { ms = Math.Max(ms, m.Scale); mi = Math.Max(mi, decimal.Truncate(Math.Abs(m)).ToString(CultureInfo.InvariantCulture).Length); }
                                s = Math.Min(ms, 38 - mi); p = 38;
                            }
                            prec[i] = (byte)p; scale[i] = (byte)s; w.U8(0x6A); w.U8(17); w.U8(p); w.U8(s); break;
                        }
                    case Ty.Bin: plp[i] = r.Rows.Any(x => x[i] is byte[] b && b.Length > 8000); w.U8(0xA5); w.U16(plp[i] ? 0xFFFF : 8000); break;
                    default:
                        plp[i] = r.Rows.Any(x => x[i] != null && Str(x[i]).Length > 4000);
                        w.U8(0xE7); w.U16(plp[i] ? 0xFFFF : 8000); w.Bytes(Collation); break;
                }
                w.BVar(c.Name.Length > 128 ? c.Name[..128] : c.Name);
            }
            foreach (var row in r.Rows)
            {
                w.U8(0xD1);
                for (int i = 0; i < tys.Length; i++) Value(w, tys[i], row[i], prec[i], scale[i], plp[i]);
            }
        }
        return Done(w, rpc ? 0xFF : 0xFD, 1 | (r.HasCount ? 0x10 : 0), r.CurCmd, r.Count);
    }

    static string Str(object v) => v as string ?? Convert.ToString(v, CultureInfo.InvariantCulture);

    static void Value(Tw w, Ty t, object v, byte prec, byte scale, bool plp)
    {
        if (v == null)
        {
            if (t is Ty.NVar or Ty.Bin) { if (plp) w.U64(-1); else w.U16(0xFFFF); } else w.U8(0);
            return;
        }
        switch (t)
        {
            case Ty.I2: w.U8(2); w.U16(Convert.ToInt16(v)); break;
            case Ty.I4: w.U8(4); w.U32(Convert.ToInt32(v)); break;
            case Ty.I8: w.U8(8); w.U64(Convert.ToInt64(v)); break;
            case Ty.Bit: w.U8(1); w.U8((bool)v ? 1 : 0); break;
            case Ty.Flt: w.U8(8); w.Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); break;
            case Ty.Dtm:
                {
                    var d = (DateTime)v; int days = (d.Date - new DateTime(1900, 1, 1)).Days;
                    long ticks = (long)Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    if (ticks >= 25920000) { days++; ticks = 0; }
                    w.U8(8); w.U32(days); w.U32(ticks); break;
                }
            case Ty.Dec:
                {
                    var m = Math.Round((decimal)v, scale, MidpointRounding.AwayFromZero);
                    var bits = decimal.GetBits(m);
                    var big = (new BigInteger((uint)bits[2]) << 64) | (new BigInteger((uint)bits[1]) << 32) | (uint)bits[0];
                    big *= BigInteger.Pow(10, scale - m.Scale);
                    var bytes = new byte[16]; big.TryWriteBytes(bytes, out _, isUnsigned: true);
                    w.U8(17); w.U8(m < 0 ? 0 : 1); w.Bytes(bytes); break;
                }
            case Ty.Bin: Chunk(w, (byte[])v, plp); break;
            default: Chunk(w, Encoding.Unicode.GetBytes(Str(v)), plp); break;
        }
    }

    static void Chunk(Tw w, byte[] b, bool plp)
    {
        if (!plp) { w.U16(b.Length); w.Bytes(b); return; }
        w.U64(b.Length); if (b.Length > 0) { w.U32(b.Length); w.Bytes(b); } w.U32(0);
    }
}
