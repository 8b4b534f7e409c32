// Stand-in for SQL Server: a small TDS server that takes the web application's SqlClient requests
// and runs each one on MariaDB. This file: one TDS connection (PRELOGIN, LOGIN7, SQL batch, RPC,
// attention, connection reset) with its own MariaDB connection, and the sending of result sets.
using System.Data.Common;
using System.Globalization;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using MySqlConnector;

sealed class Session
{
    readonly TcpClient client;
    readonly TdsStream tds;
    MySqlConnection db;
    // user variables set by the previous RPC on this connection: cleared when the next call does not set them
    HashSet<string> lastVars = new(StringComparer.OrdinalIgnoreCase);

    public Session(TcpClient c, int spid) { client = c; tds = new TdsStream(c.GetStream(), spid); }

    public void Run()
    {
        try
        {
            while (tds.ReadMessage() is { } msg)
            {
                var (type, status, data) = msg;
                switch (type)
                {
                    // Attention only gets a DONE with the attention bit: each request has run to
                    // completion before the next message is read, so nothing is cancelled, unlike
                    // SQL Server.
                    case 0x12: PreLogin(); break;
                    case 0x10: if (!Login(data)) return; break;
                    case 0x06: if (Program.Trace) Console.WriteLine($"[{tds.Spid}] attention");
                        tds.Done(TdsStream.TokDone, TdsStream.DoneAttn, 0, 0); tds.Send(true); break;
                    case 0x01: case 0x03:
                        // Reset (0x08, or 0x10 keeping the transaction) only clears the user
                        // variables of earlier RPCs; SQL Server resets the whole session, while
                        // here temporary tables, SET options and open transactions on MariaDB
                        // stay.
                        if ((status & 0x18) != 0) ResetConnection();
                        if (type == 0x01) Batch(data); else Rpc(data);
                        break;
                    default:
                        tds.Error(40000, $"TDS message type 0x{type:X2} is not supported by the SQL Server stand-in");
                        tds.Done(TdsStream.TokDone, TdsStream.DoneError, 0, 0); tds.Send(true);
                        break;
                }
            }
        }
        catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException) { }
        catch (Exception e) { Console.Error.WriteLine($"session {tds.Spid}: {e}"); }
        finally { db?.Dispose(); client.Dispose(); }
    }

    void PreLogin()
    {
        // options VERSION, ENCRYPTION (2 = not supported: no TLS), INSTOPT, THREADID, MARS, then their data
        byte[] opts = { 0, 1, 2, 3, 4 };
        // Always reports version 15.0.2000 and encryption not supported, whatever the client asks;
        // a real server can negotiate TLS.
        byte[][] vals = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, Array.Empty<byte>(), new byte[] { 0 } };
        int off = opts.Length * 5 + 1;
        for (int i = 0; i < opts.Length; i++)
        {
            tds.Byte(opts[i]); tds.Byte(off >> 8); tds.Byte(off); tds.Byte(vals[i].Length >> 8); tds.Byte(vals[i].Length);
            off += vals[i].Length;
        }
        tds.Byte(0xFF);
        foreach (var v in vals) tds.Bytes(v);
        tds.Send(true);
    }

    bool Login(byte[] data)
    {
        var r = new TdsReader(data);
        r.Pos = 8; int packetSize = r.Int();
        r.Pos = 68; int dbOff = r.UShort(), dbLen = r.UShort();
        string catalog = new TdsReader(data, dbOff).UString(dbLen);
        // Unlike SQL Server, the login name and password are never read, and the requested catalog
        // does not choose the database: the MariaDB database from the connection string is opened,
        // and the catalog is only echoed back in the ENVCHANGE.
        try
        {
            OpenDb();
        }
        catch (Exception e)
        {
            tds.Error(4060, "Cannot open database \"" + catalog + "\" on MariaDB: " + e.Message, 11);
            tds.Done(TdsStream.TokDone, TdsStream.DoneError, 0, 0); tds.Send(true);
            return false;
        }
        if (packetSize < 512 || packetSize > 32767) packetSize = 4096;
        tds.EnvChange(1, catalog.Length > 0 ? catalog : db.Database, "master");
        tds.CollationChange();
        tds.EnvChange(2, "us_english", "");
        tds.LoginAck();
        tds.EnvChange(4, packetSize.ToString(), "4096");
        tds.Done(TdsStream.TokDone, 0, 0, 0);
        tds.Send(true);
        tds.SetPacketSize(packetSize);
        return true;
    }

    /// <summary>The MariaDB session of this connection: utf8mb4, and SQL Server's loose conversions ('' → 0) in raw SQL.</summary>
    void OpenDb()
    {
        db = new MySqlConnection(Program.MariaDb);
        db.Open();
        Exec("SET NAMES utf8mb4 COLLATE utf8mb4_general_ci, SESSION sql_mode = ''");
    }

    void Exec(string sql, List<MySqlParameter> ps = null)
    {
        if (Program.Trace) Console.WriteLine($"[{tds.Spid}] {sql}");
        using var cmd = new MySqlCommand(sql, db);
        if (ps != null) cmd.Parameters.AddRange(ps.ToArray());
        cmd.ExecuteNonQuery();
    }

    /// <summary>Pooled connection handed out again: forget the procedure arguments of earlier calls.</summary>
    void ResetConnection()
    {
        if (lastVars.Count > 0) Exec("SET " + string.Join(", ", lastVars.Select(v => SqlTranslator.VarName(v) + " = NULL")));
        lastVars.Clear();
    }

    /// <summary>Sets one user variable per parameter, and NULL for those the previous call set and this one does not.</summary>
    void SetVariables(IList<(string Name, object Value)> ps)
    {
        var now = new HashSet<string>(ps.Select(p => p.Name.TrimStart('@')), StringComparer.OrdinalIgnoreCase);
        var parts = new List<string>();
        var values = new List<MySqlParameter>();
        foreach (var v in lastVars.Where(v => !now.Contains(v))) parts.Add(SqlTranslator.VarName(v) + " = NULL");
        foreach (var (name, value) in ps)
        {
            if (name.TrimStart('@').Length == 0) continue;
            // MariaDB user variables hold no temporal type: DateTime becomes 'yyyy-MM-dd HH:mm:ss[.fff]', TimeSpan 'hh:mm:ss'
            object val = value switch
            {
                DateTime dt => dt.ToString(dt.Ticks % TimeSpan.TicksPerSecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
                TimeSpan ts => ts.ToString("c", CultureInfo.InvariantCulture),
                null => DBNull.Value,
                _ => value,
            };
            parts.Add($"{SqlTranslator.VarName(name)} = @__p{values.Count}");
            values.Add(new MySqlParameter("@__p" + values.Count, val));
        }
        if (parts.Count > 0) Exec("SET " + string.Join(", ", parts), values);
        now.Remove("");
        lastVars = now;
    }

    void Batch(byte[] data)
    {
        var r = new TdsReader(data);
        r.SkipAllHeaders();
        string sql = r.Rest();
        try
        {
            long affected = Run(SqlTranslator.Translate(sql), TdsStream.TokDone);
            tds.Done(TdsStream.TokDone, affected >= 0 ? TdsStream.DoneCount : 0, 0, Math.Max(0, affected));
        }
        catch (Exception e) { SendError(e, TdsStream.TokDone, ""); }
        tds.Send(true);
    }

    void Rpc(byte[] data)
    {
        var r = new TdsReader(data);
        r.SkipAllHeaders();
        while (!r.End)
        {
            int nameLen = r.UShort();
            // Of the well-known procedure ids only 10 (sp_executesql) is recognised; any other id
            // becomes '?' and is run as CALL `?`().
            string proc = nameLen == 0xFFFF ? (r.UShort() == 10 ? "sp_executesql" : "?") : r.UString(nameLen);
            r.UShort(); // option flags
            try
            {
                var ps = new List<(string Name, object Value)>();
                while (!r.End && r.Peek != 0xFF && r.Peek != 0xFE) ps.Add(r.Param());
                string sql;
                if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || proc.EndsWith(".sp_executesql", StringComparison.OrdinalIgnoreCase))
                {
                    sql = SqlTranslator.Translate(ps.Count > 0 ? Convert.ToString(ps[0].Value) : "");
                    ps = ps.Skip(2).ToList(); // the statement and the parameter declarations
                }
                else sql = "CALL " + SqlTranslator.ProcName(proc) + "()";
                SetVariables(ps);
                long affected = Run(sql, TdsStream.TokDoneInProc);
                // The return status is always 0, whatever the procedure returns.
                tds.ReturnStatus(0);
                tds.Done(TdsStream.TokDoneProc, TdsStream.DoneCount | (r.End ? 0 : TdsStream.DoneMore), 0xE0, Math.Max(0, affected));
            }
            catch (Exception e)
            {
                SendError(e, TdsStream.TokDoneProc, proc);
                break; // the rest of an RPC batch is not run after an error
            }
            if (!r.End) r.Byte(); // batch separator between RPCs
        }
        tds.Send(true);
    }

    void SendError(Exception e, byte doneToken, string proc)
    {
        if (e is not MySqlException) Console.Error.WriteLine($"session {tds.Spid}: {e.Message}");
        // Error numbers are MariaDB's, not SQL Server's; any other exception is reported as 50000.
        int number = e is MySqlException me && me.Number > 0 ? me.Number : 50000;
        tds.Error(number, e.Message, 16, proc);
        tds.Done(doneToken, TdsStream.DoneError, 0, 0);
        if (db.State != System.Data.ConnectionState.Open)
            try { db.Dispose(); lastVars.Clear(); OpenDb(); }
            catch (Exception re) { Console.Error.WriteLine($"session {tds.Spid}: reconnect failed: {re.Message}"); }
    }

    /// <summary>Runs SQL on MariaDB, sends every result set followed by a done token; returns rows affected (-1 if none).</summary>
    long Run(string sql, byte doneToken)
    {
        if (Program.Trace) Console.WriteLine($"[{tds.Spid}] {sql}");
        using var cmd = new MySqlCommand(sql, db);
        using var reader = cmd.ExecuteReader();
        do
        {
            if (reader.FieldCount == 0) continue;
            var cols = reader.GetColumnSchema().Select(Column.From).ToArray();
            tds.Byte(0x81); tds.UShort(cols.Length);
            foreach (var c in cols) c.WriteMeta(tds);
            long rows = 0;
            while (reader.Read())
            {
                tds.Byte(0xD1);
                for (int i = 0; i < cols.Length; i++) cols[i].WriteValue(tds, reader.IsDBNull(i) ? null : reader.GetValue(i));
                rows++;
            }
            tds.Done(doneToken, TdsStream.DoneMore | TdsStream.DoneCount, 0xC1, rows);
        } while (reader.NextResult());
        reader.Close();
        return reader.RecordsAffected;
    }
}

/// <summary>How one MariaDB result column is described and encoded in TDS.</summary>
sealed class Column
{
    enum Kind { Bit, Int, BigInt, Real, Float, Decimal, Date, DateTime2, Time, NVarChar, VarBinary }
    Kind kind;
    string name;
    byte scale;

    public static Column From(DbColumn c)
    {
        var t = Nullable.GetUnderlyingType(c.DataType) ?? c.DataType ?? typeof(string);
        var pt = (c as MySqlDbColumn)?.ProviderType;
        var k = t == typeof(bool) ? Kind.Bit
            : t == typeof(sbyte) || t == typeof(byte) || t == typeof(short) || t == typeof(ushort) || t == typeof(int) ? Kind.Int
            : t == typeof(uint) || t == typeof(long) || t == typeof(ulong) ? Kind.BigInt
            : t == typeof(float) ? Kind.Real
            : t == typeof(double) ? Kind.Float
            : t == typeof(decimal) ? Kind.Decimal
            : t == typeof(DateTime) || t == typeof(DateTimeOffset) ? (pt is MySqlDbType.Date or MySqlDbType.Newdate ? Kind.Date : Kind.DateTime2)
            : t == typeof(TimeSpan) ? Kind.Time
            : t == typeof(byte[]) ? Kind.VarBinary
            : Kind.NVarChar;
        // SqlClient turns decimal(38,s) into System.Decimal only if value * 10^s fits in 96 bits: keep at
        // most 28 digits, of which at least 18 before the point (user variables come as decimal(65,30)).
        int s = Math.Max(0, c.NumericScale ?? 0), intDigits = Math.Max(0, (c.NumericPrecision ?? 38) - s);
        return new Column { kind = k, name = c.ColumnName ?? "", scale = (byte)Math.Min(s, 28 - Math.Min(intDigits, 18)) };
    }

    public void WriteMeta(TdsStream w)
    {
        w.Int(0); w.UShort(0x0001); // user type; flags: nullable
        // Column types are not SQL Server's: every column is nullable, tinyint and smallint are
        // sent as int, decimals as decimal(38, scale), dates with time as datetime2(7) and all
        // text as nvarchar(max) in one collation.
        switch (kind)
        {
            case Kind.Bit: w.Byte(0x68); w.Byte(1); break;
            case Kind.Int: w.Byte(0x26); w.Byte(4); break;
            case Kind.BigInt: w.Byte(0x26); w.Byte(8); break;
            case Kind.Real: w.Byte(0x6D); w.Byte(4); break;
            case Kind.Float: w.Byte(0x6D); w.Byte(8); break;
            case Kind.Decimal: w.Byte(0x6A); w.Byte(17); w.Byte(38); w.Byte(scale); break;
            case Kind.Date: w.Byte(0x28); break;
            case Kind.DateTime2: w.Byte(0x2A); w.Byte(7); break;
            case Kind.Time: w.Byte(0x29); w.Byte(7); break;
            case Kind.NVarChar: w.Byte(0xE7); w.UShort(0xFFFF); w.Bytes(TdsStream.Collation); break;
            case Kind.VarBinary: w.Byte(0xA5); w.UShort(0xFFFF); break;
        }
        w.BVarChar(name);
    }

    static readonly DateTime Zero = new(1900, 1, 1);

    public void WriteValue(TdsStream w, object v)
    {
        if (v == null)
        {
            if (kind is Kind.NVarChar or Kind.VarBinary) w.Plp(null); else w.Byte(0);
            return;
        }
        switch (kind)
        {
            case Kind.Bit: w.Byte(1); w.Byte(Convert.ToBoolean(v) ? 1 : 0); break;
            case Kind.Int: w.Byte(4); w.Int(Convert.ToInt32(v)); break;
            case Kind.BigInt: w.Byte(8); w.Long(v is ulong u ? unchecked((long)u) : Convert.ToInt64(v)); break;
            case Kind.Real: w.Byte(4); w.Int(BitConverter.SingleToInt32Bits(Convert.ToSingle(v))); break;
            case Kind.Float: w.Byte(8); w.Long(BitConverter.DoubleToInt64Bits(Convert.ToDouble(v))); break;
            case Kind.Decimal:
            {
                decimal d = decimal.Round(Convert.ToDecimal(v), scale);
                int[] bits = decimal.GetBits(d);
                var mag = new BigInteger(MemoryMarshalBytes(bits), isUnsigned: true) * BigInteger.Pow(10, scale - ((bits[3] >> 16) & 0xFF));
                var buf = new byte[16]; mag.TryWriteBytes(buf, out _, isUnsigned: true);
                w.Byte(17); w.Byte(d < 0 ? 0 : 1); w.Bytes(buf);
                break;
            }
            case Kind.Date: { var dt = DateOf(v); w.Byte(3); Days(w, dt); break; }
            case Kind.DateTime2:
            {
                var dt = DateOf(v);
                w.Byte(8); long t = dt.TimeOfDay.Ticks;
                for (int i = 0; i < 5; i++) w.Byte((int)(t >> (8 * i)));
                Days(w, dt);
                break;
            }
            case Kind.Time:
            {
                long t = ((TimeSpan)v).Ticks % TimeSpan.TicksPerDay; if (t < 0) t += TimeSpan.TicksPerDay;
                w.Byte(5); for (int i = 0; i < 5; i++) w.Byte((int)(t >> (8 * i)));
                break;
            }
            case Kind.VarBinary: w.Plp((byte[])v); break;
            default:
                w.Plp(Encoding.Unicode.GetBytes(v is IFormattable f ? f.ToString(null, System.Globalization.CultureInfo.InvariantCulture) : v.ToString()));
                break;
        }
    }

    static DateTime DateOf(object v)
    {
        var dt = v is DateTimeOffset o ? o.DateTime : (DateTime)v;
        return dt == DateTime.MinValue ? Zero : dt; // MariaDB's zero date, as SQL Server stores '': 1900-01-01
    }

    static void Days(TdsStream w, DateTime dt) { int d = (int)(dt.Date - DateTime.MinValue).TotalDays; w.Byte(d); w.Byte(d >> 8); w.Byte(d >> 16); }

    static byte[] MemoryMarshalBytes(int[] bits)
    {
        var b = new byte[12];
        for (int i = 0; i < 3; i++) BitConverter.GetBytes(bits[i]).CopyTo(b, 4 * i);
        return b;
    }
}
