using RalmeLia.Commons;
using System;
using System.Collections.Generic;
using System.Data;

namespace RalmeLia.Data.MySql
{
    /// <summary>
    /// MySQL column types and CLR types to mappings. Name lookups ignore case; a sized name such
    /// as varchar(20) resolves through its base name.
    /// </summary>
    public class MySqlTypeMapper : TypeMapper
    {
        /// <summary>
        /// Each mapping is one shared instance, and several database names below point at the same
        /// one, so a change to a field affects every alias that uses it.
        /// </summary>
        private readonly BoolTypeMapping _bool = new BoolTypeMapping("bit", DbType.Boolean);
        private readonly ByteTypeMapping _byte = new ByteTypeMapping("tinyint unsigned", DbType.Byte);
        private readonly ShortTypeMapping _short = new ShortTypeMapping("smallint", DbType.Int16);
        private readonly UShortTypeMapping _ushort = new UShortTypeMapping("smallint unsigned", DbType.UInt16);
        private readonly IntTypeMapping _int = new IntTypeMapping("int", DbType.Int32);
        private readonly UIntTypeMapping _uint = new UIntTypeMapping("int unsigned", DbType.UInt32);
        private readonly LongTypeMapping _long = new LongTypeMapping("bigint", DbType.Int64);
        private readonly ULongTypeMapping _ulong = new ULongTypeMapping("bigint unsigned", DbType.UInt64);
        private readonly FloatTypeMapping _float = new FloatTypeMapping("float", DbType.Single);
        private readonly DoubleTypeMapping _double = new DoubleTypeMapping("double", DbType.Double);
        private readonly DecimalTypeMapping _decimal = new DecimalTypeMapping("decimal", DbType.Decimal);
        private readonly DateTimeTypeMapping _date = new DateTimeTypeMapping("date", DbType.Date);
        private readonly DateTimeTypeMapping _datetime = new DateTimeTypeMapping("datetime", DbType.DateTime);
        private readonly TimeSpanTypeMapping _time = new TimeSpanTypeMapping("time", DbType.Time);
        private readonly MySqlStringTypeMapping _varchar = new MySqlStringTypeMapping("varchar", DbType.String, true);
        private readonly MySqlStringTypeMapping _char = new MySqlStringTypeMapping("char", DbType.StringFixedLength, true);
        private readonly MySqlStringTypeMapping _text = new MySqlStringTypeMapping("text", DbType.String, true);
        private readonly ByteArrayTypeMapping _varbinary = new ByteArrayTypeMapping("varbinary", DbType.Binary);
        private readonly ByteArrayTypeMapping _blob = new ByteArrayTypeMapping("blob", DbType.Binary);
        private readonly GuidTypeMapping _guid = new GuidTypeMapping("char(36)", DbType.Guid);

        private readonly Dictionary<string, TypeMapping> _dbTypeMappings;
        private readonly Dictionary<Type, TypeMapping> _clrTypeMappings;

        public MySqlTypeMapper(IDataContextOptions options)
            : base(options)
        {
            // Names are matched ignoring case, so "INT" and "int" find the same entry.
            // "tinyint(1)" and "char(36)" are full keys, so those exact names give bool and Guid
            // rather than their base names' mappings. Plain signed "tinyint" gives the short
            // mapping, not the byte one. Adding a key twice throws ArgumentException when the
            // mapper is built.
            _dbTypeMappings = new Dictionary<string, TypeMapping>(StringComparer.OrdinalIgnoreCase)
            {
                { "bit", _bool },
                { "bool", _bool },
                { "boolean", _bool },
                { "tinyint(1)", _bool },
                { "tinyint", _short },
                { "tinyint unsigned", _byte },
                { "smallint", _short },
                { "smallint unsigned", _ushort },
                { "mediumint", _int },
                { "mediumint unsigned", _uint },
                { "int", _int },
                { "integer", _int },
                { "int unsigned", _uint },
                { "integer unsigned", _uint },
                { "bigint", _long },
                { "bigint unsigned", _ulong },
                { "float", _float },
                { "double", _double },
                { "real", _double },
                { "decimal", _decimal },
                { "numeric", _decimal },
                { "date", _date },
                { "datetime", _datetime },
                { "timestamp", _datetime },
                { "time", _time },
                { "year", _int },
                { "char", _char },
                { "varchar", _varchar },
                { "tinytext", _text },
                { "text", _text },
                { "mediumtext", _text },
                { "longtext", _text },
                { "json", _text },
                { "enum", _varchar },
                { "set", _varchar },
                { "binary", _varbinary },
                { "varbinary", _varbinary },
                { "tinyblob", _blob },
                { "blob", _blob },
                { "mediumblob", _blob },
                { "longblob", _blob },
                { "char(36)", _guid },
            };

            // Each CLR type has one mapping for writing: DateTime gives datetime, not date; string
            // gives varchar, not char or text; byte[] gives varbinary, not blob. A duplicate type
            // here also throws when the mapper is built.
            _clrTypeMappings = new Dictionary<Type, TypeMapping>
            {
                { typeof(bool), _bool },
                { typeof(byte), _byte },
                { typeof(short), _short },
                { typeof(ushort), _ushort },
                { typeof(int), _int },
                { typeof(uint), _uint },
                { typeof(long), _long },
                { typeof(ulong), _ulong },
                { typeof(float), _float },
                { typeof(double), _double },
                { typeof(decimal), _decimal },
                { typeof(DateTime), _datetime },
                { typeof(TimeSpan), _time },
                { typeof(string), _varchar },
                { typeof(byte[]), _varbinary },
                { typeof(Guid), _guid },
            };
        }

        /// <summary>
        /// Hands the base the dictionaries built in the constructor, so lookups by CLR type start
        /// from these entries.
        /// </summary>
        protected override IReadOnlyDictionary<Type, TypeMapping> GetClrTypeMappings() => _clrTypeMappings;

        /// <summary>
        /// Hands the base the case-insensitive name dictionary built in the constructor.
        /// </summary>
        protected override IReadOnlyDictionary<string, TypeMapping> GetDbTypeMappings() => _dbTypeMappings;

        /// <summary>
        /// Nullable and enum types resolve through their underlying type: int? and an enum over
        /// int both give the int mapping.
        /// </summary>
        public override TypeMapping FindMapping(Type clrType)
        {
            // Checked before unwrapping, so a null type fails here rather than inside the unwrap
            // calls.
            Check.NotNull(clrType, nameof(clrType));

            // Nullable is unwrapped before enum, so a nullable enum over int also reaches the int
            // mapping.
            return base.FindMapping(clrType.UnwrapNullableType().UnwrapEnumType());
        }
    }

    /// <summary>
    /// MySQL strings; in literals a backslash is an escape character, so it is doubled along with
    /// single quotes.
    /// </summary>
    public class MySqlStringTypeMapping : StringTypeMapping
    {
        /// <summary>
        /// Unicode defaults to false, but every instance in the mapper above passes true.
        /// </summary>
        public MySqlStringTypeMapping(string dbTypeName, DbType? dbType = null, bool unicode = false, int? size = null)
            : base(dbTypeName, dbType, unicode, size)
        {
        }

        /// <summary>
        /// A clone keeps the DbType and unicode flag and stays a MySqlStringTypeMapping, so sized
        /// copies such as varchar(20) keep the backslash escaping.
        /// </summary>
        public override TypeMapping Clone(string dbTypeName, int? size)
            => new MySqlStringTypeMapping(dbTypeName, DbType, IsUnicode, size);

        /// <summary>
        /// The value is formatted with invariant culture before escaping. For example, it's becomes
        /// 'it''s' and a\b becomes 'a\\b'.
        /// </summary>
        protected override string GenerateNonNullSqlLiteral(object value)
            => "'" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("\\", "\\\\").Replace("'", "''") + "'";
    }
}
