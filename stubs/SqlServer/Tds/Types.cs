// Part of the stand-in for Microsoft SQL Server: TDS data types. TYPE_INFO (the type of a column, a parameter or a
// bulk-load column) and the values of each type, read from requests and written into responses.
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServer.Tds
{
    sealed class TypeInfo
    {
        // TDS type tokens.
        public const byte Image = 0x22, Text = 0x23, Guid = 0x24, IntN = 0x26, DateN = 0x28, TimeN = 0x29,
            DateTime2N = 0x2A, DateTimeOffsetN = 0x2B, Int1 = 0x30, Bit = 0x32, Int2 = 0x34, Int4 = 0x38,
            DateTim4 = 0x3A, Flt4 = 0x3B, Money = 0x3C, DateTime = 0x3D, Flt8 = 0x3E, NText = 0x63, BitN = 0x68,
            DecimalN = 0x6A, NumericN = 0x6C, FltN = 0x6D, MoneyN = 0x6E, DateTimN = 0x6F, Money4 = 0x7A,
            Int8 = 0x7F, BigVarBinary = 0xA5, BigVarChar = 0xA7, BigBinary = 0xAD, BigChar = 0xAF,
            NVarChar = 0xE7, NChar = 0xEF;

        /// <summary>SQL_Latin1_General_CP1_CI_AS: LCID 0x409, case-insensitive, sort id 52 (code page 1252).</summary>
        public static readonly byte[] DefaultCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        public static readonly Encoding Ansi;
        static TypeInfo()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            // Every non-Unicode value is encoded and decoded with code page 1252 whatever
            // collation its type carries, whereas SQL Server uses the code page of the column's or
            // parameter's collation.
            Ansi = Encoding.GetEncoding(1252);
        }

        public byte Tds;
        public int MaxLen;          // byte length for BYTELEN/USHORTLEN/LONGLEN types (0xFFFF = max, sent as PLP)
        public byte Precision, Scale;
        public byte[] Collation;

        bool IsUShortLen => Tds == BigVarBinary || Tds == BigVarChar || Tds == BigBinary || Tds == BigChar || Tds == NVarChar || Tds == NChar;
        bool IsLongLen => Tds == Image || Tds == Text || Tds == NText;
        bool IsChar => Tds == BigVarChar || Tds == BigChar || Tds == NVarChar || Tds == NChar || Tds == Text || Tds == NText;
        bool IsUnicode => Tds == NVarChar || Tds == NChar || Tds == NText;
        public bool IsPlp => IsUShortLen && MaxLen == 0xFFFF;
        public bool IsTextPtr => IsLongLen;
        bool IsFixed => FixedLength(Tds) > 0;
        /// <summary>The nullable type of a fixed-length one.</summary>
        byte Nullable => Tds switch
        {
            Int1 or Int2 or Int4 or Int8 => IntN, Bit => BitN, Flt4 or Flt8 => FltN, Money or Money4 => MoneyN,
            DateTime or DateTim4 => DateTimN, _ => Tds
        };
        static int FixedLength(byte t) => t switch
        {
            Int1 => 1, Bit => 1, Int2 => 2, Int4 => 4, DateTim4 => 4, Flt4 => 4, Money4 => 4,
            Money => 8, DateTime => 8, Flt8 => 8, Int8 => 8, _ => -1
        };

        // ---- from and to the contract's types ----

        /// <summary>The type SQL Server gives a column: fixed-length types for NOT NULL numbers and datetimes (the
        /// client reads a NOT NULL column by its fixed-length type), nullable ones otherwise.</summary>
        public static TypeInfo FromColumn(Column c)
        {
            var t = FromType(c);
            if (!c.Nullable)
                t.Tds = (t.Tds, t.MaxLen) switch
                {
                    (IntN, 1) => Int1, (IntN, 2) => Int2, (IntN, 4) => Int4, (IntN, 8) => Int8, (BitN, _) => Bit,
                    (FltN, 4) => Flt4, (FltN, _) => Flt8, (MoneyN, 4) => Money4, (MoneyN, _) => Money,
                    (DateTimN, 4) => DateTim4, (DateTimN, _) => DateTime, _ => t.Tds
                };
            return t;
        }

        static TypeInfo FromType(Column c)
        {
            int size = c.Size;
            // A scale of 0 is taken as 7, so time(0), datetime2(0) and datetimeoffset(0) columns
            // go out with scale 7 in this stub, where SQL Server would send scale 0.
            byte timeScale = c.Scale == 0 ? (byte)7 : c.Scale;
            switch (c.Type)
            {
                case SqlDbType.BigInt: return New(IntN, 8);
                case SqlDbType.Int: return New(IntN, 4);
                case SqlDbType.SmallInt: return New(IntN, 2);
                case SqlDbType.TinyInt: return New(IntN, 1);
                case SqlDbType.Bit: return New(BitN, 1);
                case SqlDbType.Decimal:
                    byte p = c.Precision == 0 ? (byte)18 : c.Precision;
                    // Every decimal column gets a 17-byte length whatever its precision, whereas
                    // SQL Server sizes it by precision (5, 9, 13 or 17 bytes, so 9 for the default
                    // precision 18).
                    return new TypeInfo { Tds = DecimalN, MaxLen = 17, Precision = p, Scale = c.Scale };   // SqlBulkCopy sends 17 bytes
                case SqlDbType.Money: return New(MoneyN, 8);
                case SqlDbType.SmallMoney: return New(MoneyN, 4);
                case SqlDbType.Float: return New(FltN, 8);
                case SqlDbType.Real: return New(FltN, 4);
                case SqlDbType.DateTime: return New(DateTimN, 8);
                case SqlDbType.SmallDateTime: return New(DateTimN, 4);
                case SqlDbType.Date: return New(DateN, 3);
                case SqlDbType.Time: return new TypeInfo { Tds = TimeN, Scale = timeScale };
                case SqlDbType.DateTime2: return new TypeInfo { Tds = DateTime2N, Scale = timeScale };
                case SqlDbType.DateTimeOffset: return new TypeInfo { Tds = DateTimeOffsetN, Scale = timeScale };
                case SqlDbType.UniqueIdentifier: return New(Guid, 16);
                case SqlDbType.VarChar: return Chars(BigVarChar, size <= 0 || size > 8000 ? 0xFFFF : size);
                case SqlDbType.Char: return Chars(BigChar, Math.Clamp(size, 1, 8000));
                case SqlDbType.NChar: return Chars(NChar, Math.Clamp(size, 1, 4000) * 2);
                case SqlDbType.Text: return Chars(Text, int.MaxValue);
                case SqlDbType.NText: return Chars(NText, int.MaxValue - 1);
                case SqlDbType.VarBinary: return New(BigVarBinary, size <= 0 || size > 8000 ? 0xFFFF : size);
                case SqlDbType.Binary: return New(BigBinary, Math.Clamp(size, 1, 8000));
                case SqlDbType.Timestamp: return New(BigBinary, 8);
                case SqlDbType.Image: return New(Image, int.MaxValue);
                // Types without a case here, such as Xml, Variant or Udt, are described as
                // nvarchar in this stub, whereas SQL Server sends their own TDS types.
                default: return Chars(NVarChar, size <= 0 || size > 4000 ? 0xFFFF : size * 2);   // NVarChar and the rest
            }
        }

        static TypeInfo New(byte tds, int len) => new TypeInfo { Tds = tds, MaxLen = len };
        static TypeInfo Chars(byte tds, int len) => new TypeInfo { Tds = tds, MaxLen = len, Collation = DefaultCollation };

        /// <summary>The contract's view of a received type: SqlDbType, size (characters or bytes, 0 = max), precision, scale.</summary>
        public Parameter ToParameter(string name)
        {
            var p = new Parameter { Name = name, Precision = Precision, Scale = Scale };
            int n = MaxLen;
            (p.Type, p.Size) = Nullable switch
            {
                IntN => (n == 8 ? SqlDbType.BigInt : n == 2 ? SqlDbType.SmallInt : n == 1 ? SqlDbType.TinyInt : SqlDbType.Int, 0),
                BitN => (SqlDbType.Bit, 0),
                DecimalN or NumericN => (SqlDbType.Decimal, 0),
                MoneyN => (n == 4 ? SqlDbType.SmallMoney : SqlDbType.Money, 0),
                FltN => (n == 4 ? SqlDbType.Real : SqlDbType.Float, 0),
                DateTimN => (n == 4 ? SqlDbType.SmallDateTime : SqlDbType.DateTime, 0),
                DateN => (SqlDbType.Date, 0),
                TimeN => (SqlDbType.Time, 0),
                DateTime2N => (SqlDbType.DateTime2, 0),
                DateTimeOffsetN => (SqlDbType.DateTimeOffset, 0),
                Guid => (SqlDbType.UniqueIdentifier, 0),
                BigVarChar => (SqlDbType.VarChar, IsPlp ? 0 : n),
                BigChar => (SqlDbType.Char, n),
                NVarChar => (SqlDbType.NVarChar, IsPlp ? 0 : n / 2),
                NChar => (SqlDbType.NChar, n / 2),
                Text => (SqlDbType.Text, 0),
                NText => (SqlDbType.NText, 0),
                BigVarBinary => (SqlDbType.VarBinary, IsPlp ? 0 : n),
                BigBinary => (SqlDbType.Binary, n),
                Image => (SqlDbType.Image, 0),
                _ => throw new InvalidDataException($"TDS type 0x{Tds:X2} is not supported")
            };
            return p;
        }

        // ---- TYPE_INFO ----

        public static TypeInfo Read(BinaryReader r)
        {
            var t = new TypeInfo { Tds = r.ReadByte() };
            int fixedLen = FixedLength(t.Tds);
            if (fixedLen > 0) { t.MaxLen = fixedLen; return t; }
            switch (t.Tds)
            {
                case DateN: t.MaxLen = 3; break;
                case TimeN: case DateTime2N: case DateTimeOffsetN: t.Scale = r.ReadByte(); break;
                case DecimalN: case NumericN: t.MaxLen = r.ReadByte(); t.Precision = r.ReadByte(); t.Scale = r.ReadByte(); break;
                case Guid: case IntN: case BitN: case FltN: case MoneyN: case DateTimN: t.MaxLen = r.ReadByte(); break;
                // Any other type token, such as xml, sql_variant or a CLR type, throws in this
                // stub, whereas SQL Server accepts those types in RPC parameters and bulk loads.
                default:
                    if (t.IsUShortLen) t.MaxLen = r.ReadUInt16();
                    else if (t.IsLongLen) t.MaxLen = r.ReadInt32();
                    else throw new InvalidDataException($"TDS type 0x{t.Tds:X2} is not supported");
                    break;
            }
            if (t.IsChar) t.Collation = r.ReadBytes(5);
            return t;
        }

        public void Write(PacketWriter w)
        {
            w.Byte(Tds);
            switch (Tds)
            {
                case DateN: break;
                case TimeN: case DateTime2N: case DateTimeOffsetN: w.Byte(Scale); break;
                case DecimalN: case NumericN: w.Byte(MaxLen); w.Byte(Precision); w.Byte(Scale); break;
                default:
                    if (IsUShortLen) w.UShort(MaxLen);
                    else if (IsLongLen) w.Int(MaxLen);
                    else if (!IsFixed) w.Byte(MaxLen);
                    break;
            }
            if (IsChar) w.Bytes(Collation ?? DefaultCollation);
        }

        // ---- values ----

        /// <summary>Reads one value. textPtr: text/ntext/image carry a text pointer (rows) or not (RPC parameters).</summary>
        public object ReadValue(BinaryReader r, bool textPtr)
        {
            byte[] data;
            if (IsPlp) data = ReadPlp(r);
            else if (IsUShortLen) { int n = r.ReadUInt16(); data = n == 0xFFFF ? null : r.ReadBytes(n); }
            else if (IsLongLen)
            {
                if (textPtr)
                {
                    int ptr = r.ReadByte();
                    if (ptr == 0) return DBNull.Value;
                    r.ReadBytes(ptr + 8);   // text pointer and timestamp
                }
                int n = r.ReadInt32();
                data = n == -1 ? null : r.ReadBytes(n);
            }
            else
            {
                int n = FixedLength(Tds) > 0 ? MaxLen : r.ReadByte();
                data = n == 0 ? null : r.ReadBytes(n);
            }
            return data == null ? DBNull.Value : Decode(data);
        }

        static byte[] ReadPlp(BinaryReader r)
        {
            ulong total = r.ReadUInt64();
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            for (int n; (n = r.ReadInt32()) != 0;) ms.Write(r.ReadBytes(n));
            return ms.ToArray();
        }

        object Decode(byte[] b)
        {
            switch (Nullable)
            {
                case IntN:
                    return b.Length switch { 1 => b[0], 2 => BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => (object)BitConverter.ToInt64(b) };
                case BitN: return b[0] != 0;
                case FltN: return b.Length == 4 ? BitConverter.ToSingle(b) : (object)BitConverter.ToDouble(b);
                case MoneyN:
                    long m = b.Length == 4 ? BitConverter.ToInt32(b) : ((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4);
                    return m / 10000m;
                case DecimalN: case NumericN:
                    string digits = new BigInteger(b.AsSpan(1), isUnsigned: true).ToString().PadLeft(Scale + 1, '0');
                    int point = digits.Length - Scale;
                    return decimal.Parse((b[0] == 0 ? "-" : "") + digits[..point] + (Scale > 0 ? "." + digits[point..] : ""), CultureInfo.InvariantCulture);
                case DateTimN:
                    if (b.Length == 4) return BaseDate.AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2));
                    return BaseDate.AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds((long)(BitConverter.ToUInt32(b, 4) / 0.3 + 0.5));
                case DateN: return System.DateTime.MinValue.AddDays(UInt24(b, 0));
                case TimeN: return new TimeSpan(TimeTicks(b, b.Length));
                case DateTime2N: return System.DateTime.MinValue.AddDays(UInt24(b, b.Length - 3)).AddTicks(TimeTicks(b, b.Length - 3));
                case DateTimeOffsetN:
                    var utc = System.DateTime.MinValue.AddDays(UInt24(b, b.Length - 5)).AddTicks(TimeTicks(b, b.Length - 5));
                    var offset = TimeSpan.FromMinutes(BitConverter.ToInt16(b, b.Length - 2));
                    return new DateTimeOffset(utc + offset, offset);
                case Guid: return new System.Guid(b);
                case BigVarBinary: case BigBinary: case Image: return b;
                default: return (IsUnicode ? Encoding.Unicode : Ansi).GetString(b);
            }
        }

        static readonly DateTime BaseDate = new DateTime(1900, 1, 1);
        static int UInt24(byte[] b, int off) => b[off] | (b[off + 1] << 8) | (b[off + 2] << 16);
        long TimeTicks(byte[] b, int len)
        {
            long v = 0;
            for (int i = len - 1; i >= 0; i--) v = (v << 8) | b[i];
            for (int i = Scale; i < 7; i++) v *= 10;
            return v;
        }

        /// <summary>Writes one value (DBNull.Value or null for NULL). Row values carry text pointers for text/ntext/image.</summary>
        public void WriteValue(PacketWriter w, object v)
        {
            bool isNull = v == null || v is DBNull;
            if (IsLongLen)
            {
                if (isNull) { w.Byte(0); return; }
                byte[] data = Encode(v);
                // The text pointer and timestamp are all zero bytes in this stub, whereas SQL
                // Server sends a real text pointer and timestamp for each row value.
                w.Byte(16); w.Bytes(new byte[16]); w.Bytes(new byte[8]);   // text pointer, timestamp
                w.Int(data.Length); w.Bytes(data);
            }
            else if (IsPlp)
            {
                if (isNull) { w.Long(-1); return; }
                byte[] data = Encode(v);
                w.Long(data.Length);
                if (data.Length > 0) { w.Int(data.Length); w.Bytes(data); }
                w.Int(0);
            }
            else if (IsUShortLen)
            {
                if (isNull) { w.UShort(0xFFFF); return; }
                byte[] data = Encode(v);
                if ((Tds == BigChar || Tds == NChar || Tds == BigBinary) && data.Length < MaxLen)
                {
                    var padded = new byte[MaxLen];   // char(n) is blank-padded, binary(n) zero-padded
                    data.CopyTo(padded, 0);
                    if (Tds != BigBinary) for (int i = data.Length; i < MaxLen; i += Tds == NChar ? 2 : 1) padded[i] = 0x20;
                    data = padded;
                }
                w.UShort(data.Length); w.Bytes(data);
            }
            else if (IsFixed)
            {
                if (isNull) throw new InvalidDataException("NULL in a NOT NULL column");
                w.Bytes(Encode(v));
            }
            else
            {
                if (isNull) { w.Byte(0); return; }
                byte[] data = Encode(v);
                w.Byte(data.Length); w.Bytes(data);
            }
        }

        byte[] Encode(object v)
        {
            var inv = CultureInfo.InvariantCulture;
            switch (Nullable)
            {
                case IntN:
                    long l = Convert.ToInt64(v, inv);
                    return MaxLen switch { 1 => new[] { (byte)l }, 2 => BitConverter.GetBytes((short)l), 4 => BitConverter.GetBytes((int)l), _ => BitConverter.GetBytes(l) };
                case BitN: return new[] { Convert.ToBoolean(v, inv) ? (byte)1 : (byte)0 };
                case FltN: return MaxLen == 4 ? BitConverter.GetBytes(Convert.ToSingle(v, inv)) : BitConverter.GetBytes(Convert.ToDouble(v, inv));
                case MoneyN:
                    long m = (long)Math.Round(Convert.ToDecimal(v, inv) * 10000m);
                    if (MaxLen == 4) return BitConverter.GetBytes((int)m);
                    var mb = new byte[8];
                    BitConverter.GetBytes((int)(m >> 32)).CopyTo(mb, 0);
                    BitConverter.GetBytes((uint)m).CopyTo(mb, 4);
                    return mb;
                case DecimalN: case NumericN:
                    decimal d = Math.Round(Convert.ToDecimal(v, inv), Math.Min((int)Scale, 28), MidpointRounding.AwayFromZero);
                    var bits = decimal.GetBits(d);
                    var mag = new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64);
                    for (int i = (bits[3] >> 16) & 0xFF; i < Scale; i++) mag *= 10;
                    var db = new byte[MaxLen];
                    db[0] = d < 0 ? (byte)0 : (byte)1;
                    mag.ToByteArray(isUnsigned: true).CopyTo(db, 1);
                    return db;
                case DateTimN:
                    var dt = Convert.ToDateTime(v, inv);
                    if (MaxLen == 4)
                    {
                        var sm = dt.AddSeconds(30);
                        var smb = new byte[4];
                        BitConverter.GetBytes((ushort)(sm.Date - BaseDate).Days).CopyTo(smb, 0);
                        BitConverter.GetBytes((ushort)(sm.Hour * 60 + sm.Minute)).CopyTo(smb, 2);
                        return smb;
                    }
                    int days = (dt.Date - BaseDate).Days;
                    int ticks = (int)(dt.TimeOfDay.TotalMilliseconds * 0.3 + 0.5);
                    if (ticks >= 300 * 86400) { ticks = 0; days++; }
                    var dtb = new byte[8];
                    BitConverter.GetBytes(days).CopyTo(dtb, 0);
                    BitConverter.GetBytes(ticks).CopyTo(dtb, 4);
                    return dtb;
                case DateN: return Date3(Convert.ToDateTime(v, inv));
                case TimeN: return Time(v is TimeSpan ts ? ts.Ticks : Convert.ToDateTime(v, inv).TimeOfDay.Ticks);
                case DateTime2N:
                    var d2 = Convert.ToDateTime(v, inv);
                    return Concat(Time(d2.TimeOfDay.Ticks), Date3(d2));
                case DateTimeOffsetN:
                    var dto = v is DateTimeOffset o ? o : new DateTimeOffset(Convert.ToDateTime(v, inv), TimeSpan.Zero);
                    var u = dto.UtcDateTime;
                    return Concat(Time(u.TimeOfDay.Ticks), Date3(u), BitConverter.GetBytes((short)dto.Offset.TotalMinutes));
                case Guid: return (v is System.Guid g ? g : v is byte[] gb ? new System.Guid(gb) : System.Guid.Parse(v.ToString())).ToByteArray();
                case BigVarBinary: case BigBinary: case Image:
                    return v is byte[] bytes ? bytes : v is System.Guid bg ? bg.ToByteArray() : Ansi.GetBytes(Convert.ToString(v, inv));
                default:
                    string s = v is byte[] raw ? Ansi.GetString(raw) : v is bool bo ? (bo ? "1" : "0") : Convert.ToString(v, inv);
                    return (IsUnicode ? Encoding.Unicode : Ansi).GetBytes(s);
            }
        }

        static byte[] Date3(DateTime d) { int n = (d.Date - System.DateTime.MinValue).Days; return new[] { (byte)n, (byte)(n >> 8), (byte)(n >> 16) }; }

        byte[] Time(long ticks)
        {
            for (int i = Scale; i < 7; i++) ticks /= 10;
            var b = BitConverter.GetBytes(ticks);
            Array.Resize(ref b, Scale <= 2 ? 3 : Scale <= 4 ? 4 : 5);
            return b;
        }

        static byte[] Concat(params byte[][] parts)
        {
            var ms = new MemoryStream();
            foreach (var p in parts) ms.Write(p);
            return ms.ToArray();
        }
    }
}
