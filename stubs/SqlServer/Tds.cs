// Stands in for SQL Server: writes the TDS 7.4 answer tokens (COLMETADATA, ROW, DONE, ERROR, ENVCHANGE, LOGINACK ...).
using System.Globalization;
using System.Numerics;
using System.Text;

class Tds
{
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    readonly MemoryStream M = new();
    public bool InProc, Failed;
    public List<object[]> Rows;
    long lastDone = -1;

    public void B(int b) => M.WriteByte((byte)b);
    public void Raw(byte[] b) => M.Write(b);
    public void U16(int v) => Raw(BitConverter.GetBytes((ushort)v));
    public void I32(int v) => Raw(BitConverter.GetBytes(v));
    public void I64(long v) => Raw(BitConverter.GetBytes(v));
    public void BV(string s) { B(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }
    void UV(string s) { U16(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }

    /// <summary>Token with a 2-byte length: writes the body given by f.</summary>
    public void Token(int tok, Action<Tds> f)
    {
        var t = new Tds();
        f(t);
        var b = t.M.ToArray();
        B(tok); U16(b.Length); Raw(b);
    }

    public void Env(int type, byte[] nw, byte[] old) => Token(0xE3, t => { t.B(type); t.B(nw.Length); t.Raw(nw); t.B(old.Length); t.Raw(old); });
    public void Env(int type, string nw, string old) => Token(0xE3, t => { t.B(type); t.BV(nw); t.BV(old); });

    public void Error(int num, string msg, int cls = 16)
    {
        Failed = true;
        Token(0xAA, t => { t.I32(num); t.B(1); t.B(cls); t.UV(msg.Length > 4000 ? msg[..4000] : msg); t.BV("SQLSTANDIN"); t.BV(""); t.I32(1); });
    }

    public void ReturnStatus(int v) { B(0x79); I32(v); }

    /// <summary>DONE (or DONEINPROC inside a procedure / sp_executesql, or tok); always "more" until Finish.</summary>
    public void Done(bool count, long n, bool select, bool error = false, int tok = 0, int attn = 0)
    {
        lastDone = M.Position + 1;
        B(tok != 0 ? tok : InProc ? 0xFF : 0xFD);
        U16(1 | (count ? 0x10 : 0) | (error ? 2 : 0) | attn);
        U16(select ? 0xC1 : count ? 0xC3 : 0);
        I64(n);
    }

    public byte[] Finish()
    {
        if (lastDone < 0) Done(false, 0, false);
        var b = M.ToArray();
        b[lastDone] &= 0xFE;
        return b;
    }

    /// <summary>A result set: COLMETADATA, ROWs, DONE with the row count.</summary>
    public void Result(List<Col> cols, List<object[]> rows)
    {
        if (Rows != null) { Rows.AddRange(rows); return; }
        B(0x81); U16(cols.Count);
        foreach (var c in cols)
        {
            // UserType is always 0 and the flags always 1 here, whereas SQL Server sends each
            // column's own user type and flags.
            I32(0); U16(1);
            switch (c.T)
            {
                case 'i': B(0x26); B(c.S); break;
                case 'b': B(0x68); B(1); break;
                // Decimal columns are always declared with precision 38 here, while SQL Server
                // sends each column's declared precision.
                case 'd': B(0x6A); B(17); B(38); B(c.Sc); break;
                case 'f': B(0x6D); B(8); break;
                case 't': B(0x6F); B(8); break;
                case 's': B(0xE7); U16(0xFFFF); Raw(Collation); break;
                default: B(0xA5); U16(0xFFFF); break;
            }
            BV(c.Name.Length > 128 ? c.Name[..128] : c.Name);
        }
        foreach (var r in rows)
        {
            B(0xD1);
            for (int i = 0; i < cols.Count; i++) Val(cols[i], r[i]);
        }
        Done(true, rows.Count, true);
    }

    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    static decimal? Dec(object v) => v switch
    {
        long l => l,
        double d => Math.Abs(d) < 7.9e27 ? (decimal)d : null,
        string s => decimal.TryParse(s, NumberStyles.Float, Inv, out var x) ? x : null,
        _ => null
    };

    void Val(Col c, object v)
    {
        if (v is string s0 && c.T is 'i' or 'b' or 'd' or 'f' && s0.Trim().Length == 0) v = null;
        switch (c.T)
        {
            case 'i' when Dec(v) is decimal d:
                long l = (long)decimal.Truncate(d);
                B(c.S);
                Raw(BitConverter.GetBytes(l)[..c.S]);
                return;
            case 'b' when Dec(v) is decimal || v is string:
                B(1); B(Dec(v) is decimal x ? (x != 0 ? 1 : 0) : ((string)v).Trim().ToLowerInvariant() == "true" ? 1 : 0);
                return;
            case 'd' when Dec(v) is decimal d:
                d = Math.Round(d, c.Sc, MidpointRounding.AwayFromZero);
                var u = new BigInteger(Math.Abs(d) * (decimal)Math.Pow(10, c.Sc));
                var mag = new byte[16];
                u.ToByteArray().AsSpan(0, Math.Min(16, u.GetByteCount())).CopyTo(mag);
                B(17); B(d < 0 ? 0 : 1); Raw(mag);
                return;
            case 'f' when Dec(v) is not null || v is double:
                B(8); Raw(BitConverter.GetBytes(v is double f ? f : (double)Dec(v)));
                return;
            case 't' when Db.Date(v) is DateTime t && t.Year >= 1753:
                var ms = (long)Math.Round(t.TimeOfDay.TotalMilliseconds * 0.3);
                B(8); I32((t.Date - new DateTime(1900, 1, 1)).Days); I32((int)Math.Min(ms, 25919999));
                return;
            case 's' when v != null:
                Plp(Encoding.Unicode.GetBytes(v switch { double y => y.ToString("R", Inv), byte[] b => Convert.ToBase64String(b), _ => v.ToString() }));
                return;
            case 'x' when v != null:
                Plp(v as byte[] ?? Encoding.UTF8.GetBytes(v.ToString()));
                return;
        }
        if (c.T is 's' or 'x') I64(-1); else B(0);
    }

    void Plp(byte[] b)
    {
        I64(b.Length);
        if (b.Length > 0) { I32(b.Length); Raw(b); }
        I32(0);
    }
}
