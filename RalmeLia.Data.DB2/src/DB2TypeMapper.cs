using IBM.Data.Db2;
using RalmeLia.Commons;
using System;
using System.Collections.Generic;
using System.Data;

namespace RalmeLia.Data.DB2
{
    /// <summary>
    /// DB2 column types and CLR types to mappings. Name lookups ignore case; a sized name such as
    /// varchar(20) resolves through its base name.
    /// </summary>
    public class DB2TypeMapper : TypeMapper
    {
        private readonly DB2ShortTypeMapping _smallint = new DB2ShortTypeMapping("smallint", DB2Type.SmallInt);
        private readonly DB2IntTypeMapping _integer = new DB2IntTypeMapping("integer");
        private readonly DB2LongTypeMapping _bigint = new DB2LongTypeMapping("bigint", DB2Type.BigInt);
        private readonly DB2DecimalTypeMapping _decimal = new DB2DecimalTypeMapping("decimal");
        private readonly DB2FloatTypeMapping _real = new DB2FloatTypeMapping("real", DB2Type.Real, DbType.Single);
        private readonly DB2DoubleTypeMapping _double = new DB2DoubleTypeMapping("double");
        private readonly StringTypeMapping _varchar = new StringTypeMapping("varchar", DbType.String, true);
        private readonly StringTypeMapping _char = new StringTypeMapping("char", DbType.StringFixedLength, true);
        private readonly StringTypeMapping _clob = new StringTypeMapping("clob", DbType.String, true);
        private readonly ByteArrayTypeMapping _blob = new ByteArrayTypeMapping("blob", DbType.Binary);
        private readonly ByteArrayTypeMapping _varbinary = new ByteArrayTypeMapping("varbinary", DbType.Binary);
        private readonly DateTimeTypeMapping _date = new DateTimeTypeMapping("date", DbType.Date);
        private readonly DateTimeTypeMapping _timestamp = new DateTimeTypeMapping("timestamp", DbType.DateTime);
        private readonly DB2TimeSpanTypeMapping _time = new DB2TimeSpanTypeMapping("time", DbType.Time);
        private readonly BoolTypeMapping _boolean = new BoolTypeMapping("boolean", DbType.Boolean);
        /// <summary>
        /// No database name maps here, so this mapping is reached only through typeof(object) in
        /// the CLR lookup.
        /// </summary>
        private readonly DB2ObjectTypeMapping _object = new DB2ObjectTypeMapping("object");

        private readonly Dictionary<string, TypeMapping> _dbTypeMappings;
        private readonly Dictionary<Type, TypeMapping> _clrTypeMappings;

        public DB2TypeMapper(IDataContextOptions options)
            : base(options)
        {
            // Several names share one mapping: numeric and decfloat resolve to the decimal
            // mapping, graphic to char, vargraphic to varchar, and xml and dbclob to clob.
            _dbTypeMappings = new Dictionary<string, TypeMapping>(StringComparer.OrdinalIgnoreCase)
            {
                { "smallint", _smallint },
                { "integer", _integer },
                { "int", _integer },
                { "bigint", _bigint },
                { "decimal", _decimal },
                { "numeric", _decimal },
                { "decfloat", _decimal },
                { "real", _real },
                { "double", _double },
                { "float", _double },
                { "varchar", _varchar },
                { "char", _char },
                { "character", _char },
                { "graphic", _char },
                { "vargraphic", _varchar },
                { "long varchar", _clob },
                { "clob", _clob },
                { "dbclob", _clob },
                { "xml", _clob },
                { "blob", _blob },
                { "binary", _varbinary },
                { "varbinary", _varbinary },
                { "date", _date },
                { "timestamp", _timestamp },
                { "time", _time },
                { "boolean", _boolean },
            };

            // Each CLR type picks exactly one mapping: DateTime goes to timestamp and not date,
            // byte[] to blob and not varbinary, and string to varchar and not char or clob.
            _clrTypeMappings = new Dictionary<Type, TypeMapping>
            {
                { typeof(short), _smallint },
                { typeof(int), _integer },
                { typeof(long), _bigint },
                { typeof(decimal), _decimal },
                { typeof(float), _real },
                { typeof(double), _double },
                { typeof(string), _varchar },
                { typeof(byte[]), _blob },
                { typeof(DateTime), _timestamp },
                { typeof(TimeSpan), _time },
                { typeof(bool), _boolean },
                { typeof(object), _object },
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

            // Nullable is unwrapped before the enum, so MyEnum? becomes MyEnum and then its
            // underlying type, e.g. integer for an int-backed enum.
            return base.FindMapping(clrType.UnwrapNullableType().UnwrapEnumType());
        }
    }
}
