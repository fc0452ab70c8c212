// A stand-in for SQL Server, for the tests on this machine: the typed parameters that SqlClient sends
// in an RPC, read into Npgsql parameters, and PostgreSQL's result sets written as COLMETADATA and ROW
// tokens of the TDS types SqlClient reads.
using System.Globalization;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn;

internal static class TdsValues
{
    /// <summary>
    /// The collation of strings: Latin1_General, case-blind (LCID 0x0409, sort id 52).
    /// </summary>
    public static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];

    /// <summary>
    /// One RPC parameter: name, status, TYPE_INFO and value. Strings go as PostgreSQL's unknown type,
    /// which takes the type of the column they meet, as SQL Server converts them.
    /// </summary>
    public static NpgsqlParameter ReadParameter(TdsReader r)
    {
        string name = r.Unicode(r.Byte());
        r.Byte();
        byte type = r.Byte();
        (NpgsqlDbType dbType, object value) = type switch
        {
            0x26 => r.Byte() switch
            {
                1 => (NpgsqlDbType.Smallint, Fixed(r, b => (short)b[0])),
                2 => (NpgsqlDbType.Smallint, Fixed(r, b => BitConverter.ToInt16(b))),
                4 => (NpgsqlDbType.Integer, Fixed(r, b => BitConverter.ToInt32(b))),
                _ => (NpgsqlDbType.Bigint, Fixed(r, b => BitConverter.ToInt64(b))),
            },
            0x68 => (NpgsqlDbType.Boolean, Sized(r, b => b[0] != 0)),
            0x6D => r.Byte() == 4
                ? (NpgsqlDbType.Real, Fixed(r, b => BitConverter.ToSingle(b)))
                : (NpgsqlDbType.Double, Fixed(r, b => BitConverter.ToDouble(b))),
            0x6A or 0x6C => (NpgsqlDbType.Numeric, ReadDecimal(r)),
            0xE7 or 0xEF or 0xA7 or 0xAF => (NpgsqlDbType.Unknown, ReadText(r, type is 0xE7 or 0xEF ? Encoding.Unicode : Encoding.Latin1)),
            0x63 or 0x23 => (NpgsqlDbType.Unknown, ReadLongText(r, type == 0x63 ? Encoding.Unicode : Encoding.Latin1)),
            0xA5 or 0xAD => (NpgsqlDbType.Bytea, r.UShort() == 0xFFFF ? ReadPlp(r) : Short(r)),
            0x24 => (NpgsqlDbType.Uuid, Sized(r, b => new Guid(b))),
            0x28 => (NpgsqlDbType.Date, Fixed(r, b => new DateTime(Number(b) * TimeSpan.TicksPerDay))),
            0x29 => (NpgsqlDbType.Time, Scaled(r, (time, _) => new TimeSpan(time))),
            0x2A => (NpgsqlDbType.Timestamp, Scaled(r, (time, date) => new DateTime(date * TimeSpan.TicksPerDay + time))),
            0x2B => (NpgsqlDbType.TimestampTz, Scaled(r, (time, date) => new DateTime(date * TimeSpan.TicksPerDay + time, DateTimeKind.Utc))),
            0x6F => (NpgsqlDbType.Timestamp, Sized(r, b => b.Length == 8
                ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b)).AddTicks(BitConverter.ToUInt32(b, 4) * TimeSpan.TicksPerSecond / 300)
                : new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2)))),
            _ => throw new NotSupportedException($"The stand-in reads no parameter of TDS type 0x{type:X2}."),
        };
        return new NpgsqlParameter(name.TrimStart('@'), dbType) { Value = value ?? DBNull.Value };
    }

    /// <summary>
    /// A value whose TYPE_INFO is one length byte.
    /// </summary>
    private static object Sized(TdsReader r, Func<byte[], object> read)
    {
        r.Byte();
        return Fixed(r, read);
    }

    /// <summary>
    /// A value after its length byte; a length of 0 is NULL.
    /// </summary>
    private static object Fixed(TdsReader r, Func<byte[], object> read)
    {
        int length = r.Byte();
        return length == 0 ? null : read(r.Bytes(length));
    }

    private static long Number(byte[] bytes)
    {
        long value = 0;
        for (int i = bytes.Length - 1; i >= 0; i--)
        {
            value = value << 8 | bytes[i];
        }
        return value;
    }

    /// <summary>
    /// TIMEN, DATETIME2N and DATETIMEOFFSETN: a scale, then the time in units of that scale and the
    /// days since 0001-01-01 (UTC for the offset form, whose two last bytes are the offset).
    /// </summary>
    private static object Scaled(TdsReader r, Func<long, long, object> make)
    {
        int scale = r.Byte();
        int length = r.Byte();
        if (length == 0)
        {
            return null;
        }
        int timeLength = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
        var bytes = r.Bytes(length);
        long time = Number(bytes[..timeLength]) * (long)Math.Pow(10, 7 - scale);
        return make(time, length > timeLength ? Number(bytes[timeLength..(timeLength + 3)]) : 0);
    }

    private static object ReadDecimal(TdsReader r)
    {
        r.Byte();
        r.Byte();
        byte scale = r.Byte();
        int length = r.Byte();
        if (length == 0)
        {
            return null;
        }
        bool positive = r.Byte() == 1;
        var bits = new byte[16];
        r.Bytes(length - 1).CopyTo(bits, 0);
        return new decimal(BitConverter.ToInt32(bits, 0), BitConverter.ToInt32(bits, 4), BitConverter.ToInt32(bits, 8), !positive, scale);
    }

    private static object ReadText(TdsReader r, Encoding encoding)
    {
        bool max = r.UShort() == 0xFFFF;
        r.Bytes(Collation.Length);
        var bytes = max ? ReadPlp(r) : Short(r);
        return bytes == null ? null : encoding.GetString(bytes);
    }

    /// <summary>
    /// NTEXT and TEXT, which SqlClient uses for statements of more than 4000 characters.
    /// </summary>
    private static object ReadLongText(TdsReader r, Encoding encoding)
    {
        r.UInt();
        r.Bytes(Collation.Length);
        int length = (int)r.UInt();
        return length < 0 ? null : encoding.GetString(r.Bytes(length));
    }

    private static byte[] Short(TdsReader r)
    {
        int length = r.UShort();
        return length == 0xFFFF ? null : r.Bytes(length);
    }

    /// <summary>
    /// A PLP value of a (max) type: its total length (all ones for NULL), then chunks up to one of length 0.
    /// </summary>
    private static byte[] ReadPlp(TdsReader r)
    {
        if (r.ULong() == ulong.MaxValue)
        {
            return null;
        }
        var bytes = new MemoryStream();
        for (uint chunk = r.UInt(); chunk > 0; chunk = r.UInt())
        {
            bytes.Write(r.Bytes((int)chunk));
        }
        return bytes.ToArray();
    }

    private enum Kind { Bit, Int2, Int4, Int8, Real, Float, Decimal, Text, Date, DateTime, Time, Guid, Binary }

    private sealed record Column(string Name, Kind Kind, int Size, byte Precision, byte Scale);

    /// <summary>
    /// Writes the result set of the reader, COLMETADATA then one ROW a row (none when only the format
    /// is asked), and answers the number of rows.
    /// </summary>
    public static long WriteResult(TdsWriter w, NpgsqlDataReader reader, bool formatOnly)
    {
        var rows = new List<object[]>();
        while (!formatOnly && reader.Read())
        {
            var row = new object[reader.FieldCount];
            reader.GetValues(row);
            rows.Add(row);
        }
        var columns = Enumerable.Range(0, reader.FieldCount).Select(i => Describe(reader.GetName(i), reader.GetDataTypeName(i), rows, i)).ToList();
        w.Byte(0x81).UShort(columns.Count);
        foreach (var column in columns)
        {
            // User type 0; flags: nullable, updatable unknown.
            w.Int(0).UShort(0x0009);
            WriteType(w, column);
            w.BVarChar(column.Name);
        }
        foreach (var row in rows)
        {
            w.Byte(0xD1);
            for (int i = 0; i < columns.Count; i++)
            {
                WriteValue(w, columns[i], row[i]);
            }
        }
        return rows.Count;
    }

    /// <summary>
    /// The TDS type of a PostgreSQL column, from its type name, e.g. "numeric(10,2)"; types with no
    /// TDS counterpart here go as text.
    /// </summary>
    private static Column Describe(string name, string typeName, List<object[]> rows, int index)
    {
        var modifiers = Regex.Match(typeName, @"\((\d+)(?:,(\d+))?\)");
        string baseName = Regex.Replace(typeName, @"\(.*?\)", "");
        Kind kind = baseName switch
        {
            "boolean" => Kind.Bit,
            "smallint" => Kind.Int2,
            "integer" => Kind.Int4,
            "bigint" => Kind.Int8,
            "real" => Kind.Real,
            "double precision" => Kind.Float,
            "numeric" or "money" => Kind.Decimal,
            "date" => Kind.Date,
            "timestamp without time zone" or "timestamp with time zone" => Kind.DateTime,
            "time without time zone" => Kind.Time,
            "uuid" => Kind.Guid,
            "bytea" => Kind.Binary,
            _ => Kind.Text,
        };
        int size = -1;
        byte precision = 38, scale = 0;
        if (kind == Kind.Text && baseName is "character varying" or "character" && modifiers.Success
            && int.Parse(modifiers.Groups[1].Value) is int length and <= 4000)
        {
            size = length;
        }
        else if (kind == Kind.Decimal && modifiers.Success)
        {
            precision = (byte)Math.Min(38, int.Parse(modifiers.Groups[1].Value));
            scale = (byte)(modifiers.Groups[2].Success ? int.Parse(modifiers.Groups[2].Value) : 0);
        }
        else if (kind == Kind.Decimal)
        {
            // Unbounded numeric: the largest scale of the values.
            scale = (byte)rows.Select(row => row[index] is decimal d ? d.Scale : 0).DefaultIfEmpty(0).Max();
        }
        return new Column(name, kind, size, precision, scale);
    }

    private static void WriteType(TdsWriter w, Column column)
    {
        _ = column.Kind switch
        {
            Kind.Bit => w.Byte(0x68).Byte(1),
            Kind.Int2 => w.Byte(0x26).Byte(2),
            Kind.Int4 => w.Byte(0x26).Byte(4),
            Kind.Int8 => w.Byte(0x26).Byte(8),
            Kind.Real => w.Byte(0x6D).Byte(4),
            Kind.Float => w.Byte(0x6D).Byte(8),
            Kind.Decimal => w.Byte(0x6A).Byte(17).Byte(column.Precision).Byte(column.Scale),
            Kind.Text => w.Byte(0xE7).UShort(column.Size < 0 ? 0xFFFF : column.Size * 2).Bytes(Collation),
            Kind.Date => w.Byte(0x28),
            Kind.DateTime => w.Byte(0x2A).Byte(7),
            Kind.Time => w.Byte(0x29).Byte(7),
            Kind.Guid => w.Byte(0x24).Byte(16),
            _ => w.Byte(0xA5).UShort(0xFFFF),
        };
    }

    private static void WriteValue(TdsWriter w, Column column, object value)
    {
        if (value is null or DBNull)
        {
            _ = column.Kind switch
            {
                Kind.Text when column.Size >= 0 => w.UShort(0xFFFF),
                Kind.Text or Kind.Binary => w.Long(-1),
                _ => w.Byte(0),
            };
            return;
        }
        _ = column.Kind switch
        {
            Kind.Bit => w.Byte(1).Byte((byte)((bool)value ? 1 : 0)),
            Kind.Int2 => w.Byte(2).UShort(Convert.ToInt16(value)),
            Kind.Int4 => w.Byte(4).Int(Convert.ToInt32(value)),
            Kind.Int8 => w.Byte(8).Long(Convert.ToInt64(value)),
            Kind.Real => w.Byte(4).Int(BitConverter.SingleToInt32Bits(Convert.ToSingle(value))),
            Kind.Float => w.Byte(8).Long(BitConverter.DoubleToInt64Bits(Convert.ToDouble(value))),
            Kind.Decimal => WriteDecimal(w, Convert.ToDecimal(value), column.Scale),
            Kind.Text => WriteText(w, column, Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture))),
            Kind.Date => w.Byte(3).Bytes(BitConverter.GetBytes(Ticks(value) / TimeSpan.TicksPerDay).AsSpan(0, 3)),
            Kind.DateTime => w.Byte(8).Bytes(BitConverter.GetBytes(Ticks(value) % TimeSpan.TicksPerDay).AsSpan(0, 5))
                .Bytes(BitConverter.GetBytes(Ticks(value) / TimeSpan.TicksPerDay).AsSpan(0, 3)),
            Kind.Time => w.Byte(5).Bytes(BitConverter.GetBytes(Ticks(value)).AsSpan(0, 5)),
            Kind.Guid => w.Byte(16).Bytes(((Guid)value).ToByteArray()),
            _ => WriteText(w, column, (byte[])value),
        };
    }

    private static long Ticks(object value) => value switch
    {
        DateTime d => d.Ticks,
        DateOnly d => d.DayNumber * TimeSpan.TicksPerDay,
        TimeSpan t => t.Ticks,
        TimeOnly t => t.Ticks,
        _ => throw new InvalidCastException($"The stand-in sends no date or time from {value.GetType()}."),
    };

    /// <summary>
    /// DECIMALN: length 17, the sign (1 positive), then the digits at the column's scale as a 128-bit integer.
    /// </summary>
    private static TdsWriter WriteDecimal(TdsWriter w, decimal value, int scale)
    {
        var digits = BigInteger.Parse(Math.Abs(value).ToString("F" + scale, CultureInfo.InvariantCulture).Replace(".", ""));
        var bytes = new byte[16];
        digits.TryWriteBytes(bytes, out _, isUnsigned: true);
        return w.Byte(17).Byte((byte)(value >= 0 ? 1 : 0)).Bytes(bytes);
    }

    /// <summary>
    /// A string or binary value: after its two-byte length, or for a (max) column as PLP in one chunk.
    /// </summary>
    private static TdsWriter WriteText(TdsWriter w, Column column, byte[] bytes)
    {
        if (column.Size >= 0)
        {
            return w.UShort(bytes.Length).Bytes(bytes);
        }
        w.Long(bytes.Length);
        if (bytes.Length > 0)
        {
            w.Int(bytes.Length).Bytes(bytes);
        }
        return w.Int(0);
    }
}
