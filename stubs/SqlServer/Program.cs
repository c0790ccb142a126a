// Stands in for SQL Server: listens on 127.0.0.1:PORT and answers the program's System.Data.SqlClient over TDS 7.4
// (PRELOGIN without TLS, LOGIN7, SQLBatch, RPC, transaction manager requests, attention) over a SQLite database.
// dotnet run --project stubs/SqlServer -- --port 14330 --user admin --password <pw> [--data file.sql] [--db folder]
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

string Arg(string n) { int i = Array.IndexOf(args, n); return i >= 0 && i + 1 < args.Length ? args[i + 1] : null; }
string dir = Arg("--db");
for (var d = new DirectoryInfo(AppContext.BaseDirectory); dir == null && d != null; d = d.Parent)
    if (File.Exists(Path.Combine(d.FullName, "db", "00_base.sql"))) dir = Path.Combine(d.FullName, "db");
Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
Session.User = Arg("--user") ?? "sa";
Session.Password = Arg("--password") ?? "";
var db = new Db(dir ?? "db", Arg("--data"));
var l = new TcpListener(IPAddress.Loopback, int.Parse(Arg("--port") ?? "14330"));
l.Start();
Console.WriteLine("listening on " + l.LocalEndpoint);
while (true)
{
    var c = l.AcceptTcpClient();
    new Thread(() => new Session(c, db).Loop()) { IsBackground = true }.Start();
}

class Session
{
    public static string User, Password;
    static long txid;
    readonly TcpClient c;
    readonly NetworkStream S;
    readonly Db db;
    int packet = 4096;
    byte pid;
    public bool AnsiOff;

    public Session(TcpClient c, Db db) { this.c = c; S = c.GetStream(); this.db = db; }

    byte[] Fill(int n)
    {
        var b = new byte[n];
        for (int o = 0, r; o < n; o += r)
            if ((r = S.Read(b, o, n - o)) <= 0) return null;
        return b;
    }

    /// <summary>One message (its packets joined): type, status of the first packet, data.</summary>
    (int, int, byte[]) Read()
    {
        var ms = new MemoryStream();
        int type = -1, st = 0;
        while (true)
        {
            var h = Fill(8);
            var b = h == null ? null : Fill((h[2] << 8 | h[3]) - 8);
            if (b == null) return (-1, 0, null);
            if (type < 0) { type = h[0]; st = h[1]; }
            ms.Write(b);
            if ((h[1] & 1) != 0) return (type, st, ms.ToArray());
        }
    }

    void Send(byte[] d)
    {
        int o = 0;
        do
        {
            int n = Math.Min(packet - 8, d.Length - o);
            S.Write(new byte[] { 4, (byte)(o + n >= d.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0x34, ++pid, 0 });
            S.Write(d, o, n);
            o += n;
        } while (o < d.Length);
    }

    public void Loop()
    {
        try
        {
            while (true)
            {
                var (type, st, d) = Read();
                if (type < 0) break;
                var w = new Tds();
                if (type == 0x12) { Send(Prelogin()); continue; }
                if (type == 0x10 && !Login(d, w)) { Send(w.Finish()); return; }
                // Attention is only acknowledged. Each request runs to completion before the next
                // message is read, so nothing is cancelled, whereas SQL Server stops the running
                // request.
                if (type == 0x06) w.Done(false, 0, false, attn: 0x20);
                if (type is 0x01 or 0x03 or 0x0E)
                    lock (db)
                    {
                        if ((st & 0x08) != 0) { db.Drop(this); AnsiOff = false; }
                        try
                        {
                            if (type == 0x01)
                            {
                                int h = BitConverter.ToInt32(d, 0);
                                db.Batch(Encoding.Unicode.GetString(d, h, d.Length - h), new(StringComparer.OrdinalIgnoreCase), w, this);
                            }
                            else if (type == 0x03) Rpc(d, w);
                            else Tm(d, w);
                        }
                        catch (SqlErr e) { w.Error(e.Num, e.Message); w.Done(false, 0, false, true); }
                    }
                Send(w.Finish());
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally
        {
            lock (db) db.Drop(this);
            c.Close();
        }
    }

    static byte[] Prelogin()
    {
        var opts = new byte[][] { new byte[] { 16, 0, 0x10, 0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
        var h = new List<byte>();
        var data = new List<byte>();
        for (int k = 0; k < opts.Length; k++)
        {
            int off = opts.Length * 5 + 1 + data.Count;
            h.AddRange(new[] { (byte)k, (byte)(off >> 8), (byte)off, (byte)0, (byte)opts[k].Length });
            data.AddRange(opts[k]);
        }
        h.Add(0xFF);
        h.AddRange(data);
        return h.ToArray();
    }

    bool Login(byte[] d, Tds w)
    {
        string F(int at, bool pw = false)
        {
            int o = BitConverter.ToUInt16(d, at), n = BitConverter.ToUInt16(d, at + 2) * 2;
            var b = d[o..(o + n)];
            if (pw) for (int i = 0; i < b.Length; i++) { int x = b[i] ^ 0xA5; b[i] = (byte)(x << 4 | x >> 4); }
            return Encoding.Unicode.GetString(b);
        }
        packet = Math.Clamp(BitConverter.ToInt32(d, 8), 512, 32767);
        string user = F(40), name = F(68), newPw = F(86, true);
        if (!user.Equals(User, StringComparison.OrdinalIgnoreCase) || F(44, true) != Password)
        {
            w.Error(18456, $"Login failed for user '{user}'.", 14);
            w.Done(false, 0, false, true);
            return false;
        }
        if (newPw.Length > 0) Password = newPw;
        w.Env(1, name.Length > 0 ? name : "master", "master");
        w.Env(7, Tds.Collation, new byte[0]);
        w.Token(0xAD, t => { t.B(1); t.Raw(new byte[] { 0x74, 0, 0, 4 }); t.BV("Microsoft SQL Server"); t.Raw(new byte[] { 16, 0, 0x10, 0 }); });
        w.Env(4, packet.ToString(), "4096");
        w.Done(false, 0, false);
        return true;
    }

    /// <summary>Transaction manager request: begin (5), commit (7), rollback (8).</summary>
    void Tm(byte[] d, Tds w)
    {
        int type = BitConverter.ToUInt16(d, BitConverter.ToInt32(d, 0));
        var none = new byte[0];
        if (type == 5) { db.Begin(this); w.Env(8, BitConverter.GetBytes(Interlocked.Increment(ref txid)), none); }
        if (type == 7) { db.Commit(); w.Env(9, none, BitConverter.GetBytes(txid)); }
        if (type == 8) { db.Rollback(); w.Env(10, none, BitConverter.GetBytes(txid)); }
        w.Done(false, 0, false);
    }

    /// <summary>RPC: sp_executesql (statement, declarations, values) or a stored procedure by name.</summary>
    void Rpc(byte[] d, Tds w)
    {
        var r = new Rd { D = d, P = BitConverter.ToInt32(d, 0) };
        while (r.P < d.Length)
        {
            int nl = r.U16();
            string name = nl == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "?") : TSql.Lex(r.Str(nl)).Last(t => t.Name).N;
            r.U16();
            var ps = new List<(string n, object v)>();
            while (r.P < d.Length && d[r.P] < 0x80) { string n = r.Str(r.U8()); r.U8(); ps.Add((n, r.Val())); }
            r.P++;
            bool exec = name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase);
            var p = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var (n, v) in ps.Skip(exec ? 2 : 0)) p[n.StartsWith('@') ? n : "@" + n] = v;
            if (exec)
            {
                w.InProc = true;
                db.Batch((string)ps[0].v, p, w, this);
                w.InProc = false;
                w.Done(false, 0, false, w.Failed, 0xFE);
            }
            else try { db.Proc(name, p, w); } catch (SqlErr) { }
        }
    }
}

/// <summary>Reads RPC parameter values as SQLite values (long, double, string, byte[]; dates as 'yyyy-MM-dd HH:mm:ss').</summary>
class Rd
{
    public byte[] D;
    public int P;
    public int U8() => D[P++];
    public int U16() { P += 2; return BitConverter.ToUInt16(D, P - 2); }
    public int I32() { P += 4; return BitConverter.ToInt32(D, P - 4); }
    byte[] Take(int n) { P += n; return D[(P - n)..P]; }
    public string Str(int chars) => Encoding.Unicode.GetString(Take(chars * 2));
    long Le(int n) { long v = 0; for (int i = 0; i < n; i++) v |= (long)D[P + i] << 8 * i; P += n; return v; }
    static object Num(decimal v) => v == decimal.Truncate(v) && Math.Abs(v) < long.MaxValue ? (long)v : (double)v;
    /// <summary>
    /// Dates lose their fraction of a second here, and time values below do too. SQL Server keeps
    /// the precision of the type that was sent.
    /// </summary>
    static string Dt(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

    byte[] Plp()
    {
        if (BitConverter.ToUInt64(D, P) == ulong.MaxValue) { P += 8; return null; }
        P += 8;
        var ms = new MemoryStream();
        for (int n; (n = I32()) > 0;) ms.Write(Take(n));
        return ms.ToArray();
    }

    public object Val()
    {
        int t = U8(), n;
        switch (t)
        {
            case 0x26 or 0x68 or 0x6D or 0x6E or 0x6F or 0x24:
                U8();
                if ((n = U8()) == 0) return null;
                if (t == 0x24) return new Guid(Take(16)).ToString();
                if (t == 0x6D) return n == 4 ? BitConverter.ToSingle(Take(4)) : BitConverter.ToDouble(Take(8));
                if (t == 0x6E) return Num(n == 4 ? I32() / 10000m : ((long)I32() << 32 | (uint)I32()) / 10000m);
                if (t == 0x6F) return Dt(n == 4 ? new DateTime(1900, 1, 1).AddDays(U16()).AddMinutes(U16()) : new DateTime(1900, 1, 1).AddDays(I32()).AddMilliseconds((uint)I32() / 0.3));
                long v = Le(n);
                return t == 0x68 ? (v != 0 ? 1L : 0L) : n switch { 2 => (short)v, 4 => (int)v, _ => v };
            case 0x6A or 0x6C:
                U8(); U8();
                int sc = U8();
                if ((n = U8()) == 0) return null;
                int sign = U8();
                var dec = (decimal)new BigInteger(Take(n - 1), true) / (decimal)Math.Pow(10, sc);
                return Num(sign == 0 ? -dec : dec);
            case 0x28:
                return U8() == 0 ? null : Dt(new DateTime(1, 1, 1).AddDays(Le(3)));
            case 0x29 or 0x2A or 0x2B:
                sc = U8();
                if ((n = U8()) == 0) return null;
                long ticks = Le(t == 0x29 ? n : n - (t == 0x2A ? 3 : 5)) * (long)Math.Pow(10, 7 - sc);
                if (t == 0x29) return TimeSpan.FromTicks(ticks).ToString(@"hh\:mm\:ss");
                var dt = new DateTime(1, 1, 1).AddDays(Le(3)).AddTicks(ticks);
                return Dt(t == 0x2B ? dt.AddMinutes((short)Le(2)) : dt);
            case 0xE7 or 0xEF or 0xA7 or 0xAF or 0xA5 or 0xAD or 0x63 or 0x23 or 0x22 or 0xF1:
                bool big = t is 0x63 or 0x23 or 0x22, txt = t is not (0xA5 or 0xAD or 0x22);
                int max = t == 0xF1 ? U8() * 0 : big ? I32() : U16();
                if (txt && t != 0xF1) Take(5);
                byte[] b;
                if (max == 0xFFFF || t == 0xF1) b = Plp();
                else { n = big ? I32() : U16(); b = n == (big ? -1 : 0xFFFF) ? null : Take(n); }
                if (b == null || !txt) return b;
                var s = t is 0xA7 or 0xAF or 0x23 ? Encoding.GetEncoding(1252).GetString(b) : Encoding.Unicode.GetString(b);
                return TSql.Iso(s) ?? s;
        }
        throw new SqlErr("Unsupported parameter type " + t);
    }
}
