// Part of the SQL Server stand-in: the TDS 7.4 wire format that System.Data.SqlClient speaks
// (reading requests and RPC parameter values, writing PRELOGIN answers and the response tokens
// LOGINACK, ENVCHANGE, COLMETADATA, ROW, DONE and ERROR).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// Column types as they are sent back; Unknown is settled from the values.
    /// </summary>
    enum Kind { Int1, Int2, Int4, Int8, Bit, Real, Float, Decimal, DateTime, Date, DateTime2, Guid, Text, Binary, Unknown }

    /// <summary>
    /// One result column: its name and the SQL Server type it goes back as.
    /// </summary>
    sealed class Col
    {
        // Declared type names (SQLite keeps them as written) to the type sent back.
        static readonly Dictionary<string, Kind> Kinds = new Dictionary<string, Kind>(StringComparer.OrdinalIgnoreCase)
        {
            { "INT", Kind.Int4 }, { "INTEGER", Kind.Int4 }, { "BIGINT", Kind.Int8 }, { "SMALLINT", Kind.Int2 }, { "TINYINT", Kind.Int1 },
            { "BIT", Kind.Bit }, { "REAL", Kind.Real }, { "FLOAT", Kind.Float }, { "DOUBLE", Kind.Float },
            { "DECIMAL", Kind.Decimal }, { "NUMERIC", Kind.Decimal }, { "MONEY", Kind.Decimal }, { "SMALLMONEY", Kind.Decimal },
            { "DATETIME", Kind.DateTime }, { "SMALLDATETIME", Kind.DateTime }, { "DATE", Kind.Date }, { "DATETIME2", Kind.DateTime2 },
            { "UNIQUEIDENTIFIER", Kind.Guid }, { "VARBINARY", Kind.Binary }, { "BINARY", Kind.Binary }, { "IMAGE", Kind.Binary }, { "BLOB", Kind.Binary },
            { "VARCHAR", Kind.Text }, { "NVARCHAR", Kind.Text }, { "CHAR", Kind.Text }, { "NCHAR", Kind.Text }, { "TEXT", Kind.Text },
            { "NTEXT", Kind.Text }, { "XML", Kind.Text }, { "SYSNAME", Kind.Text },
        };

        public string Name;
        public Kind Kind;
        public byte Precision = 18;
        public byte Scale;
        // INTEGER (identity) and computed integers go back as int unless a value needs bigint.
        bool widen;

        public Col(string name, string declared)
        {
            Name = name;
            var t = ParseType(declared);
            Kind kind;
            Kind = t.Item1.Length > 0 && Kinds.TryGetValue(t.Item1, out kind) ? kind : Kind.Unknown;
            widen = Kind == Kind.Unknown || t.Item1.Equals("INTEGER", StringComparison.OrdinalIgnoreCase);
            if (Kind == Kind.Decimal)
            {
                bool money = t.Item1.EndsWith("MONEY", StringComparison.OrdinalIgnoreCase);
                Precision = (byte)(t.Item2 ?? (money ? 19 : 18));
                Scale = (byte)(t.Item3 ?? (money ? 4 : 0));
            }
        }

        /// <summary>
        /// "NVARCHAR(250)" to ("NVARCHAR", 250, null); a length of -1 stands for (MAX).
        /// </summary>
        public static Tuple<string, int?, int?> ParseType(string declared)
        {
            declared = (declared ?? "").Trim();
            int open = declared.IndexOf('(');
            if (open < 0)
            {
                return Tuple.Create(declared, (int?)null, (int?)null);
            }
            var args = declared.Substring(open + 1).TrimEnd(')', ' ').Split(',');
            return Tuple.Create(declared.Substring(0, open).Trim(), (int?)int.Parse(args[0].Trim(), CultureInfo.InvariantCulture),
                args.Length > 1 ? (int?)int.Parse(args[1].Trim(), CultureInfo.InvariantCulture) : null);
        }

        /// <summary>
        /// Settles Unknown and INTEGER columns from the values of column i.
        /// </summary>
        public void Settle(List<object[]> rows, int i)
        {
            if (!widen)
            {
                return;
            }
            Kind found = Kind.Unknown;
            foreach (var row in rows)
            {
                var v = row[i];
                Kind k = v == null ? Kind.Unknown : v is long l ? (l < int.MinValue || l > int.MaxValue ? Kind.Int8 : Kind.Int4)
                    : v is double ? Kind.Float : v is byte[] ? Kind.Binary : Kind.Text;
                if (k == Kind.Unknown || k == found)
                {
                    continue;
                }
                found = found == Kind.Unknown || (found == Kind.Int4 && k == Kind.Int8) ? k
                    : found == Kind.Int8 && k == Kind.Int4 ? found : Kind.Text;
            }
            Kind = found == Kind.Unknown ? (Kind == Kind.Unknown ? Kind.Int4 : Kind) : found;
        }
    }

    /// <summary>
    /// Reads the little-endian fields of a request.
    /// </summary>
    sealed class TdsReader
    {
        readonly byte[] data;
        public int Pos;

        public TdsReader(byte[] data, int pos = 0)
        {
            this.data = data;
            Pos = pos;
        }

        public bool More => Pos < data.Length;
        public byte U8() => data[Pos++];
        public ushort U16() { Pos += 2; return BitConverter.ToUInt16(data, Pos - 2); }
        public int I32() { Pos += 4; return BitConverter.ToInt32(data, Pos - 4); }
        public long I64() { Pos += 8; return BitConverter.ToInt64(data, Pos - 8); }
        public byte[] Bytes(int n) { var b = new byte[n]; Array.Copy(data, Pos, b, 0, n); Pos += n; return b; }
        public string Chars(int n) => Encoding.Unicode.GetString(Bytes(2 * n));

        /// <summary>
        /// Little-endian unsigned number of n bytes (n up to 8).
        /// </summary>
        public long Number(int n)
        {
            long v = 0;
            for (int i = 0; i < n; i++)
            {
                v |= (long)data[Pos + i] << (8 * i);
            }
            Pos += n;
            return v;
        }

        /// <summary>
        /// One RPC parameter value with its TYPE_INFO, as the CLR value SqlClient started from.
        /// </summary>
        public object Value()
        {
            byte type = U8();
            switch (type)
            {
                case 0x1F: return null;                                          // NULLTYPE
                case 0x30: return (long)U8();                                     // TINYINT
                case 0x34: return (long)(short)U16();                             // SMALLINT
                case 0x38: return (long)I32();                                    // INT
                case 0x7F: return I64();                                          // BIGINT
                case 0x32: return U8() != 0;                                      // BIT
                case 0x3B: return (double)BitConverter.ToSingle(Bytes(4), 0);     // REAL
                case 0x3E: return BitConverter.ToDouble(Bytes(8), 0);             // FLOAT
                case 0x3D: return OldDateTime(8);                                  // DATETIME
            }
            switch (type)
            {
                case 0x26:                                                        // INTN
                    { U8(); int n = U8(); return n == 0 ? null : n == 1 ? U8() : n == 2 ? (short)U16() : n == 4 ? I32() : (object)I64(); }
                case 0x68:                                                        // BITN
                    { U8(); int n = U8(); return n == 0 ? null : (object)(U8() != 0); }
                case 0x6D:                                                        // FLTN
                    { U8(); int n = U8(); return n == 0 ? null : n == 4 ? BitConverter.ToSingle(Bytes(4), 0) : (object)BitConverter.ToDouble(Bytes(8), 0); }
                case 0x6F:                                                        // DATETIMN
                    { U8(); int n = U8(); return n == 0 ? null : (object)OldDateTime(n); }
                case 0x24:                                                        // GUIDN
                    { U8(); int n = U8(); return n == 0 ? null : (object)new Guid(Bytes(16)); }
                case 0x6A:                                                        // DECIMALN
                case 0x6C:                                                        // NUMERICN
                    {
                        U8(); U8(); byte scale = U8(); int n = U8();
                        if (n == 0) return null;
                        bool positive = U8() == 1;
                        var m = new byte[16];
                        Array.Copy(Bytes(n - 1), m, n - 1);
                        return new decimal(BitConverter.ToInt32(m, 0), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), !positive, scale);
                    }
                case 0x28:                                                        // DATEN
                    { int n = U8(); return n == 0 ? null : (object)DateTime.MinValue.AddDays(Number(3)); }
                case 0x2A:                                                        // DATETIME2N
                    {
                        int scale = U8(); int n = U8();
                        if (n == 0) return null;
                        long time = Number(n - 3);
                        for (int i = scale; i < 7; i++) time *= 10;
                        return DateTime.MinValue.AddDays(Number(3)).AddTicks(time);
                    }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF:                       // NVARCHAR, NCHAR, VARCHAR, CHAR
                    {
                        // The five collation bytes that come with a text parameter are skipped, so
                        // VARCHAR and CHAR values are always decoded as code page 1252, whereas
                        // SQL Server decodes them by that collation.
                        int max = U16(); Bytes(5);
                        var b = max == 0xFFFF ? Plp() : Sized();
                        return b == null ? null : type >= 0xE7 ? Encoding.Unicode.GetString(b) : Encoding.GetEncoding(1252).GetString(b);
                    }
                case 0xA5: case 0xAD:                                             // VARBINARY, BINARY
                    { int max = U16(); return max == 0xFFFF ? Plp() : Sized(); }
            }
            // Parameter types without a case here, such as TIME, DATETIMEOFFSET or MONEY, end in
            // error 8016 in this stub, whereas SQL Server accepts them.
            throw new SqlError(8016, "The parameter type 0x" + type.ToString("X2") + " is not supported by this server.");
        }

        byte[] Sized()
        {
            int n = U16();
            return n == 0xFFFF ? null : Bytes(n);
        }

        /// <summary>
        /// Partially length-prefixed value ((MAX) types): total length, then chunks up to a 0 chunk.
        /// </summary>
        byte[] Plp()
        {
            if (I64() == -1)
            {
                return null;
            }
            var all = new MemoryStream();
            for (int n = I32(); n != 0; n = I32())
            {
                all.Write(Bytes(n), 0, n);
            }
            return all.ToArray();
        }

        DateTime OldDateTime(int n)
        {
            var basis = new DateTime(1900, 1, 1);
            if (n == 4)
            {
                return basis.AddDays(U16()).AddMinutes(U16());
            }
            int days = I32();
            long time = (uint)I32();
            return basis.AddDays(days).AddTicks((long)Math.Round(time * TimeSpan.TicksPerSecond / 300.0));
        }
    }

    /// <summary>
    /// Builds the response tokens of one reply.
    /// </summary>
    sealed class TokenWriter
    {
        // SQL_Latin1_General_CP1_CI_AS
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;

        readonly MemoryStream buffer = new MemoryStream();
        readonly BinaryWriter w;
        int lastDone = -1;

        public TokenWriter()
        {
            w = new BinaryWriter(buffer, Encoding.Unicode);
        }

        public byte[] ToArray() => buffer.ToArray();

        void BVarChar(string s) { w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
        void UsVarChar(string s) { w.Write((ushort)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            w.Write((byte)0xE3);
            w.Write((ushort)(3 + 2 * (newValue.Length + oldValue.Length)));
            w.Write(type);
            BVarChar(newValue);
            BVarChar(oldValue);
        }

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            w.Write((byte)0xE3);
            w.Write((ushort)(3 + newValue.Length + oldValue.Length));
            w.Write(type);
            w.Write((byte)newValue.Length);
            w.Write(newValue);
            w.Write((byte)oldValue.Length);
            w.Write(oldValue);
        }

        public void LoginAck()
        {
            const string program = "Microsoft SQL Server";
            w.Write((byte)0xAD);
            w.Write((ushort)(10 + 2 * program.Length));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });     // TDS 7.4, high byte first
            BVarChar(program);
            // The version is fixed at 15.0.2000 in this stub, whereas SQL Server reports its own
            // build.
            w.Write(new byte[] { 15, 0, 0x07, 0xD0 });          // 15.0.2000
        }

        public void Error(int number, string message, byte severity = 16)
        {
            w.Write((byte)0xAA);
            w.Write((ushort)(4 + 1 + 1 + 2 + 2 * message.Length + 1 + 2 * Environment.MachineName.Length + 1 + 4));
            // State and line number are fixed at 1 and the procedure name is empty in this stub,
            // whereas SQL Server sends the real state, the line that failed and the procedure
            // name.
            w.Write(number);
            w.Write((byte)1);
            w.Write(severity);
            UsVarChar(message);
            BVarChar(Environment.MachineName);
            BVarChar("");
            w.Write(1);
        }

        /// <summary>
        /// DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF).
        /// </summary>
        public void Done(byte token, ushort status, ushort command, long count)
        {
            w.Write(token);
            lastDone = (int)buffer.Position;
            w.Write(status);
            w.Write(command);
            w.Write(count);
        }

        /// <summary>
        /// Clears DONE_MORE on the last DONE written, which ends the reply.
        /// </summary>
        public bool EndLastDone()
        {
            if (lastDone < 0)
            {
                return false;
            }
            var bytes = buffer.GetBuffer();
            bytes[lastDone] &= unchecked((byte)~DoneMore);
            return true;
        }

        public void ReturnStatus()
        {
            w.Write((byte)0x79);
            // The return status is always 0 in this stub, whereas SQL Server sends the value the
            // procedure returned.
            w.Write(0);
        }

        public void ColMetadata(Col[] cols)
        {
            w.Write((byte)0x81);
            w.Write((ushort)cols.Length);
            foreach (var c in cols)
            {
                w.Write(0);                 // user type
                // Every column is marked nullable in this stub, whereas SQL Server sets this flag
                // from the column's definition.
                w.Write((ushort)1);         // nullable
                switch (c.Kind)
                {
                    case Kind.Int1: w.Write(new byte[] { 0x26, 1 }); break;
                    case Kind.Int2: w.Write(new byte[] { 0x26, 2 }); break;
                    case Kind.Int4: w.Write(new byte[] { 0x26, 4 }); break;
                    case Kind.Int8: w.Write(new byte[] { 0x26, 8 }); break;
                    case Kind.Bit: w.Write(new byte[] { 0x68, 1 }); break;
                    case Kind.Real: w.Write(new byte[] { 0x6D, 4 }); break;
                    case Kind.Float: w.Write(new byte[] { 0x6D, 8 }); break;
                    case Kind.Decimal: w.Write(new byte[] { 0x6A, 17, c.Precision, c.Scale }); break;
                    case Kind.DateTime: w.Write(new byte[] { 0x6F, 8 }); break;
                    case Kind.Date: w.Write((byte)0x28); break;
                    case Kind.DateTime2: w.Write(new byte[] { 0x2A, 7 }); break;
                    case Kind.Guid: w.Write(new byte[] { 0x24, 16 }); break;
                    // Binary columns all go back as VARBINARY(MAX), and text columns (the default
                    // below) as NVARCHAR(MAX) in one fixed collation, whereas SQL Server sends
                    // each column's declared type, length and collation.
                    case Kind.Binary: w.Write(new byte[] { 0xA5, 0xFF, 0xFF }); break;
                    default: w.Write(new byte[] { 0xE7, 0xFF, 0xFF }); w.Write(Collation); break;
                }
                BVarChar(c.Name);
            }
        }

        public void Row(Col[] cols, object[] row)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < cols.Length; i++)
            {
                Value(cols[i], row[i]);
            }
        }

        void Value(Col c, object v)
        {
            if (c.Kind == Kind.Text || c.Kind == Kind.Binary)
            {
                if (v == null)
                {
                    w.Write(-1L);
                    return;
                }
                var b = c.Kind == Kind.Binary ? (v as byte[] ?? Encoding.UTF8.GetBytes(Text(v))) : Encoding.Unicode.GetBytes(Text(v));
                w.Write((long)b.Length);
                if (b.Length > 0)
                {
                    w.Write(b.Length);
                    w.Write(b);
                }
                w.Write(0);
                return;
            }
            if (v == null)
            {
                w.Write((byte)0);
                return;
            }
            switch (c.Kind)
            {
                case Kind.Int1: w.Write((byte)1); w.Write((byte)Integer(v)); break;
                case Kind.Int2: w.Write((byte)2); w.Write((short)Integer(v)); break;
                case Kind.Int4: w.Write((byte)4); w.Write((int)Integer(v)); break;
                case Kind.Int8: w.Write((byte)8); w.Write(Integer(v)); break;
                case Kind.Bit: w.Write((byte)1); w.Write((byte)(Integer(v) != 0 ? 1 : 0)); break;
                case Kind.Real: w.Write((byte)4); w.Write(Convert.ToSingle(v, CultureInfo.InvariantCulture)); break;
                case Kind.Float: w.Write((byte)8); w.Write(Convert.ToDouble(v, CultureInfo.InvariantCulture)); break;
                case Kind.Guid: w.Write((byte)16); w.Write((v as Guid?)?.ToByteArray() ?? (v as byte[]) ?? new Guid(Text(v)).ToByteArray()); break;
                case Kind.Decimal:
                    {
                        decimal d = Math.Round(Convert.ToDecimal(v, CultureInfo.InvariantCulture), c.Scale, MidpointRounding.AwayFromZero);
                        var bits = decimal.GetBits(decimal.Truncate(d * (decimal)Math.Pow(10, c.Scale)));
                        w.Write((byte)17);
                        w.Write((byte)(d < 0 ? 0 : 1));
                        w.Write(bits[0]); w.Write(bits[1]); w.Write(bits[2]); w.Write(0);
                        break;
                    }
                case Kind.DateTime:
                    {
                        var dt = Date(v);
                        int days = (dt.Date - new DateTime(1900, 1, 1)).Days;
                        long time = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                        if (time >= 25920000)
                        {
                            days++;
                            time -= 25920000;
                        }
                        w.Write((byte)8); w.Write(days); w.Write((uint)time);
                        break;
                    }
                case Kind.Date: w.Write((byte)3); Number(Date(v).Date.Ticks / TimeSpan.TicksPerDay, 3); break;
                case Kind.DateTime2:
                    {
                        var dt = Date(v);
                        w.Write((byte)8); Number(dt.TimeOfDay.Ticks, 5); Number(dt.Date.Ticks / TimeSpan.TicksPerDay, 3);
                        break;
                    }
            }
        }

        void Number(long v, int n)
        {
            for (int i = 0; i < n; i++)
            {
                w.Write((byte)(v >> (8 * i)));
            }
        }

        /// <summary>
        /// The stored form of a DateTime, also used for parameters and GETDATE().
        /// </summary>
        public static string DateText(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

        static string Text(object v) => v is DateTime d ? DateText(d) : v is byte[] b ? Convert.ToBase64String(b) : Convert.ToString(v, CultureInfo.InvariantCulture);

        static DateTime Date(object v) => v is DateTime d ? d : DateTime.Parse(Text(v), CultureInfo.InvariantCulture);

        /// <summary>
        /// Whole number of a stored value; text "True"/"False" (as SqlClient sends bit values the
        /// code passes as strings) counts as 1/0.
        /// </summary>
        static long Integer(object v)
        {
            if (v is string s)
            {
                bool b;
                if (bool.TryParse(s, out b))
                {
                    return b ? 1 : 0;
                }
                return (long)decimal.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            return v is bool flag ? (flag ? 1 : 0) : Convert.ToInt64(v, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// An error sent back as an ERROR token with SQL Server's number.
    /// </summary>
    sealed class SqlError : Exception
    {
        public readonly int Number;

        public SqlError(int number, string message) : base(message)
        {
            Number = number;
        }
    }
}
