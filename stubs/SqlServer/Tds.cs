// Stand-in for SQL Server: a small TDS server that takes the web application's SqlClient requests
// and runs each one on MariaDB. This file: TDS 7.4 packet framing, token writing and the decoding
// of RPC parameter values (written from the MS-TDS specification).
using System.Buffers.Binary;
using System.Numerics;
using System.Text;

/// <summary>Reads whole client messages and writes server messages split into packets of the negotiated size.</summary>
sealed class TdsStream
{
    readonly Stream net;
    byte[] outBuf = new byte[4096];
    int outLen = 8;
    byte packetId;
    public int Spid;

    public TdsStream(Stream s, int spid) { net = s; Spid = spid; }

    /// <summary>Packet size for what the server sends; takes effect from the next packet.</summary>
    public void SetPacketSize(int size) { if (outLen == 8) outBuf = new byte[Math.Clamp(size, 512, 32767)]; }

    /// <summary>One message: its type, the status byte of its first packet and the joined payload; null at end of stream.</summary>
    public (byte Type, byte Status, byte[] Data)? ReadMessage()
    {
        var hdr = new byte[8];
        var body = new MemoryStream();
        byte type = 0, status = 0;
        for (bool first = true; ; first = false)
        {
            if (!ReadExact(hdr)) return null;
            int len = BinaryPrimitives.ReadUInt16BigEndian(hdr.AsSpan(2));
            var part = new byte[Math.Max(0, len - 8)];
            if (!ReadExact(part)) return null;
            if (first) { type = hdr[0]; status = hdr[1]; }
            body.Write(part);
            if ((hdr[1] & 1) != 0) return (type, status, body.ToArray());
        }
    }

    bool ReadExact(byte[] b)
    {
        for (int n = 0; n < b.Length;)
        {
            int r = net.Read(b, n, b.Length - n);
            if (r <= 0) return false;
            n += r;
        }
        return true;
    }

    public void Byte(int b) { if (outLen == outBuf.Length) Send(false); outBuf[outLen++] = (byte)b; }
    public void Bytes(ReadOnlySpan<byte> b)
    {
        while (b.Length > 0)
        {
            if (outLen == outBuf.Length) Send(false);
            int n = Math.Min(b.Length, outBuf.Length - outLen);
            b[..n].CopyTo(outBuf.AsSpan(outLen));
            outLen += n; b = b[n..];
        }
    }
    public void UShort(int v) { Byte(v); Byte(v >> 8); }
    public void Int(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(b, v); Bytes(b); }
    public void Long(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(b, v); Bytes(b); }
    public void Unicode(string s) => Bytes(Encoding.Unicode.GetBytes(s));
    public void BVarChar(string s) { s = s.Length > 255 ? s[..255] : s; Byte(s.Length); Unicode(s); }
    public void USVarChar(string s) { s = s.Length > 65535 ? s[..65535] : s; UShort(s.Length); Unicode(s); }

    /// <summary>Sends the buffered bytes as one packet (type 4, tabular result); last marks the end of the message.</summary>
    public void Send(bool last)
    {
        outBuf[0] = 0x04; outBuf[1] = (byte)(last ? 1 : 0);
        BinaryPrimitives.WriteUInt16BigEndian(outBuf.AsSpan(2), (ushort)outLen);
        BinaryPrimitives.WriteUInt16BigEndian(outBuf.AsSpan(4), (ushort)Spid);
        outBuf[6] = ++packetId; outBuf[7] = 0;
        net.Write(outBuf, 0, outLen);
        if (last) net.Flush();
        outLen = 8;
    }

    // ---- tokens ----
    public const int DoneMore = 0x1, DoneError = 0x2, DoneCount = 0x10, DoneAttn = 0x20;
    public const byte TokDone = 0xFD, TokDoneProc = 0xFE, TokDoneInProc = 0xFF;

    public void Done(byte token, int status, int curCmd, long count)
    { Byte(token); UShort(status); UShort(curCmd); Long(count); }

    public void Error(int number, string message, int cls = 16, string proc = "")
    {
        var body = new MemoryStream();
        void S(string s, bool wide) { var b = Encoding.Unicode.GetBytes(s); if (wide) body.Write(BitConverter.GetBytes((ushort)s.Length)); else body.WriteByte((byte)s.Length); body.Write(b); }
        body.Write(BitConverter.GetBytes(number)); body.WriteByte(1); body.WriteByte((byte)cls);
        if (message.Length > 4000) message = message[..4000];
        if (proc.Length > 128) proc = proc[..128];
        // Unlike SQL Server, the server name is always MARIADB, the state 1 and, below, the line
        // number 1.
        S(message, true); S("MARIADB", false); S(proc, false);
        body.Write(BitConverter.GetBytes(1));
        Byte(0xAA); UShort((int)body.Length); Bytes(body.ToArray());
    }

    public void EnvChange(int type, string newValue, string oldValue)
    {
        Byte(0xE3); UShort(3 + 2 * (newValue.Length + oldValue.Length)); Byte(type);
        BVarChar(newValue); BVarChar(oldValue);
    }

    /// <summary>Latin1_General_CI_AS style collation (LCID 0x0409, code page 1252) used for all character data.</summary>
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    /// <summary>
    /// Character data is always declared in this one collation, whatever collation the MariaDB
    /// column has.
    /// </summary>
    public void CollationChange() { Byte(0xE3); UShort(8); Byte(7); Byte(5); Bytes(Collation); Byte(0); }

    public void LoginAck()
    {
        const string prog = "Microsoft SQL Server";
        Byte(0xAD); UShort(1 + 4 + 1 + prog.Length * 2 + 4);
        // TDS 7.4 and server version 15.0.2000 are fixed answers, not taken from MariaDB.
        Byte(1); Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); BVarChar(prog); Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
    }

    public void ReturnStatus(int v) { Byte(0x79); Int(v); }

    /// <summary>PLP value: total length, one chunk, terminator (or the PLP NULL marker).</summary>
    public void Plp(byte[] data)
    {
        if (data == null) { Long(-1); return; }
        Long(data.Length);
        if (data.Length > 0) { Int(data.Length); Bytes(data); }
        Int(0);
    }
}

/// <summary>Reads the payload of a client message (LOGIN7, SQL batch, RPC).</summary>
sealed class TdsReader
{
    readonly byte[] d;
    public int Pos;
    public TdsReader(byte[] data, int pos = 0) { d = data; Pos = pos; }
    public bool End => Pos >= d.Length;
    public int Peek => d[Pos];

    public byte Byte() => d[Pos++];
    public ReadOnlySpan<byte> Span(int n) { var s = d.AsSpan(Pos, n); Pos += n; return s; }
    public int UShort() => BinaryPrimitives.ReadUInt16LittleEndian(Span(2));
    public int Int() => BinaryPrimitives.ReadInt32LittleEndian(Span(4));
    public long Long() => BinaryPrimitives.ReadInt64LittleEndian(Span(8));
    public string UString(int chars) => Encoding.Unicode.GetString(Span(chars * 2));
    public string Rest() => Encoding.Unicode.GetString(d, Pos, d.Length - Pos);

    /// <summary>Skips the ALL_HEADERS block that TDS 7.2+ puts in front of SQL batches and RPCs.</summary>
    public void SkipAllHeaders() { int start = Pos; int total = Int(); Pos = start + total; }

    static readonly Encoding Ansi = Encoding.GetEncoding(1252);

    /// <summary>One RPC parameter: its name and its value as a .NET object (null for NULL).</summary>
    public (string Name, object Value) Param()
    {
        string name = UString(Byte());
        Byte(); // status flags (output/default)
        byte t = Byte();
        object v;
        switch (t)
        {
            case 0x1F: v = null; break;                                    // NULL
            case 0x30: v = (int)Byte(); break;                             // tinyint
            case 0x32: v = Byte() != 0; break;                             // bit
            case 0x34: v = (int)(short)UShort(); break;                    // smallint
            case 0x38: v = Int(); break;                                   // int
            case 0x7F: v = Long(); break;                                  // bigint
            case 0x3B: v = (double)BitConverter.Int32BitsToSingle(Int()); break;
            case 0x3E: v = BitConverter.Int64BitsToDouble(Long()); break;
            case 0x3C: v = Fixed(0x6E, 8); break;                          // money
            case 0x7A: v = Fixed(0x6E, 4); break;                          // smallmoney
            case 0x3D: v = Fixed(0x6F, 8); break;                          // datetime
            case 0x3A: v = Fixed(0x6F, 4); break;                          // smalldatetime
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: // intn, bitn, floatn, moneyn, datetimen, guid
            {
                Byte(); int len = Byte();
                v = len == 0 ? null : Fixed(t, len);
                break;
            }
            case 0x6A: case 0x6C: case 0x37: case 0x3F:                    // decimal / numeric
            {
                Byte(); Byte(); int scale = Byte(); int len = Byte();
                v = len == 0 ? null : Decimal(len, scale);
                break;
            }
            case 0x28: { int len = Byte(); v = len == 0 ? null : Date(); break; }
            case 0x29: case 0x2A: case 0x2B:                               // time, datetime2, datetimeoffset
            {
                int scale = Byte(); int len = Byte();
                if (len == 0) { v = null; break; }
                int tlen = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                var tb = new byte[8]; Span(tlen).CopyTo(tb);
                long ticks = BitConverter.ToInt64(tb) * (long)Math.Pow(10, 7 - scale);
                if (t == 0x29) { v = new TimeSpan(ticks); break; }
                var dt = Date().AddTicks(ticks);
                // Per MS-TDS the datetimeoffset time and date are UTC; adding the offset gives
                // local time and the offset itself is dropped, so the value loses its zone.
                if (t == 0x2B) dt = dt.AddMinutes((short)UShort());
                v = dt;
                break;
            }
            case 0xA7: case 0xAF: case 0xE7: case 0xEF:                    // varchar, char, nvarchar, nchar
            {
                int max = UShort(); Span(5);
                var b = max == 0xFFFF ? PlpBytes() : ShortBytes();
                v = b == null ? null : (t >= 0xE7 ? Encoding.Unicode : Ansi).GetString(b);
                break;
            }
            case 0xA5: case 0xAD:                                          // varbinary, binary
            {
                int max = UShort();
                v = max == 0xFFFF ? PlpBytes() : ShortBytes();
                break;
            }
            case 0x23: case 0x63: case 0x22:                               // text, ntext, image
            {
                Int(); if (t != 0x22) Span(5);
                int len = Int();
                var b = len < 0 ? null : Span(len).ToArray();
                v = b == null || t == 0x22 ? b : (t == 0x63 ? Encoding.Unicode : Ansi).GetString(b);
                break;
            }
            // sql_variant, xml, user-defined and table-valued parameters, among others, are not
            // accepted here, though SQL Server takes them.
            default: throw new NotSupportedException($"parameter {name}: TDS type 0x{t:X2} is not supported");
        }
        return (name, v);
    }

    byte[] ShortBytes() { int len = UShort(); return len == 0xFFFF ? null : Span(len).ToArray(); }

    byte[] PlpBytes()
    {
        if (Long() == -1) return null;
        var ms = new MemoryStream();
        for (int n; (n = Int()) != 0;) ms.Write(Span(n));
        return ms.ToArray();
    }

    object Fixed(byte t, int len)
    {
        switch (t)
        {
            case 0x26: return len switch { 1 => (int)Byte(), 2 => (int)(short)UShort(), 4 => Int(), _ => (object)Long() };
            case 0x68: return Byte() != 0;
            case 0x6D: return len == 4 ? BitConverter.Int32BitsToSingle(Int()) : BitConverter.Int64BitsToDouble(Long());
            case 0x6E: return len == 4 ? Int() / 10000m : (((long)Int() << 32) | (uint)Int()) / 10000m;
            case 0x6F:
                if (len == 4) { int days = UShort(); return new DateTime(1900, 1, 1).AddDays(days).AddMinutes(UShort()); }
                int d1 = Int(); uint ticks = (uint)Int();
                return new DateTime(1900, 1, 1).AddDays(d1).AddMilliseconds(Math.Round(ticks * 10 / 3.0));
            default: return new Guid(Span(16)).ToString();
        }
    }

    DateTime Date() { var s = Span(3); return DateTime.MinValue.AddDays(s[0] | s[1] << 8 | s[2] << 16); }

    object Decimal(int len, int scale)
    {
        bool positive = Byte() == 1;
        var mag = new BigInteger(Span(len - 1), isUnsigned: true);
        if (mag.GetBitLength() <= 96 && scale <= 28)
        {
            var b = new byte[12]; mag.TryWriteBytes(b, out _, isUnsigned: true);
            return new decimal(BitConverter.ToInt32(b, 0), BitConverter.ToInt32(b, 4), BitConverter.ToInt32(b, 8), !positive, (byte)scale);
        }
        // A value wider than 96 bits or with scale above 28 comes back as double and loses digits,
        // where SQL Server keeps decimal(38) exactly.
        return (positive ? 1 : -1) * (double)mag / Math.Pow(10, scale);
    }
}
