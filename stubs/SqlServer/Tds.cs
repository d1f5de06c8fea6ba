// The TDS side of the stand-in: packets, the login, and the types and tokens of the replies.
using System.Globalization;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

/// <summary>A TDS type as TYPE_INFO describes it (type code, length, scale, collation).</summary>
class TdsType
{
    public byte Code;
    public int MaxLen;
    public byte Prec, Scale;
    public byte[] Collation;

    // Chinese_PRC_CI_AS, the collation a Chinese SQL Server answers with (code page 936 for text parameters).
    public static readonly byte[] DefaultCollation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
    public static TdsType Int(int len) => new TdsType { Code = 0x26, MaxLen = len };
    public static TdsType Bit => new TdsType { Code = 0x68, MaxLen = 1 };
    public static TdsType Float => new TdsType { Code = 0x6D, MaxLen = 8 };
    public static TdsType DateTime => new TdsType { Code = 0x6F, MaxLen = 8 };
    public static TdsType NVarCharMax => new TdsType { Code = 0xE7, MaxLen = 0xFFFF, Collation = DefaultCollation };
    public static TdsType VarBinaryMax => new TdsType { Code = 0xA5, MaxLen = 0xFFFF };

    bool Plp => (Code == 0xE7 || Code == 0xEF || Code == 0xA7 || Code == 0xAF || Code == 0xA5 || Code == 0xAD) && MaxLen == 0xFFFF || Code == 0xF1;

    static int FixedLen(byte code) => code switch
    {
        0x30 or 0x32 => 1, 0x34 => 2, 0x38 or 0x3B or 0x3A or 0x7A => 4, 0x7F or 0x3E or 0x3D or 0x3C => 8, _ => -1
    };

    public static TdsType Read(BinaryReader r)
    {
        var t = new TdsType { Code = r.ReadByte() };
        switch (t.Code)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x6E: case 0x24:
                t.MaxLen = r.ReadByte(); break;
            case 0x6A: case 0x6C:
                t.MaxLen = r.ReadByte(); t.Prec = r.ReadByte(); t.Scale = r.ReadByte(); break;
            case 0xA7: case 0xAF: case 0xE7: case 0xEF:
                t.MaxLen = r.ReadUInt16(); t.Collation = r.ReadBytes(5); break;
            case 0xA5: case 0xAD:
                t.MaxLen = r.ReadUInt16(); break;
            case 0x23: case 0x63:
                t.MaxLen = r.ReadInt32(); t.Collation = r.ReadBytes(5); break;
            case 0x22:
                t.MaxLen = r.ReadInt32(); break;
            case 0xF1:
                if (r.ReadByte() != 0) { ReadBVarChar(r); ReadBVarChar(r); r.ReadBytes(r.ReadUInt16() * 2); }
                break;
            default:
                if (FixedLen(t.Code) < 0) throw new NotSupportedException("TDS type 0x" + t.Code.ToString("X2"));
                t.MaxLen = FixedLen(t.Code); break;
        }
        return t;
    }

    /// <summary>Reads a parameter value of this type; strings come back as string, numbers as long/double.</summary>
    public object ReadValue(BinaryReader r)
    {
        byte[] data;
        if (FixedLen(Code) > 0) data = r.ReadBytes(FixedLen(Code));
        else if (Plp) data = ReadPlp(r);
        else if (Code is 0x23 or 0x63 or 0x22)
        {
            int len = r.ReadInt32();
            data = len == -1 ? null : r.ReadBytes(len);
        }
        else if (Code is 0xA7 or 0xAF or 0xE7 or 0xEF or 0xA5 or 0xAD)
        {
            int len = r.ReadUInt16();
            data = len == 0xFFFF ? null : r.ReadBytes(len);
        }
        else
        {
            int len = r.ReadByte();
            data = len == 0 ? null : r.ReadBytes(len);
        }
        return data == null ? null : Decode(data);
    }

    object Decode(byte[] d)
    {
        switch (Code)
        {
            case 0x30: case 0x34: case 0x38: case 0x7F: case 0x26:
                return d.Length switch { 1 => (long)d[0], 2 => BitConverter.ToInt16(d), 4 => BitConverter.ToInt32(d), _ => BitConverter.ToInt64(d) };
            case 0x32: case 0x68: return d[0] != 0;
            case 0x3B: case 0x3E: case 0x6D: return d.Length == 4 ? BitConverter.ToSingle(d) : BitConverter.ToDouble(d);
            case 0x3D: case 0x3A: case 0x6F:
                if (d.Length == 4) return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(d)).AddMinutes(BitConverter.ToUInt16(d, 2));
                return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(d)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(d, 4) * 10 / 3.0));
            case 0x3C: case 0x7A: case 0x6E:
                return (d.Length == 4 ? BitConverter.ToInt32(d) : ((long)BitConverter.ToInt32(d) << 32) | BitConverter.ToUInt32(d, 4)) / 10000m;
            case 0x6A: case 0x6C:
                var mag = new System.Numerics.BigInteger(d.AsSpan(1), isUnsigned: true);
                var v = (decimal)mag / (decimal)Math.Pow(10, Scale);
                return d[0] == 1 ? v : -v;
            case 0x24: return new Guid(d);
            case 0xE7: case 0xEF: case 0x63: return Encoding.Unicode.GetString(d);
            case 0xF1: return Encoding.Unicode.GetString(d).TrimStart('\uFEFF');
            case 0xA7: case 0xAF: case 0x23: return CodePage(Collation).GetString(d);
            default: return d;
        }
    }

    static Encoding CodePage(byte[] collation)
    {
        int lcid = collation[0] | collation[1] << 8 | (collation[2] & 0x0F) << 16;
        return Encoding.GetEncoding(CultureInfo.GetCultureInfo(lcid).TextInfo.ANSICodePage);
    }

    static byte[] ReadPlp(BinaryReader r)
    {
        ulong total = r.ReadUInt64();
        if (total == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        for (uint chunk; (chunk = r.ReadUInt32()) != 0;) ms.Write(r.ReadBytes((int)chunk));
        return ms.ToArray();
    }

    public static string ReadBVarChar(BinaryReader r) => Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));

    /// <summary>The type a value of this parameter type goes back to the client as (output parameters).</summary>
    public TdsType ForOutput() => Code switch
    {
        0x26 or 0x68 or 0x6D or 0x6F or 0xE7 or 0xEF or 0xA5 or 0xAD => this,
        0x30 or 0x34 or 0x38 or 0x7F => Int(MaxLen),
        0x32 => Bit, 0x3B or 0x3E or 0x6A or 0x6C or 0x6E or 0x3C or 0x7A => Float, 0x3D or 0x3A => DateTime,
        _ => NVarCharMax
    };

    public void WriteInfo(BinaryWriter w)
    {
        w.Write(Code);
        if (Code is 0xE7 or 0xEF or 0xA5 or 0xAD) w.Write((ushort)MaxLen); else w.Write((byte)MaxLen);
        if (Collation != null) w.Write(Collation);
    }

    public void WriteValue(BinaryWriter w, object v)
    {
        if (v == null || v is DBNull)
        {
            if (Plp) w.Write(ulong.MaxValue);
            else if (Code is 0xE7 or 0xEF or 0xA5 or 0xAD) w.Write((ushort)0xFFFF);
            else w.Write((byte)0);
            return;
        }
        byte[] d;
        switch (Code)
        {
            case 0x26:
                long n = Convert.ToInt64(v, CultureInfo.InvariantCulture);
                d = MaxLen switch { 1 => new[] { (byte)n }, 2 => BitConverter.GetBytes((short)n), 4 => BitConverter.GetBytes((int)n), _ => BitConverter.GetBytes(n) };
                break;
            case 0x68:
                d = new[] { (byte)(v is string s ? (s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1 : 0) : Convert.ToInt64(v) != 0 ? 1 : 0) };
                break;
            case 0x6D:
                double f = Convert.ToDouble(v, CultureInfo.InvariantCulture);
                d = MaxLen == 4 ? BitConverter.GetBytes((float)f) : BitConverter.GetBytes(f);
                break;
            case 0x6F:
                var t = v is DateTime dt ? dt : System.DateTime.Parse(v.ToString(), CultureInfo.InvariantCulture);
                var since = t - new DateTime(1900, 1, 1);
                d = BitConverter.GetBytes(since.Days).Concat(BitConverter.GetBytes((uint)Math.Round(since.Subtract(TimeSpan.FromDays(since.Days)).TotalMilliseconds * 0.3))).ToArray();
                break;
            case 0xA5: case 0xAD:
                d = v as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                break;
            default:
                string text = v is byte[] b ? Encoding.UTF8.GetString(b) : Convert.ToString(v, CultureInfo.InvariantCulture);
                if (Code == 0xEF && MaxLen != 0xFFFF) text = text.Length > MaxLen / 2 ? text.Substring(0, MaxLen / 2) : text.PadRight(MaxLen / 2);
                d = Encoding.Unicode.GetBytes(text);
                break;
        }
        if (Plp)
        {
            w.Write((ulong)d.Length);
            if (d.Length > 0) { w.Write(d.Length); w.Write(d); }
            w.Write(0);
        }
        else if (Code is 0xE7 or 0xEF or 0xA5 or 0xAD) { w.Write((ushort)d.Length); w.Write(d); }
        else { w.Write((byte)d.Length); w.Write(d); }
    }
}

/// <summary>One client connection: reads its messages and writes the replies as TDS packets.</summary>
class TdsConnection
{
    public const byte SqlBatch = 1, Rpc = 3, Attention = 6, Login7 = 0x10, TransactionManager = 0x0E, PreLogin = 0x12;
    readonly NetworkStream stream;
    byte packetId;
    public MemoryStream Reply = new();
    public BinaryWriter W;
    public string Database = "Mind";

    public TdsConnection(NetworkStream s) { stream = s; W = new BinaryWriter(Reply, Encoding.Unicode); }

    /// <summary>Reads one message, joining its packets; returns false when the client has gone.</summary>
    public bool Read(out byte type, out bool reset, out byte[] payload)
    {
        var ms = new MemoryStream();
        type = 0; reset = false; payload = null;
        var header = new byte[8];
        while (true)
        {
            if (!Fill(header)) return false;
            type = header[0];
            reset |= (header[1] & 0x08) != 0;
            var body = new byte[(header[2] << 8 | header[3]) - 8];
            if (!Fill(body)) return false;
            ms.Write(body);
            if ((header[1] & 0x01) != 0) break;
        }
        payload = ms.ToArray();
        return true;
    }

    bool Fill(byte[] buf)
    {
        for (int got = 0, n; got < buf.Length; got += n)
            if ((n = stream.Read(buf, got, buf.Length - got)) == 0) return false;
        return true;
    }

    /// <summary>Sends what the tokens wrote into Reply as one message of tabular-result packets.</summary>
    public void Flush()
    {
        var data = Reply.ToArray();
        Reply.SetLength(0);
        const int size = 4096 - 8;
        for (int off = 0; off < data.Length || off == 0; off += size)
        {
            int len = Math.Min(size, data.Length - off);
            bool last = off + size >= data.Length;
            // Every packet header carries SPID 51, whereas SQL Server puts each session's own SPID
            // there.
            stream.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((len + 8) >> 8), (byte)(len + 8), 0, 51, packetId++, 0 });
            stream.Write(data, off, len);
            if (last) break;
        }
    }

    public void AnswerPreLogin()
    {
        // VERSION, ENCRYPTION (NOT_SUP: no TLS at all), INSTOPT, THREADID, MARS, then the option data.
        byte[] opts = { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF };
        W.Write(opts);
        W.Write(new byte[] { 11, 0, 0, 0, 0, 0, 2, 0, 0 });
        Flush();
    }

    public void AnswerLogin(byte[] login)
    {
        // Only the database name is read from the login, and neither the user name nor the
        // password is checked; SQL Server rejects a bad SQL login with error 18456. The database
        // name is not looked up either, whereas SQL Server refuses a login to a database it does
        // not have.
        int dbOff = BitConverter.ToUInt16(login, 68), dbLen = BitConverter.ToUInt16(login, 70);
        if (dbLen > 0) Database = Encoding.Unicode.GetString(login, dbOff, dbLen * 2);
        EnvChange(1, Str(Database), Str("master"));
        EnvChange(7, new byte[] { 5 }.Concat(TdsType.DefaultCollation).ToArray(), new byte[] { 0 });
        // The packet size is always answered as 4096, whatever the client's login asked for, and
        // Flush always cuts packets at that size; SQL Server instead grants the size that the
        // login requests.
        EnvChange(4, Str("4096"), Str("4096"));
        var ack = new MemoryStream();
        var a = new BinaryWriter(ack);
        a.Write((byte)1); a.Write(new byte[] { 0x74, 0, 0, 4 }); a.Write(Str("Microsoft SQL Server")); a.Write(new byte[] { 11, 0, 0, 0 });
        W.Write((byte)0xAD); W.Write((ushort)ack.Length); W.Write(ack.ToArray());
        Done(0xFD, 0, 0, 0);
        Flush();
    }

    static byte[] Str(string s) => new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
    {
        W.Write((byte)0xE3); W.Write((ushort)(1 + newValue.Length + oldValue.Length));
        W.Write(type); W.Write(newValue); W.Write(oldValue);
    }

    public const ushort More = 0x01, Error = 0x02, Count = 0x10, Attn = 0x20;

    /// <summary>DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF).</summary>
    public void Done(byte token, ushort status, ushort curCmd, long rows)
    {
        W.Write(token); W.Write(status); W.Write(curCmd); W.Write(rows);
    }

    public void ErrorToken(int number, byte cls, string message)
    {
        var ms = new MemoryStream();
        var e = new BinaryWriter(ms);
        e.Write(number); e.Write((byte)1); e.Write(cls);
        e.Write((ushort)message.Length); e.Write(Encoding.Unicode.GetBytes(message));
        e.Write(Str("127.0.0.1")); e.Write((byte)0); e.Write(1);
        W.Write((byte)0xAA); W.Write((ushort)ms.Length); W.Write(ms.ToArray());
    }

    public void Columns(string[] names, TdsType[] types)
    {
        W.Write((byte)0x81); W.Write((ushort)names.Length);
        for (int i = 0; i < names.Length; i++)
        {
            // Every column is announced as nullable, whereas SQL Server sends each column's actual
            // nullability.
            W.Write(0); W.Write((ushort)0x0001);  // user type; flags: nullable
            types[i].WriteInfo(W);
            W.Write(Str(names[i]));
        }
    }

    public void Row(TdsType[] types, object[] values)
    {
        W.Write((byte)0xD1);
        for (int i = 0; i < values.Length; i++) types[i].WriteValue(W, values[i]);
    }

    public void ReturnValue(int ordinal, string name, TdsType type, object value)
    {
        W.Write((byte)0xAC); W.Write((ushort)ordinal); W.Write(Str(name)); W.Write((byte)1); W.Write(0); W.Write((ushort)0);
        type.WriteInfo(W); type.WriteValue(W, value);
    }

    public void ReturnStatus(int value) { W.Write((byte)0x79); W.Write(value); }
}
