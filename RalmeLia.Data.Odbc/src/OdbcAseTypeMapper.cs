/*
 * Resolves ASE column type names and CLR types to type mappings for ODBC parameters and literals.
 * The constructor fills three tables from a fixed set of mapping instances. These instances are
 * shared, so several names and CLR types resolve to the same object. The tables are a
 * case-insensitive name table, a CLR type table, and a case-insensitive set of bare names that
 * ValidateTypeName rejects. The constructor also builds the sized byte-array and string mappers.
 * FindMapping answers string and byte[] itself and sends every other type to the base lookup,
 * after unwrapping nullable and enum types.
 */
using System.Collections.Generic;
using System;
using System.Data;
using RalmeLia.Commons;
using System.Diagnostics.CodeAnalysis;

namespace RalmeLia.Data.Odbc
{
    public class OdbcAseTypeMapper : TypeMapper
    {
        /// <summary>
        /// Holds names that ValidateTypeName rejects as unqualified. Several of them are also keys
        /// in _dbTypeMappings, so a name lookup can still resolve them while validation refuses
        /// them.
        /// </summary>
        protected HashSet<string> _disallowedMappings;
        /// <summary>
        /// Keyed by type name, ignoring case; several names share one mapping object.
        /// </summary>
        protected Dictionary<string, TypeMapping> _dbTypeMappings;
        /// <summary>
        /// Keyed by the CLR type. string and byte[] are absent because FindMapping handles them
        /// before reaching the base lookup.
        /// </summary>
        protected Dictionary<Type, TypeMapping> _clrTypeMappings;

        /// <summary>
        /// Reached only through the char CLR type; no type name maps to it.
        /// </summary>
        private readonly OdbcCharTypeMapping _char
            = new OdbcCharTypeMapping("char", DbType.AnsiString);

        /// <summary>
        /// Returned by FindMapping for every byte[], and passed twice to the byte-array mapper.
        /// </summary>
        private readonly OdbcAseByteArrayTypeMapping _unboundedBinary
            = new OdbcAseByteArrayTypeMapping("varbinary(max)", DbType.Binary, null);

        /// <summary>
        /// Returned by FindMapping for every string. Because it is unicode with no size, its
        /// parameter limit is 8192 characters whatever the property's declared length.
        /// </summary>
        private readonly OdbcAseStringTypeMapping _unboundedUnicodeString
            = new OdbcAseStringTypeMapping("nvarchar(max)", null, unicode: true);
        /// <summary>
        /// Fixed at 450 characters and passed to the unicode side of StringMapper.
        /// </summary>
        private readonly OdbcAseStringTypeMapping _keyUnicodeString
            = new OdbcAseStringTypeMapping(@"nvarchar(450)", null, unicode: true, size: 450);

        /// <summary>
        /// Ansi with no size, so its parameter limit is 16384 characters.
        /// </summary>
        private readonly OdbcAseStringTypeMapping _unboundedAnsiString
            = new OdbcAseStringTypeMapping(@"varchar(max)", DbType.AnsiString);
        private readonly OdbcAseStringTypeMapping _keyAnsiString
            = new OdbcAseStringTypeMapping(@"varchar(900)", DbType.AnsiString, size: 900);


        private readonly OdbcAseStringTypeMapping _fixedLengthUnicodeString
            = new OdbcAseStringTypeMapping(@"nchar", DbType.String, unicode: true);
        private readonly OdbcAseStringTypeMapping _variableLengthUnicodeString
            = new OdbcAseStringTypeMapping(@"nvarchar", null, unicode: true);

        private readonly OdbcAseStringTypeMapping _fixedLengthAnsiString
            = new OdbcAseStringTypeMapping(@"char", DbType.AnsiString);
        private readonly OdbcAseStringTypeMapping _variableLengthAnsiString
            = new OdbcAseStringTypeMapping(@"varchar", DbType.AnsiString);

        private readonly OdbcAseStringTypeMapping _text
            = new OdbcAseStringTypeMapping(@"text", DbType.AnsiString);
        private readonly OdbcAseStringTypeMapping _ntext
            = new OdbcAseStringTypeMapping(@"ntext", DbType.String, unicode: true);

        private readonly IntTypeMapping _int
            = new IntTypeMapping(@"int", DbType.Int32);
        /// <summary>
        /// Named unsigned int but also the target of bigint and of the long CLR type. Its 64-bit
        /// range holds the full unsigned int range up to 4294967295.
        /// </summary>
        private readonly LongTypeMapping _long
            = new LongTypeMapping(@"unsigned int", DbType.Int64);
        private readonly ShortTypeMapping _short
            = new ShortTypeMapping(@"smallint", DbType.Int16);
        private readonly ByteTypeMapping _byte
            = new ByteTypeMapping(@"tinyint", DbType.Byte);
        /// <summary>
        /// Single precision. The ASE name real resolves here, while the ASE name float resolves to
        /// _double.
        /// </summary>
        private readonly OdbcFloatTypeMapping _float
            = new OdbcFloatTypeMapping(@"float", DbType.Single);
        private readonly OdbcDoubleTypeMapping _double
            = new OdbcDoubleTypeMapping(@"double precision", DbType.Double);
        private readonly DecimalTypeMapping _decimal
            = new DecimalTypeMapping(@"decimal", DbType.Decimal);
        /// <summary>
        /// The unsigned CLR types are sent with wider signed DbTypes: uint and ulong as Int64, and
        /// ushort as Int32.
        /// </summary>
        private readonly UIntTypeMapping _uint
            = new UIntTypeMapping(@"uint", DbType.Int64);
        private readonly ULongTypeMapping _ulong
            = new ULongTypeMapping(@"ulong", DbType.Int64);
        private readonly UShortTypeMapping _ushort
            = new UShortTypeMapping(@"ushort", DbType.Int32);



        /// <summary>
        /// Its name Image matches the case-insensitive image check in OdbcAseByteArrayTypeMapping,
        /// so parameters bound through it get OdbcType.Image.
        /// </summary>
        private readonly OdbcAseByteArrayTypeMapping _image
            = new OdbcAseByteArrayTypeMapping("Image", DbType.Binary, null);
        private readonly OdbcAseByteArrayTypeMapping _fixedLengthBinary
            = new OdbcAseByteArrayTypeMapping("binary", DbType.Binary);
        private readonly OdbcAseByteArrayTypeMapping _variableLengthBinary
            = new OdbcAseByteArrayTypeMapping(@"varbinary", DbType.Binary);
        /// <summary>
        /// Fixed at 900 bytes and passed to ByteArrayMapper.
        /// </summary>
        private readonly OdbcAseByteArrayTypeMapping _keyBinary
            = new OdbcAseByteArrayTypeMapping(@"varbinary(900)", DbType.Binary, size: 900);

        /// <summary>
        /// Its Date DbType makes OdbcAseDateTimeTypeMapping set OdbcType.Date. Only the date type
        /// name reaches it; the DateTime CLR type goes to _datetime instead.
        /// </summary>
        private readonly OdbcAseDateTimeTypeMapping _date
            = new OdbcAseDateTimeTypeMapping(@"date", DbType.Date);
        private readonly OdbcAseDateTimeTypeMapping _datetime
            = new OdbcAseDateTimeTypeMapping(@"datetime", DbType.DateTime);
        /// <summary>
        /// Reached only through the DateTimeOffset CLR type. Like _uniqueidentifier, no ASE type
        /// name maps to it.
        /// </summary>
        private readonly OdbcDateTimeOffsetTypeMapping _datetimeoffset
            = new OdbcDateTimeOffsetTypeMapping(@"datetimeoffset", DbType.DateTimeOffset);


        /// <summary>
        /// Shared by the time and bigtime names and by the TimeSpan CLR type.
        /// </summary>
        private readonly OdbcAseTimeTypeMapping _time
            = new OdbcAseTimeTypeMapping(@"time", DbType.Time);

        private readonly BoolTypeMapping _bool
            = new BoolTypeMapping(@"bit", DbType.Boolean);

        private readonly GuidTypeMapping _uniqueidentifier
            = new GuidTypeMapping(@"uniqueidentifier", DbType.Guid);

        public OdbcAseTypeMapper([NotNull] IDataContextOptions options)
            : base(options)
        {
            // Lookups ignore case, so DATETIME and datetime both give _datetime. Aliases fold
            // several ASE types onto one mapping: bigdatetime and smalldatetime onto datetime;
            // money, smallmoney, numeric and unsigned bigint onto decimal; unichar and longsysname
            // onto fixed unicode; univarchar onto nvarchar; unitext onto ntext; timestamp onto
            // fixed binary. unsigned smallint and usmallint resolve to different mappings, _int
            // and _ushort.
            _dbTypeMappings
                = new Dictionary<string, TypeMapping>(StringComparer.OrdinalIgnoreCase)
            {
                { "bigdatetime", _datetime },
                { "bigint", _long },
                { "bigtime", _time },
                { "binary", _fixedLengthBinary },
                { "bit", _bool },
                { "char", _fixedLengthAnsiString },
                { "date", _date },
                { "datetime", _datetime },
                { "decimal", _decimal },
                { "double precision", _double },
                { "float", _double },
                { "image", _image },
                { "int", _int },
                { "longsysname", _fixedLengthUnicodeString },
                { "money", _decimal },
                { "nchar", _fixedLengthUnicodeString },
                { "ntext", _ntext },
                { "numeric", _decimal },
                { "nvarchar", _variableLengthUnicodeString },
                { "real", _float },
                { "smalldatetime", _datetime },
                { "smallint", _short },
                { "smallmoney", _decimal },
                { "text", _text },
                { "time", _time },
                { "timestamp", _fixedLengthBinary },
                { "tinyint", _byte },
                { "unichar", _fixedLengthUnicodeString },
                { "univarchar", _variableLengthUnicodeString },
                { "unitext", _ntext },
                { "ubigint", _ulong },
                { "uint", _uint },
                { "usmallint", _ushort },
                { "unsigned bigint", _decimal },
                { "unsigned int", _long },
                { "unsigned smallint", _int },
                { "varbinary", _variableLengthBinary },
                { "varchar", _variableLengthAnsiString },
            };

            // FindMapping strips nullable and enum wrappers before the base lookup, so int? and an
            // int-based enum both arrive as int.
            _clrTypeMappings
                = new Dictionary<Type, TypeMapping>
                {
                    { typeof(int), _int },
                    { typeof(long), _long },
                    { typeof(DateTime), _datetime },
                    { typeof(Guid), _uniqueidentifier },
                    { typeof(bool), _bool },
                    { typeof(byte), _byte },
                    { typeof(double), _double },
                    { typeof(float), _float },
                    { typeof(DateTimeOffset), _datetimeoffset },
                    { typeof(short), _short },
                    { typeof(decimal), _decimal },
                    { typeof(TimeSpan), _time },
                    { typeof(char), _char },
                    { typeof(ulong), _ulong },
                    { typeof(uint), _uint },
                    { typeof(ushort), _ushort}
                };

            // ValidateTypeName checks this set ignoring case, so VARCHAR is rejected just like
            // varchar. A sized name such as varchar(20) is not in the set and passes.
            _disallowedMappings
                = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
                {
                    "binary varying",
                    "binary",
                    "char varying",
                    "char",
                    "character varying",
                    "character",
                    "national char varying",
                    "national character varying",
                    "national character",
                    "nchar",
                    "nvarchar",
                    "varbinary",
                    "varchar"
                };

            // The size factory yields varbinary(n) mappings: a size of 200 gives varbinary(200)
            // with Size 200.
            ByteArrayMapper
                = new ByteArrayTypeMapper(
                    8000,
                    _unboundedBinary,
                    _unboundedBinary,
                    _keyBinary,
                    size => new OdbcAseByteArrayTypeMapping(
                        "varbinary(" + size + ")",
                        DbType.Binary,
                        size));

            // The ansi side takes 8000 and the unicode side 4000. Their factories give varchar(n)
            // as AnsiString and nvarchar(n) with no DbType. For size 50, the new mapping's
            // parameter limit is 50, so longer values get size -1.
            StringMapper
                = new StringTypeMapper(
                    8000,
                    _unboundedAnsiString,
                    _unboundedAnsiString,
                    _keyAnsiString,
                    size => new OdbcAseStringTypeMapping(
                        "varchar(" + size + ")",
                        DbType.AnsiString,
                        size: size),
                    4000,
                    _unboundedUnicodeString,
                    _unboundedUnicodeString,
                    _keyUnicodeString,
                    size => new OdbcAseStringTypeMapping(
                        "nvarchar(" + size + ")",
                        null,
                        unicode: true,
                        size: size));
            
        }

        public override IByteArrayTypeMapper ByteArrayMapper { get; }
        public override IStringTypeMapper StringMapper { get; }

        /// <summary>
        /// Throws ArgumentException with the OdbcStrings.UnqualifiedDataType message for a listed
        /// bare name. Every other name passes without a check, including unknown ones.
        /// </summary>
        public override void ValidateTypeName(string dbTypeName)
        {
            if (_disallowedMappings.Contains(dbTypeName))
            {
                throw new ArgumentException(OdbcStrings.UnqualifiedDataType(dbTypeName));
            }
        }

        public override TypeMapping FindMapping(Type clrType)
        {
            // Rejects a null type before any unwrapping.
            Check.NotNull(clrType, nameof(clrType));

            clrType = clrType.UnwrapNullableType().UnwrapEnumType();

            // Strings and byte arrays are answered here with the unbounded mappings, without
            // consulting StringMapper or ByteArrayMapper.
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
        /// Returns the table built in the constructor; every call gets the same instance.
        /// </summary>
        protected override IReadOnlyDictionary<Type, TypeMapping> GetClrTypeMappings()
        {
            return _clrTypeMappings;
        }

        protected override IReadOnlyDictionary<string, TypeMapping> GetDbTypeMappings()
        {
            return _dbTypeMappings;
        }
    }
}
