/*
 * Type mapper for HANA over ODBC. It holds one shared mapping instance per column kind and exposes
 * them through two tables: one keyed case-insensitively by database type name, and one keyed by
 * CLR type. The base TypeMapper receives both tables through the overridden getters. FindMapping
 * answers string and byte[] directly, with unbounded nvarchar and varbinary. The StringMapper and
 * ByteArrayMapper build sized mappings on demand. ValidateTypeName rejects names held in a
 * disallowed set, which starts empty.
 */
using System;
using RalmeLia.Commons;
using System.Collections.Generic;
using System.Data;

namespace RalmeLia.Data.Odbc;

/// <summary>
/// ODBC Hana的类型映射关系
/// <para>https://help.sap.com/docs/HANA_CLIENT_WINDOWS_AND_ODBC/f1b440ded6144a54ada97ff95dac7adf/29a829d2068c477d82715615fb67a47d.html</para>
/// </summary>
public class OdbcHanaTypeMapper : TypeMapper
{
    protected Dictionary<string, TypeMapping> _dbTypeMappings;
    protected Dictionary<Type, TypeMapping> _clrTypeMappings;
    protected HashSet<string> _disallowedMappings;

    public OdbcHanaTypeMapper(IDataContextOptions options) : base(options)
    {
        // Field initializers run before the constructor body, so the mapping fields declared
        // further down are already set here. Several names share one instance; for example,
        // timestamp and seconddate both return _datetime, whose own name is datetime.
        _dbTypeMappings = new Dictionary<string, TypeMapping>(StringComparer.OrdinalIgnoreCase)
        {
            //布尔
            {"boolean", _bool },
            //日期时间映射
            {"date", _date },
            {"time", _time },
            {"timestamp", _datetime },
            {"seconddate", _datetime },
            //整型
            {"tinyint", _byte },
            {"smallint", _short },
            {"int", _int },
            {"integer", _int },
            {"bigint", _long },
            //浮点数
            {"smalldecimal", _decimal },
            {"decimal", _decimal },
            {"real", _float },
            {"double", _double },
            //字符串
            {"char", _char },
            {"nchar", _fixedLengthUnicodeString },
            {"varchar", _variableLengthAnsiString },
            {"nvarchar", _variableLengthUnicodeString },
            {"alphanum", _longVariableLengthAnsiString },
            {"shorttext",  _fixedLengthAnsiString},
            //Binary和二进制对象
            {"varbinary", _fixedLengthBinary },
            {"blob", _blob },
            {"clob", _variableLengthAnsiString },
            {"nclob", _variableLengthUnicodeString },
            {"text", _longVariableLengthAnsiString },
        };
        // Keys match exact types only. string and byte[] are absent because FindMapping returns
        // their mappings before reaching the base lookup.
        _clrTypeMappings = new Dictionary<Type, TypeMapping>()
        {
            //整型
            { typeof (int), _int },
            { typeof (long), _long },
            { typeof (DateTime), _datetime },
            //布尔
            { typeof (bool), _bool },
            { typeof (byte), _byte },
            { typeof (double), _double },
            { typeof (float), _float },
            { typeof (DateTimeOffset), _datetimeoffset },
            { typeof (short), _short },
            { typeof (decimal), _decimal },
            { typeof (TimeSpan), _time },
            { typeof (char), _char }
        };
        // While this set is empty, ValidateTypeName accepts every name. Because the field is
        // protected, a derived class can add entries.
        _disallowedMappings = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        // The factory names each sized mapping with its size, so 16 gives varbinary(16).
        // ReBuildDbTypeName returns such a name unchanged because it already contains a
        // parenthesis.
        ByteArrayMapper = new ByteArrayTypeMapper(
            8000,
            _unboundedBinary,
            _unboundedBinary,
            _keyBinary,
            size => new OdbcHanaByteArrayTypeMapping("varbinary(" + size + ")", DbType.Binary, size));

        // The ANSI factory builds varchar(n) with DbType.AnsiString, and the Unicode factory
        // builds nvarchar(n) with a null DbType. The 8000 and 4000 passed here match the caps that
        // OdbcHanaStringTypeMapping applies.
        StringMapper = new StringTypeMapper(
            8000,
            _unboundedAnsiString,
            _unboundedAnsiString,
            _keyAnsiString,
            size => new OdbcHanaStringTypeMapping("varchar(" + size + ")", DbType.AnsiString, false, size),
            4000,
            _unboundedUnicodeString,
            _unboundedUnicodeString,
            _keyUnicodeString,
            size => new OdbcHanaStringTypeMapping("nvarchar(" + size + ")", null, true, size));
    }

    /// <summary>
    /// This is the mapping FindMapping returns for every CLR string, so strings default to Unicode
    /// rather than varchar.
    /// </summary>
    private readonly OdbcHanaStringTypeMapping _unboundedUnicodeString = new("nvarchar", null, true);
    private readonly OdbcHanaStringTypeMapping _keyUnicodeString = new("nvarchar", null, true, 450);

    public override IByteArrayTypeMapper ByteArrayMapper { get; }
    public override IStringTypeMapper StringMapper { get; }

    private readonly OdbcHanaStringTypeMapping _unboundedAnsiString = new("varchar", DbType.AnsiString);
    private readonly OdbcHanaStringTypeMapping _keyAnsiString = new("varchar", DbType.AnsiString, size: 900);

    private readonly OdbcHanaByteArrayTypeMapping _unboundedBinary = new("varbinary", DbType.Binary);
    /// <summary>
    /// The key name already carries (900), so ReBuildDbTypeName keeps it. The unbounded varbinary
    /// instead gets the value's length appended.
    /// </summary>
    private readonly OdbcHanaByteArrayTypeMapping _keyBinary = new("varbinary(900)", DbType.Binary, 900);

    /* Support string and binary as alternative CLOB/BLOB */
    private readonly OdbcHanaBlobTypeMapping _blob = new("blob");

    private readonly IntTypeMapping _int = new("int", DbType.Int32);
    private readonly LongTypeMapping _long = new("bigint", DbType.Int64);
    private readonly ShortTypeMapping _short = new("smallint", DbType.Int16);
    private readonly ByteTypeMapping _byte = new("tinyint", DbType.Byte);
    private readonly BoolTypeMapping _bool = new("boolean", DbType.Boolean);
    private readonly OdbcCharTypeMapping _char = new("char", DbType.AnsiString);
    private readonly OdbcHanaStringTypeMapping _fixedLengthUnicodeString = new("nchar", DbType.String, true);
    private readonly OdbcHanaStringTypeMapping _variableLengthUnicodeString = new("nvarchar", null, true);
    private readonly OdbcHanaStringTypeMapping _fixedLengthAnsiString = new("char", DbType.AnsiString);
    private readonly OdbcHanaStringTypeMapping _variableLengthAnsiString = new("varchar", DbType.AnsiString);
    private readonly OdbcLongStringTypeMapping _longVariableLengthAnsiString = new("long varchar", DbType.AnsiString);
    private readonly OdbcHanaByteArrayTypeMapping _fixedLengthBinary = new("binary", DbType.Binary);
    private readonly OdbcHanaDateTimeTypeMapping _date = new("date", DbType.Date);
    private readonly OdbcHanaDateTimeTypeMapping _datetime = new("datetime", DbType.DateTime);
    private readonly OdbcFloatTypeMapping _float = new("float", DbType.Single);
    private readonly OdbcDoubleTypeMapping _double = new("double", DbType.Double);
    private readonly OdbcDateTimeOffsetTypeMapping _datetimeoffset = new("datetimeoffset", DbType.DateTimeOffset);
    private readonly DecimalTypeMapping _decimal = new("decimal", DbType.Decimal);
    private readonly OdbcTimeSpanTypeMapping _time = new("time", DbType.Time);

    public override void ValidateTypeName(string dbTypeName)
    {
        // The lookup is case-insensitive because of the set's comparer.
        if (_disallowedMappings.Contains(dbTypeName))
        {
            throw new ArgumentException(OdbcStrings.UnqualifiedDataType(dbTypeName));
        }
    }

    public override TypeMapping FindMapping(Type clrType)
    {
        RalmeLia.Commons.Check.NotNull(clrType, nameof(clrType));

        // Nullable is removed first, so a nullable enum loses both wrappers before the lookups
        // below.
        clrType = TypeHelper.UnwrapEnumType(TypeHelper.UnwrapNullableType(clrType));
        if (clrType == typeof(string))
        {
            return _unboundedUnicodeString;
        }
        if (clrType == typeof(byte[]))
        {
            return _unboundedBinary;
        }
        return base.FindMapping(clrType);
    }

    /// <summary>
    /// The base class reads the tables built in the constructor through these two overrides.
    /// </summary>
    protected override IReadOnlyDictionary<Type, TypeMapping> GetClrTypeMappings() => _clrTypeMappings;

    protected override IReadOnlyDictionary<string, TypeMapping> GetDbTypeMappings() => _dbTypeMappings;
}
