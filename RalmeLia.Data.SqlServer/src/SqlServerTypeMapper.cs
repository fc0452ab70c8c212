using RalmeLia.Commons;
using System;
using System.Collections.Generic;
using System.Data;

namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// SQL Server column types and CLR types to mappings. Name lookups ignore case; a sized name
    /// such as nvarchar(20) resolves through its base name. Strings map to nvarchar.
    /// </summary>
    public class SqlServerTypeMapper : TypeMapper
    {
        /// <summary>
        /// The true flag marks the n-types and xml as Unicode, which gives their literals the N
        /// prefix. The ANSI types keep the default of false.
        /// </summary>
        private readonly SqlServerStringTypeMapping _nvarchar = new SqlServerStringTypeMapping("nvarchar", DbType.String, true);
        private readonly SqlServerStringTypeMapping _nchar = new SqlServerStringTypeMapping("nchar", DbType.StringFixedLength, true);
        private readonly SqlServerStringTypeMapping _varchar = new SqlServerStringTypeMapping("varchar", DbType.AnsiString);
        private readonly SqlServerStringTypeMapping _char = new SqlServerStringTypeMapping("char", DbType.AnsiStringFixedLength);
        private readonly SqlServerStringTypeMapping _ntext = new SqlServerStringTypeMapping("ntext", DbType.String, true);
        private readonly SqlServerStringTypeMapping _text = new SqlServerStringTypeMapping("text", DbType.AnsiString);
        private readonly SqlServerStringTypeMapping _xml = new SqlServerStringTypeMapping("xml", DbType.Xml, true);
        private readonly BoolTypeMapping _bit = new BoolTypeMapping("bit", DbType.Boolean);
        private readonly ByteTypeMapping _tinyint = new ByteTypeMapping("tinyint", DbType.Byte);
        private readonly ShortTypeMapping _smallint = new ShortTypeMapping("smallint", DbType.Int16);
        private readonly IntTypeMapping _int = new IntTypeMapping("int", DbType.Int32);
        private readonly LongTypeMapping _bigint = new LongTypeMapping("bigint", DbType.Int64);
        /// <summary>
        /// The CLR decimal default writes a fixed precision and scale of 18 and 2. The "decimal"
        /// and "numeric" names share this instance.
        /// </summary>
        private readonly DecimalTypeMapping _decimal = new DecimalTypeMapping("decimal(18, 2)", DbType.Decimal);
        private readonly DecimalTypeMapping _money = new DecimalTypeMapping("money", DbType.Currency);
        /// <summary>
        /// SQL and CLR names differ here: SQL real is a CLR float (Single), and SQL float is a CLR
        /// double.
        /// </summary>
        private readonly FloatTypeMapping _real = new FloatTypeMapping("real", DbType.Single);
        private readonly DoubleTypeMapping _float = new DoubleTypeMapping("float", DbType.Double);
        private readonly DateTimeTypeMapping _date = new DateTimeTypeMapping("date", DbType.Date);
        private readonly DateTimeTypeMapping _datetime = new DateTimeTypeMapping("datetime", DbType.DateTime);
        /// <summary>
        /// CLR DateTime maps to datetime2, not datetime. The datetime and smalldatetime names share
        /// the datetime instance.
        /// </summary>
        private readonly DateTimeTypeMapping _datetime2 = new DateTimeTypeMapping("datetime2", DbType.DateTime2);
        private readonly SqlServerDateTimeOffsetTypeMapping _datetimeoffset = new SqlServerDateTimeOffsetTypeMapping("datetimeoffset", DbType.DateTimeOffset);
        private readonly TimeSpanTypeMapping _time = new TimeSpanTypeMapping("time", DbType.Time);
        private readonly GuidTypeMapping _uniqueidentifier = new GuidTypeMapping("uniqueidentifier", DbType.Guid);
        private readonly SqlServerByteArrayTypeMapping _varbinary = new SqlServerByteArrayTypeMapping("varbinary", DbType.Binary);
        private readonly SqlServerByteArrayTypeMapping _binary = new SqlServerByteArrayTypeMapping("binary", DbType.Binary);
        private readonly SqlServerByteArrayTypeMapping _image = new SqlServerByteArrayTypeMapping("image", DbType.Binary);
        /// <summary>
        /// The size is fixed at 8 bytes, and the "timestamp" name resolves to this same instance.
        /// </summary>
        private readonly SqlServerByteArrayTypeMapping _rowversion = new SqlServerByteArrayTypeMapping("rowversion", DbType.Binary, 8);

        /// <summary>
        /// Both maps are assigned in the constructor body, which runs after the base constructor,
        /// so until then GetClrTypeMappings and GetDbTypeMappings return null. The mapping fields
        /// above are set before base(options) runs.
        /// </summary>
        private readonly Dictionary<string, TypeMapping> _dbTypeMappings;
        private readonly Dictionary<Type, TypeMapping> _clrTypeMappings;

        public SqlServerTypeMapper() : this(null)
        {
        }

        public SqlServerTypeMapper(IDataContextOptions options)
            : base(options)
        {
            // Aliases share one instance, so a smallmoney column gets a mapping that reports
            // "money" as its name. The same holds for numeric, smalldatetime and timestamp.
            _dbTypeMappings = new Dictionary<string, TypeMapping>(StringComparer.OrdinalIgnoreCase)
            {
                { "bigint", _bigint },
                { "binary", _binary },
                { "bit", _bit },
                { "char", _char },
                { "date", _date },
                { "datetime", _datetime },
                { "datetime2", _datetime2 },
                { "datetimeoffset", _datetimeoffset },
                { "decimal", _decimal },
                { "float", _float },
                { "image", _image },
                { "int", _int },
                { "money", _money },
                { "nchar", _nchar },
                { "ntext", _ntext },
                { "numeric", _decimal },
                { "nvarchar", _nvarchar },
                { "real", _real },
                { "rowversion", _rowversion },
                { "smalldatetime", _datetime },
                { "smallint", _smallint },
                { "smallmoney", _money },
                { "text", _text },
                { "time", _time },
                { "timestamp", _rowversion },
                { "tinyint", _tinyint },
                { "uniqueidentifier", _uniqueidentifier },
                { "varbinary", _varbinary },
                { "varchar", _varchar },
                { "xml", _xml },
            };

            // Keys are exact types. A type not listed, such as char or uint, has no entry here.
            // Nullable and enum types are reduced by FindMapping before the lookup.
            _clrTypeMappings = new Dictionary<Type, TypeMapping>
            {
                { typeof(bool), _bit },
                { typeof(byte), _tinyint },
                { typeof(short), _smallint },
                { typeof(int), _int },
                { typeof(long), _bigint },
                { typeof(decimal), _decimal },
                { typeof(float), _real },
                { typeof(double), _float },
                { typeof(DateTime), _datetime2 },
                { typeof(DateTimeOffset), _datetimeoffset },
                { typeof(TimeSpan), _time },
                { typeof(Guid), _uniqueidentifier },
                { typeof(string), _nvarchar },
                { typeof(byte[]), _varbinary },
            };
        }

        protected override IReadOnlyDictionary<Type, TypeMapping> GetClrTypeMappings() => _clrTypeMappings;

        protected override IReadOnlyDictionary<string, TypeMapping> GetDbTypeMappings() => _dbTypeMappings;

        /// <summary>
        /// Nullable and enum types resolve through their underlying type.
        /// </summary>
        public override TypeMapping FindMapping(Type clrType)
        {
            Check.NotNull(clrType, nameof(clrType));

            // Order matters. For an int-based enum E, E? unwraps to E and then to int. The other
            // order would leave Nullable<E> unchanged, since it is not an enum.
            return base.FindMapping(clrType.UnwrapNullableType().UnwrapEnumType());
        }
    }

    /// <summary>
    /// Unicode literals take the N prefix: N'text'.
    /// </summary>
    public class SqlServerStringTypeMapping : StringTypeMapping
    {
        public SqlServerStringTypeMapping(string dbTypeName, DbType? dbType = null, bool unicode = false, int? size = null)
            : base(dbTypeName, dbType, unicode, size)
        {
        }

        /// <summary>
        /// The clone keeps DbType and the Unicode flag and takes the new name and size, so an
        /// nvarchar(20) clone still gets the N prefix.
        /// </summary>
        public override TypeMapping Clone(string dbTypeName, int? size)
            => new SqlServerStringTypeMapping(dbTypeName, DbType, IsUnicode, size);

        protected override string GenerateNonNullSqlLiteral(object value)
            => (IsUnicode ? "N" : string.Empty) + base.GenerateNonNullSqlLiteral(value);
    }

    /// <summary>
    /// Binary literals in 0x hex form.
    /// </summary>
    public class SqlServerByteArrayTypeMapping : ByteArrayTypeMapping
    {
        public SqlServerByteArrayTypeMapping(string dbTypeName, DbType? dbType = System.Data.DbType.Binary, int? size = null)
            : base(dbTypeName, dbType, size)
        {
        }

        public override TypeMapping Clone(string dbTypeName, int? size)
            => new SqlServerByteArrayTypeMapping(dbTypeName, DbType, size);

        /// <summary>
        /// Each byte becomes two uppercase hex digits: { 0x0A, 0xFF } gives 0x0AFF, and an empty
        /// array gives just 0x.
        /// </summary>
        protected override string GenerateNonNullSqlLiteral(object value)
            => "0x" + Convert.ToHexString((byte[])value);
    }

    public class SqlServerDateTimeOffsetTypeMapping : TypeMapping
    {
        public SqlServerDateTimeOffsetTypeMapping(string dbTypeName, DbType? dbType = null)
            : base(dbTypeName, typeof(DateTimeOffset), dbType)
        {
        }

        /// <summary>
        /// The size argument is dropped, since this mapping carries no size.
        /// </summary>
        public override TypeMapping Clone(string dbTypeName, int? size)
            => new SqlServerDateTimeOffsetTypeMapping(dbTypeName, DbType);

        /// <summary>
        /// Only three fraction digits are written, so anything finer than a millisecond is lost.
        /// zzz appends the offset as +hh:mm.
        /// </summary>
        protected override string SqlLiteralFormatString => "'{0:yyyy-MM-ddTHH:mm:ss.fffzzz}'";
    }
}
