/*
 * Resolves PostgreSQL type mappings by CLR type, by database type name, or by both. The
 * constructor builds the range mappings on top of scalar field mappings. It then fills a
 * case-insensitive name table and an exact CLR-type table, which the base TypeMapper receives
 * through GetClrTypeMappings and GetDbTypeMappings. Each FindMapping overload handles its special
 * cases before deferring to the base: strings and byte arrays by CLR type, names ending in [] as
 * arrays, and string values bound to char-typed mappings. When a lookup still fails, arrays are
 * built on demand from their element mapping, so nested names like integer[][] also resolve.
 */
using NpgsqlTypes;
using RalmeLia.Commons;
using RalmeLia.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Text.Json;

using System.Net.NetworkInformation;
using System.Numerics;

using System.Data.Common;

using System.Net.Security;

namespace RalmeLia.Data.PostgreSql
{
  //
  // Summary:
  //     Provides information about the database's mapping and configuration for Npgsql-specific
  //     features.
  public class PostgreSqlTypeMapper : TypeMapper
  {
    /// <summary>
    /// Reached only through the text name. By CLR type, FindMapping(Type) sends strings to
    /// _internaleString, and the CLR table lists them under _varchar.
    /// </summary>
    private readonly PostgreSqlStringTypeMapping _text = new PostgreSqlStringTypeMapping("text", NpgsqlDbType.Text);

    /// <summary>
    /// A plain StringTypeMapping with DbType.String rather than an Npgsql-typed mapping. It serves
    /// character varying, varchar and name, the string entry in the CLR table, and every array
    /// element whose name starts with character.
    /// </summary>
    private readonly StringTypeMapping _varchar = new StringTypeMapping("character varying", DbType.String);

    /// <summary>
    /// Registered under both char and character; its NpgsqlDbType is Varchar.
    /// </summary>
    private readonly PostgreSqlCharTypeMapping _char = new PostgreSqlCharTypeMapping("character", NpgsqlDbType.Varchar);

    /// <summary>
    /// Serves the char(1) and character(1) names and the char CLR type.
    /// </summary>
    private readonly PostgreSqlStringTypeMapping _singleChar = new PostgreSqlStringTypeMapping("character(1)", NpgsqlDbType.Varchar);

    /// <summary>
    /// Same settings as _singleChar but a separate instance. It is returned only by
    /// FindMapping(Type, string) when a string value targets a name whose mapping has a char
    /// ClrType.
    /// </summary>
    private readonly PostgreSqlStringTypeMapping _stringAsSingleChar = new PostgreSqlStringTypeMapping("character(1)", NpgsqlDbType.Varchar);

    private readonly PostgreSqlStringTypeMapping _xml = new PostgreSqlStringTypeMapping("xml", NpgsqlDbType.Xml);

    private readonly PostgreSqlStringTypeMapping _ciText = new PostgreSqlStringTypeMapping("citext", NpgsqlDbType.Citext);

    /// <summary>
    /// A string mapping sent as NpgsqlDbType.Abstime, reachable only by the abstime name.
    /// </summary>
    private readonly PostgreSqlStringTypeMapping _abstime = new PostgreSqlStringTypeMapping("abstime", NpgsqlDbType.Abstime);

    private readonly PostgreSqlStringTypeMapping _unknowString = new PostgreSqlStringTypeMapping("unknownstring", NpgsqlDbType.Unknown);

    /// <summary>
    /// Returned by FindMapping(Type) for the string CLR type, ahead of the _varchar entry in the
    /// CLR table.
    /// </summary>
    private readonly PostgreSqlIntenalStringTypeMapping _internaleString = new PostgreSqlIntenalStringTypeMapping();

    /// <summary>
    /// The six range mappings wrap an element mapping held in another field. C# field initializers
    /// cannot read other instance fields, so these are assigned in the constructor.
    /// </summary>
    private readonly PostgreSqlRangeTypeMapping _int4range;

    private readonly PostgreSqlRangeTypeMapping _int8range;

    private readonly PostgreSqlRangeTypeMapping _numrange;

    private readonly PostgreSqlRangeTypeMapping _tsrange;

    private readonly PostgreSqlRangeTypeMapping _tstzrange;

    private readonly PostgreSqlRangeTypeMapping _daterange;

    private readonly Dictionary<string, TypeMapping> _dbTypeMappings;

    /// <summary>
    /// Exact-type table: a TryGetValue on it matches only the very type used as a key, so
    /// Dictionary&lt;string, string&gt; does not hit the IDictionary&lt;string, string&gt; entry.
    /// </summary>
    private readonly Dictionary<Type, TypeMapping> _clrTypeMappings;

    //
    // Summary:
    //     Represents the JSON data type in the database.
    private readonly PostgreSqlJsonTypeMapping _json = new PostgreSqlJsonTypeMapping("json", NpgsqlDbType.Json, typeof(string));

    //
    // Summary:
    //     Represents the Jsonb data type in the database.
    private readonly PostgreSqlJsonTypeMapping _jsonb = new PostgreSqlJsonTypeMapping("jsonb", NpgsqlDbType.Jsonb, typeof(string));

    //
    // Summary:
    //     Represents the Jsonb data type in the database.
    private readonly PostgreSqlJsonTypeMapping _jsonbDocument = new PostgreSqlJsonTypeMapping("jsonb", NpgsqlDbType.Jsonb, typeof(JsonDocument));

    /// <summary>
    /// JsonDocument and JsonElement values map to jsonb through the CLR table, while the jsonb name
    /// itself gives the string-typed _jsonb.
    /// </summary>
    private readonly PostgreSqlJsonTypeMapping _jsonbElement = new PostgreSqlJsonTypeMapping("jsonb", NpgsqlDbType.Jsonb, typeof(JsonElement));

    // Summary:
    //     Represents the Bytea data type in the database.
    private readonly PostgreSqlByteArrayTypeMapping _bytea = new PostgreSqlByteArrayTypeMapping("bytea", DbType.Binary);

    //
    // Summary:
    //     Represents the Double Precision number data type in the database.
    private readonly PostgreSqlDoubleTypeMapping _double = new PostgreSqlDoubleTypeMapping("float");

    //
    // Summary:
    //     Represents the Real number data type in the database.
    private readonly PostgreSqlFloatTypeMapping _real = new PostgreSqlFloatTypeMapping("real");

    //
    // Summary:
    //     Represents the Integer number data type in the database.
    private readonly PostgreSqlIntTypeMapping _int = new PostgreSqlIntTypeMapping("integer", DbType.Int32);

    //
    // Summary:
    //     Represents the Bigint number data type in the database.
    private readonly LongTypeMapping _long = new LongTypeMapping("bigint", DbType.Int64);

    //
    // Summary:
    //     Represents the Small Int number data type in the database.
    private readonly PostgreSqlShortTypeMapping _short = new PostgreSqlShortTypeMapping("smallint", DbType.Int16);

    //
    // Summary:
    //     Represents the Tiniint number data type in the database.
    private readonly PostgreSqlByteTypeMapping _byte = new PostgreSqlByteTypeMapping("tinyint", DbType.Byte);

    //
    // Summary:
    //     Represents the Numeric number data type in the database.
    private readonly DecimalTypeMapping _decimal = new DecimalTypeMapping("decimal(18, 2)", DbType.Decimal);

    //
    // Summary:
    //     Represents the Double Precision number data type in the database.
    private readonly PostgreSqlDoubleTypeMapping _doubleprecision = new PostgreSqlDoubleTypeMapping("double precision");

    /// <summary>
    /// xid, oid, cid, regtype and lo all use PostgreSqlUIntTypeMapping, so their CLR type is uint;
    /// lo is sent as NpgsqlDbType.Oid.
    /// </summary>
    private readonly PostgreSqlUIntTypeMapping _xid = new PostgreSqlUIntTypeMapping("xid", NpgsqlDbType.Xid);

    private readonly PostgreSqlUIntTypeMapping _oid = new PostgreSqlUIntTypeMapping("oid", NpgsqlDbType.Oid);

    private readonly PostgreSqlUIntTypeMapping _cid = new PostgreSqlUIntTypeMapping("cid", NpgsqlDbType.Cid);

    private readonly PostgreSqlUIntTypeMapping _regtype = new PostgreSqlUIntTypeMapping("regtype", NpgsqlDbType.Regtype);

    private readonly PostgreSqlUIntTypeMapping _lo = new PostgreSqlUIntTypeMapping("lo", NpgsqlDbType.Oid);

    //
    // Summary:
    //     Represents the Date data type in the database.
    private readonly PostgreSqlDateTimeTypeMapping _date = new PostgreSqlDateTimeTypeMapping("date", NpgsqlDbType.Date);

    //
    // Summary:
    //     Represents the Datetime data type in the database.
    private readonly PostgreSqlDateTimeTypeMapping _timeStampWithTimezone = new PostgreSqlDateTimeTypeMapping("timestamp with time zone", NpgsqlDbType.TimestampTz);

    //
    // Summary:
    //     Represents the Datetime data type in the database.
    private readonly PostgreSqlDateTimeTypeMapping _timeStampWithoutTimezone = new PostgreSqlDateTimeTypeMapping("timestamp without time zone", NpgsqlDbType.Timestamp);

    //
    // Summary:
    //     Represents the DateTimeOffset data type in the database.
    private readonly PostgreSqlDateTimeOffsetTypeMapping _dateTimeoffset = new PostgreSqlDateTimeOffsetTypeMapping("timestamp with time zone", DbType.DateTimeOffset);

    //
    // Summary:
    //     Represents the Time data type in the database.
    private readonly PostgreSqlTimeTypeMapping _time = new PostgreSqlTimeTypeMapping("time without time zone");

    /// <summary>
    /// time with time zone has its own mapping, while TimeSpan in the CLR table resolves to _time,
    /// the zone-less one.
    /// </summary>
    private readonly PostgreSqlTimeTzTypeMapping _timeTz = new PostgreSqlTimeTzTypeMapping("time with time zone");

    //
    // Summary:
    //     Represents the Interval data type in the database.
    private readonly PostgreSqlIntervalTypeMapping _interval = new PostgreSqlIntervalTypeMapping();

    //
    // Summary:
    //     Represents the GUID/uuid data type in the database.
    private readonly GuidTypeMapping _uuid = new GuidTypeMapping("uuid", DbType.Guid);

    //
    // Summary:
    //     Represents the varbit data type in the database. This type contains a variant
    //     of the PostgreSQL "bit varying" data type, which is used to store fixed or variable-length
    //     bit strings (sequences of 1s and 0s). Note that these correspond to bit strings,
    //     and not to the byte strings used by the varbinary data type.
    private readonly PostgreSqlVarbitTypeMapping _varbit = new PostgreSqlVarbitTypeMapping("varbit", typeof(BitArray));

    /// <summary>
    /// bit keeps its own mapping, while varbit and bit varying share _varbit, which is also the
    /// BitArray entry.
    /// </summary>
    private readonly PostgreSqlBitTypeMapping _bit = new PostgreSqlBitTypeMapping();

    /// <summary>
    /// cidr is matched from ValueTuple&lt;IPAddress, int&gt; in the CLR table, and inet from
    /// IPAddress.
    /// </summary>
    private readonly PostgreSqlCidrTypeMapping _cidr = new PostgreSqlCidrTypeMapping();

    //
    // Summary:
    //     Represents the macaddr data type in the database.
    private readonly PostgreSqlMacaddrTypeMapping _macaddr = new PostgreSqlMacaddrTypeMapping();

    /// <summary>
    /// macaddr8 is reachable by name only; PhysicalAddress values map to _macaddr.
    /// </summary>
    private readonly PostgreSqlMacaddr8TypeMapping _macaddr8 = new PostgreSqlMacaddr8TypeMapping();

    //
    // Summary:
    //     Represents the inet data type in the database.
    private readonly PostgreSqlInetTypeMapping _inet = new PostgreSqlInetTypeMapping();

    //
    // Summary:
    //     Represents the tid data type in the database.
    private readonly PostgreSqlTidTypeMapping _tid = new PostgreSqlTidTypeMapping();

    //
    // Summary:
    //     Represents the point data type in the database.
    private readonly PostgreSqlPointTypeMapping _point = new PostgreSqlPointTypeMapping();

    private readonly PostgreSqlLineTypeMapping _line = new PostgreSqlLineTypeMapping();

    //
    // Summary:
    //     Represents the lseg data type in the database.
    private readonly PostgreSqlLineSegmentTypeMapping _lseg = new PostgreSqlLineSegmentTypeMapping();

    //
    // Summary:
    //     Represents the path data type in the database.
    private readonly PostgreSqlPathTypeMapping _path = new PostgreSqlPathTypeMapping();

    //
    // Summary:
    //     Represents the polygon data type in the database.
    private readonly PostgreSqlPolygonTypeMapping _polygon = new PostgreSqlPolygonTypeMapping();

    //
    // Summary:
    //     Represents the circle data type in the database.
    private readonly PostgreSqlCircleTypeMapping _circle = new PostgreSqlCircleTypeMapping();

    //
    // Summary:
    //     Represents the box data type in the database.
    private readonly PostgreSqlBoxTypeMapping _box = new PostgreSqlBoxTypeMapping();

    //
    // Summary:
    //     Represents the tsquery data type in the database.
    private readonly PostgreSqlTsQueryTypeMapping _tsquery = new PostgreSqlTsQueryTypeMapping();

    /// <summary>
    /// Registered under the regconfig name.
    /// </summary>
    private readonly PostgreSqlReconfigTypeMapping _reconfig = new PostgreSqlReconfigTypeMapping();

    //
    // Summary:
    //     Represents the hstore data type in the database.
    private readonly PostgreSqlHstoreTypeMapping _hstore = new PostgreSqlHstoreTypeMapping("hstore", typeof(IDictionary<string, string>), null, true);

    //
    // Summary:
    //     Represents the tsvector data type in the database.
    private readonly PostgreSqlTsVectorTypeMapping _tsvector = new PostgreSqlTsVectorTypeMapping("tsvector");

    /// <summary>
    /// Also the CLR-table entry for short[].
    /// </summary>
    private readonly PostgreSqlInt2VectorTypeMapping _int2Vector = new PostgreSqlInt2VectorTypeMapping();

    private readonly PostgreSqlOidVectorTypeMapping _oidVector = new PostgreSqlOidVectorTypeMapping();

    /// <summary>
    /// Matched by the pg_lsn name and from NpgsqlLogSequenceNumber.
    /// </summary>
    private readonly PostgreSqlPglsnTypeMapping _pglsn = new PostgreSqlPglsnTypeMapping();

    /// <summary>
    /// Matched by the boolean name and by the bool CLR type.
    /// </summary>
    private readonly PostgreSqlBoolTypeMapping _bool = new PostgreSqlBoolTypeMapping("boolean", typeof(bool));

    /// <summary>
    /// Catch-all object entry in the CLR table; it has no name key.
    /// </summary>
    private readonly PostgreSqlObjectTypeMapping _object = new PostgreSqlObjectTypeMapping("object", typeof(object), DbType.Object);

    public PostgreSqlTypeMapper(IDataContextOptions options)
      : base(options)
    {
      // Each range takes its element mapping as the third argument, e.g. int4range wraps _int. The
      // three DateTime ranges share the CLR type NpgsqlRange<DateTime>, so only _tsrange is keyed
      // under it in the CLR table.
      _int4range = new PostgreSqlRangeTypeMapping("int4range", typeof(NpgsqlRange<int>), _int);
      _int8range = new PostgreSqlRangeTypeMapping("int8range", typeof(NpgsqlRange<long>), _long);
      _numrange = new PostgreSqlRangeTypeMapping("numrange", typeof(NpgsqlRange<decimal>), _decimal);
      _tsrange = new PostgreSqlRangeTypeMapping("tsrange", typeof(NpgsqlRange<DateTime>), _timeStampWithoutTimezone);
      _tstzrange = new PostgreSqlRangeTypeMapping("tstzrange", typeof(NpgsqlRange<DateTime>), _timeStampWithTimezone);
      _daterange = new PostgreSqlRangeTypeMapping("daterange", typeof(NpgsqlRange<DateTime>), _date);
      // Keys compare with OrdinalIgnoreCase, so TIMESTAMPTZ finds _timeStampWithTimezone. Many
      // keys are aliases of one mapping: numeric, dec, decimal, money and smallmoney all give
      // _decimal, whose store name is decimal(18, 2). Keys are literal, so sized names such as
      // varchar(50) have no entry here.
      _dbTypeMappings = new Dictionary<string, TypeMapping>(StringComparer.OrdinalIgnoreCase)
      {
        {
          "char",
          _char
        },
        {
          "char(1)",
          _singleChar
        },
        {
          "character varying",
          _varchar
        },
        {
          "character",
          _char
        },
        {
          "character(1)",
          _singleChar
        },
        {
          "varchar",
          _varchar
        },
        {
          "text",
          _text
        },
        {
          "citext",
          _ciText
        },
        {
          "xml",
          _xml
        },
        {
          "name",
          _varchar
        },
        {
          "unknowstring",
          _unknowString
        },
        {
          "bigint",
          _long
        },
        {
          "dec",
          _decimal
        },
        {
          "decimal",
          _decimal
        },
        {
          "double precision",
          _doubleprecision
        },
        {
          "float",
          _double
        },
        {
          "integer",
          _int
        },
        {
          "numeric",
          _decimal
        },
        {
          "money",
          _decimal
        },
        {
          "tinyint",
          _byte
        },
        {
          "real",
          _real
        },
        {
          "smallint",
          _short
        },
        {
          "smallmoney",
          _decimal
        },
        {
          "abstime",
          _abstime
        },
        {
          "date",
          _date
        },
        {
          "timestamptz",
          _timeStampWithTimezone
        },
        {
          "timestamp with time zone",
          _timeStampWithTimezone
        },
        {
          "timestamp",
          _timeStampWithoutTimezone
        },
        {
          "timestamp without time zone",
          _timeStampWithoutTimezone
        },
        {
          "datetimeoffset",
          _dateTimeoffset
        },
        {
          "time",
          _time
        },
        {
          "time without time zone",
          _time
        },
        {
          "time with time zone",
          _timeTz
        },
        {
          "interval",
          _interval
        },
        {
          "bytea",
          _bytea
        },
        {
          "bit",
          _bit
        },
        {
          "varbit",
          _varbit
        },
        {
          "bit varying",
          _varbit
        },
        {
          "json",
          _json
        },
        {
          "jsonb",
          _jsonb
        },
        {
          "regconfig",
          _reconfig
        },
        {
          "uuid",
          _uuid
        },
        {
          "boolean",
          _bool
        },
        {
          "inet",
          _inet
        },
        {
          "macaddr",
          _macaddr
        },
        {
          "macaddr8",
          _macaddr8
        },
        {
          "cidr",
          _cidr
        },
        {
          "point",
          _point
        },
        {
          "box",
          _box
        },
        {
          "line",
          _line
        },
        {
          "lseg",
          _lseg
        },
        {
          "polygon",
          _polygon
        },
        {
          "circle",
          _circle
        },
        {
          "path",
          _path
        },
        {
          "xid",
          _xid
        },
        {
          "cid",
          _cid
        },
        {
          "lo",
          _lo
        },
        {
          "oid",
          _oid
        },
        {
          "tid",
          _tid
        },
        {
          "regtype",
          _regtype
        },
        {
          "hstore",
          _hstore
        },
        {
          "tsvector",
          _tsvector
        },
        {
          "tsquery",
          _tsquery
        },
        {
          "int2vector",
          _int2Vector
        },
        {
          "oidvector",
          _oidVector
        },
        {
          "pg_lsn",
          _pglsn
        },
        {
          "int4range",
          _int4range
        },
        {
          "int8range",
          _int8range
        },
        {
          "numrange",
          _numrange
        },
        {
          "tsrange",
          _tsrange
        },
        {
          "tstzrange",
          _tstzrange
        },
        {
          "daterange",
          _daterange
        }
      };
      // Keys are matched by Type equality with the default comparer. ulong, uint and ushort get
      // mappings created inline rather than held in fields. DateTime maps to timestamp without
      // time zone and TimeSpan to time, not interval. string appears here as _varchar, although
      // FindMapping(Type) intercepts it first.
      _clrTypeMappings = new Dictionary<Type, TypeMapping>
      {
        {
          typeof(char),
          _singleChar
        },
        {
          typeof(string),
          _varchar
        },
        {
          typeof(byte),
          _byte
        },
        {
          typeof(int),
          _int
        },
        {
          typeof(long),
          _long
        },
        {
          typeof(double),
          _double
        },
        {
          typeof(short),
          _short
        },
        {
          typeof(float),
          _real
        },
        {
          typeof(decimal),
          _decimal
        },
        {
          typeof(ulong),
          new ULongTypeMapping("ulong")
        },
        {
          typeof(uint),
          new UIntTypeMapping("uint")
        },
        {
          typeof(ushort),
          new UShortTypeMapping("ushort")
        },
        {
          typeof(byte[]),
          _bytea
        },
        {
          typeof(Guid),
          _uuid
        },
        {
          typeof(bool),
          _bool
        },
        {
          typeof(short[]),
          _int2Vector
        },
        {
          typeof(TimeSpan),
          _time
        },
        {
          typeof(DateTimeOffset),
          _dateTimeoffset
        },
        {
          typeof(DateTime),
          _timeStampWithoutTimezone
        },
        {
          typeof(Enum),
          _int
        },
        {
          typeof(IDictionary<string, string>),
          _hstore
        },
        {
          typeof(object),
          _object
        },
        {
          typeof(BitArray),
          _varbit
        },
        {
          typeof(JsonDocument),
          _jsonbDocument
        },
        {
          typeof(JsonElement),
          _jsonbElement
        },
        {
          typeof(PhysicalAddress),
          _macaddr
        },
        {
          typeof(IPAddress),
          _inet
        },
        {
          typeof(ValueTuple<IPAddress, int>),
          _cidr
        },
        {
          typeof(NpgsqlTid),
          _tid
        },
        {
          typeof(NpgsqlPoint),
          _point
        },
        {
          typeof(NpgsqlBox),
          _box
        },
        {
          typeof(NpgsqlLine),
          _line
        },
        {
          typeof(NpgsqlLSeg),
          _lseg
        },
        {
          typeof(NpgsqlPath),
          _path
        },
        {
          typeof(NpgsqlPolygon),
          _polygon
        },
        {
          typeof(NpgsqlCircle),
          _circle
        },
        {
          typeof(NpgsqlRange<int>),
          _int4range
        },
        {
          typeof(NpgsqlRange<long>),
          _int8range
        },
        {
          typeof(NpgsqlRange<decimal>),
          _numrange
        },
        {
          typeof(NpgsqlRange<DateTime>),
          _tsrange
        },
        {
          typeof(NpgsqlTsQuery),
          _tsquery
        },
        {
          typeof(NpgsqlTsVector),
          _tsvector
        },
        {
          typeof(NpgsqlLogSequenceNumber),
          _pglsn
        }
      };
    }

    /// <summary>
    /// These two overrides expose the constructor's tables to the base TypeMapper, returning the
    /// same instances on every call.
    /// </summary>
    protected override IReadOnlyDictionary<Type, TypeMapping> GetClrTypeMappings()
    {
      return _clrTypeMappings;
    }

    protected override IReadOnlyDictionary<string, TypeMapping> GetDbTypeMappings()
    {
      return _dbTypeMappings;
    }

    /// <summary>
    /// The type first passes through TypeHelper's nullable and enum unwrapping. After that, string
    /// always yields _internaleString and byte[] always yields _bytea without consulting the base;
    /// every other type goes to base.FindMapping.
    /// </summary>
    public override TypeMapping FindMapping(Type clrType)
    {
      Check.NotNull(clrType, "clrType");
      clrType = TypeHelper.UnwrapEnumType(TypeHelper.UnwrapNullableType(clrType));
      TypeMapping typeMapping = ((!(clrType == typeof(string))) ? (clrType == typeof(byte[])
        ? _bytea
        : base.FindMapping(clrType)) : _internaleString);
      // DBNull gets TypeMapping.NullMapping only when the base found nothing for it.
      if (typeMapping == null && clrType == typeof(DBNull))
      {
        return TypeMapping.NullMapping;
      }

      if (typeMapping == null)
      {
        // Last resort for array types, e.g. Guid[] builds an array mapping around _uuid.
        // Non-arrays and unknown element types leave the result null.
        typeMapping = FindArrayMapping(clrType);
      }

      return typeMapping;
    }

    /// <summary>
    /// Array names are tried first, and recursively: integer[][] strips to integer[], which strips
    /// to integer, giving an array mapping around an array mapping around _int. If the array path
    /// gives null or the name has no [] suffix, the base resolves the whole name; blank names go
    /// straight to the base.
    /// </summary>
    public override TypeMapping FindMapping(string dbTypeName)
    {
      TypeMapping typeMapping = null;
      if (!string.IsNullOrWhiteSpace(dbTypeName) && dbTypeName.EndsWith("[]"))
      {
        typeMapping = FindArrayMapping(dbTypeName);
      }

      if (typeMapping == null)
      {
        typeMapping = base.FindMapping(dbTypeName);
      }

      return typeMapping;
    }

    /// <summary>
    /// The type name takes priority, and the CLR type is used only when the name is blank or does
    /// not resolve. If the name resolves to a mapping whose ClrType is char but the value type is
    /// string, _stringAsSingleChar is returned instead.
    /// </summary>
    public override TypeMapping FindMapping(Type clrType, string dbTypeName)
    {
      TypeMapping typeMapping = null;
      if (!string.IsNullOrWhiteSpace(dbTypeName))
      {
        typeMapping = FindMapping(dbTypeName);
        if (typeMapping != null && typeMapping.ClrType != null && typeMapping.ClrType == typeof(char) && clrType == typeof(string))
        {
          return _stringAsSingleChar;
        }
      }

      return typeMapping ?? FindMapping(clrType);
    }

    /// <summary>
    /// Strips the trailing [] and resolves the element name. Element names beginning with
    /// character, in any letter case, use _varchar directly, so character(10)[] and character
    /// varying(50)[] get _varchar although those sized names are not keys in the name table. A new
    /// mapping object is built on each call, and null means the element was unknown.
    /// </summary>
    private TypeMapping FindArrayMapping(string dbTypeName)
    {
      var elementTypeName = dbTypeName.Substring(0, dbTypeName.Length - 2);
      var elementMapping = ((!elementTypeName.StartsWith("character", StringComparison.OrdinalIgnoreCase)) ? FindMapping(elementTypeName) : _varchar);
      if (elementMapping != null)
      {
        return new PostgreSqlArrayListTypeMapping(dbTypeName, elementMapping);
      }

      return null;
    }

    /// <summary>
    /// Only real CLR arrays qualify. The element type must be an exact key of _clrTypeMappings,
    /// read directly rather than through FindMapping. So string[] gets _varchar elements, not
    /// _internaleString, and int[][] returns null because int[] is not a key.
    /// </summary>
    private TypeMapping FindArrayMapping(Type clrType)
    {
      if (clrType == null || !clrType.IsArray)
      {
        return null;
      }

      Type elementType = clrType.GetElementType();
      TypeMapping value;
      if (_clrTypeMappings.TryGetValue(elementType, out value))
      {
        // The array mapping's name is the element mapping's DbTypeName with [] appended.
        return new PostgreSqlArrayListTypeMapping(value.DbTypeName + "[]", value);
      }

      return null;
    }
  }
}
