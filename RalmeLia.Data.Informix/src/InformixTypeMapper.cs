/*
 * Maps Informix column type names and CLR types to IBM Db2 provider type mappings for the data
 * context. Each mapping is built once as a field. The constructor then files the mappings into two
 * tables: a case-insensitive one keyed by store type name, where many Informix spellings and
 * datetime qualifiers share one mapping, and one keyed by CLR type. It also sets up sized string
 * and binary mappers that create varchar, nvarchar or blob mappings for explicit lengths. Both
 * tables reach the base TypeMapper through the two protected overrides at the end, and
 * ValidateTypeName rejects any name placed in the disallowed set.
 */
using System.Data;
using IBM.Data.Db2;

namespace RalmeLia.Data.Informix
{
    public class InformixTypeMapper : TypeMapper
    {
        /// <summary>
        /// The unbounded and key-sized string mappings are used only by StringMapper below; the
        /// Unicode key variant is capped at 450 characters.
        /// </summary>
        private readonly InformixStringTypeMapping _unboundedUnicodeString = new InformixStringTypeMapping("nvarchar(max)",
            IBM.Data.Db2.DB2Type.NVarChar, hasNationalCharacterSet: true);

        private readonly InformixStringTypeMapping _keyUnicodeString = new InformixStringTypeMapping("nvarchar(450)",
            IBM.Data.Db2.DB2Type.NVarChar, hasNationalCharacterSet: true, size: 450);

        private readonly InformixStringTypeMapping _unboundedAnsiString = new InformixStringTypeMapping("varchar(max)",
            IBM.Data.Db2.DB2Type.VarChar, hasNationalCharacterSet: false);

        /// <summary>
        /// The ANSI key variant allows 900 characters, twice the Unicode key limit.
        /// </summary>
        private readonly InformixStringTypeMapping _keyAnsiString = new InformixStringTypeMapping("varchar(900)",
            IBM.Data.Db2.DB2Type.VarChar, hasNationalCharacterSet: false, size: 900);

        // Maps to 'char'
        private readonly InformixStringTypeMapping _char = new InformixStringTypeMapping("char",
            IBM.Data.Db2.DB2Type.Char, hasNationalCharacterSet: false);

        // Maps to 'nchar'
        private readonly InformixStringTypeMapping _nchar = new InformixStringTypeMapping("nchar",
            IBM.Data.Db2.DB2Type.NChar, hasNationalCharacterSet: true);

        // Maps to 'varchar'
        private readonly InformixStringTypeMapping _varchar = new InformixStringTypeMapping("varchar",
            IBM.Data.Db2.DB2Type.VarChar, hasNationalCharacterSet: false);

        // Maps to 'nvarchar'
        private readonly InformixStringTypeMapping _nvarchar = new InformixStringTypeMapping("nvarchar",
            IBM.Data.Db2.DB2Type.NVarChar, hasNationalCharacterSet: true);

        // Maps to 'character varying'
        private readonly InformixStringTypeMapping _characterVarying = new InformixStringTypeMapping("character varying",
            IBM.Data.Db2.DB2Type.VarChar, hasNationalCharacterSet: false);

        // Maps to 'lvarchar'
        private readonly InformixStringTypeMapping _lvarchar = new InformixStringTypeMapping("lvarchar",
            IBM.Data.Db2.DB2Type.LongVarChar, hasNationalCharacterSet: false);

        /// <summary>
        /// Also serves the "text" store type name in the name table.
        /// </summary>
        private readonly InformixStringTypeMapping _clob = new InformixStringTypeMapping("clob",
            IBM.Data.Db2.DB2Type.Clob, hasNationalCharacterSet: false);

        /// <summary>
        /// Shared by the "bigserial" and "serial8" names.
        /// </summary>
        private readonly InformixLongTypeMapping _bigserial = new InformixLongTypeMapping("bigserial",
            IBM.Data.Db2.DB2Type.BigSerial);

        /// <summary>
        /// Target of the "bigint" and "int8" names and of the CLR long type.
        /// </summary>
        private readonly InformixLongTypeMapping _bigint = new InformixLongTypeMapping("bigint",
            IBM.Data.Db2.DB2Type.BigInt);

        /// <summary>
        /// Used by ByteArrayMapper for unbounded binary data; it has the same "blob" name as _blob
        /// but is a separate instance.
        /// </summary>
        private readonly InformixByteArrayTypeMapping _unboundedBinary = new InformixByteArrayTypeMapping("blob",
            dbType: IBM.Data.Db2.DB2Type.Blob, System.Data.DbType.Binary);

        /// <summary>
        /// Key-sized binary mapping for ByteArrayMapper; unlike _unboundedBinary it is named
        /// "byte".
        /// </summary>
        private readonly InformixByteArrayTypeMapping _keyBinary = new InformixByteArrayTypeMapping("byte",
            dbType: IBM.Data.Db2.DB2Type.Blob, System.Data.DbType.Binary);

        private readonly InformixByteArrayTypeMapping _byte = new InformixByteArrayTypeMapping("byte",
            dbType: IBM.Data.Db2.DB2Type.Blob, System.Data.DbType.Binary);

        /// <summary>
        /// Backs both the "blob" name and CLR byte arrays.
        /// </summary>
        private readonly InformixByteArrayTypeMapping _blob = new InformixByteArrayTypeMapping("blob",
            dbType: IBM.Data.Db2.DB2Type.Blob, System.Data.DbType.Binary);

        /// <summary>
        /// Backs the "smallint" name and the CLR short type.
        /// </summary>
        private readonly InformixShortTypeMapping _smallint = new InformixShortTypeMapping("smallint",
            IBM.Data.Db2.DB2Type.SmallInt, storeType: System.Data.DbType.Int16);

        /// <summary>
        /// Declared as the base BoolTypeMapping, and backs both the "boolean" name and CLR bool.
        /// </summary>
        private readonly BoolTypeMapping _boolean = new InformixBoolTypeMapping();

        private readonly InformixIntTypeMapping _int = new InformixIntTypeMapping("integer",
            IBM.Data.Db2.DB2Type.Integer, storeType: DbType.Int32);

        /// <summary>
        /// Uses the same Int32 store type as integer and differs only in its name and Db2 type.
        /// </summary>
        private readonly InformixIntTypeMapping _serial = new InformixIntTypeMapping("serial",
            IBM.Data.Db2.DB2Type.Serial, storeType: DbType.Int32);

        /// <summary>
        /// Besides "date", every datetime qualifier that ends at year, month or day resolves here,
        /// for example "datetime year to month".
        /// </summary>
        private readonly InformixDateTimeTypeMapping _date = new InformixDateTimeTypeMapping("date",
            IBM.Data.Db2.DB2Type.Date, storeType: DbType.Date);

        /// <summary>
        /// Its store name carries the full year-to-fraction qualifier; it also backs CLR DateTime,
        /// the plain "datetime" name, and every qualifier ending in fraction.
        /// </summary>
        private readonly InformixDateTimeTypeMapping _datetime = new InformixDateTimeTypeMapping("datetime year to fraction",
            dbType: IBM.Data.Db2.DB2Type.DateTime, storeType: DbType.DateTime);

        /// <summary>
        /// Backs TimeSpan and the datetime qualifiers that start at hour, minute or second and stop
        /// before fraction, for example "datetime hour to second".
        /// </summary>
        private readonly InformixTimeSpanTypeMapping _time = new InformixTimeSpanTypeMapping("time",
            IBM.Data.Db2.DB2Type.Time, storeType: DbType.Time);

        // Double precision type
        private readonly DoubleTypeMapping _double = new InformixDoubleTypeMapping("double",
            IBM.Data.Db2.DB2Type.Double, storeType: DbType.Double);

        // Real type
        private readonly FloatTypeMapping _real = new InformixFloatTypeMapping("real",
            IBM.Data.Db2.DB2Type.Real, storeType: DbType.Single);

        /// <summary>
        /// Also the target of "money" and "numeric", so those names resolve to this same decimal
        /// mapping.
        /// </summary>
        private readonly InformixDecimalTypeMapping _decimal = new InformixDecimalTypeMapping("decimal",
            IBM.Data.Db2.DB2Type.Decimal, storeType: DbType.Decimal);

        private readonly System.Collections.Generic.Dictionary<string, TypeMapping> _dbTypeMappings;

        private readonly System.Collections.Generic.Dictionary<System.Type, TypeMapping> _clrTypeMappings;

        /// <summary>
        /// ValidateTypeName rejects the names in this set; the constructor creates it empty.
        /// </summary>
        private readonly System.Collections.Generic.HashSet<string> _disallowedMappings;

        public InformixTypeMapper(IDataContextOptions options) : base(options)
        {
            // OrdinalIgnoreCase makes "VARCHAR" and "varchar" hit the same entry, and a duplicate
            // key in this initializer would throw at construction. Every interval qualifier falls
            // back to _varchar.
            _dbTypeMappings = new System.Collections.Generic.Dictionary<string, TypeMapping>(System.StringComparer.OrdinalIgnoreCase) {
                // Autoincrementing integer datatypes
                { "serial", _serial },
                { "bigserial", _bigserial },
                { "serial8", _bigserial },

                // GENERAL NUMERICS
                { "bigint", _bigint },
                { "int8", _bigint },
                { "integer", _int },
                { "decimal", _decimal },
                { "money", _decimal },
                { "numeric", _decimal },

                // APPROXIMATE-NUMERIC DATA TYPES
                { "double", _double },
                { "double precision", _double },
                { "float", _double }, // Double precision type
                { "real", _real }, // Real type
                { "smallfloat", _real },
                { "smallint", _smallint },

                // BOOLEAN DATA TYPE
                { "boolean", _boolean },

                // BINARY DATA TYPES
                { "blob", _blob },
                { "byte", _byte },

                // CHARACTER DATA TYPES
                { "character varying", _characterVarying },
                { "varchar", _varchar },
                { "nvarchar", _nvarchar },
                { "char", _char },
                { "nchar", _nchar },
                { "clob", _clob },
                { "text", _clob },
                { "lvarchar", _lvarchar },

                // DATETIME
                { "date", _date },
                { "datetime", _datetime },
                { "datetime year to year", _date },
                { "datetime year to month", _date },
                { "datetime year to day", _date },
                { "datetime year to hour", _datetime },
                { "datetime year to minute", _datetime },
                { "datetime year to second", _datetime },
                { "datetime year to fraction", _datetime },

                { "datetime month to month", _date },
                { "datetime month to day", _date },
                { "datetime month to hour", _datetime },
                { "datetime month to minute", _datetime },
                { "datetime month to second", _datetime },
                { "datetime month to fraction", _datetime },

                { "datetime day to day", _date },
                { "datetime day to hour", _datetime },
                { "datetime day to minute", _datetime },
                { "datetime day to second", _datetime },
                { "datetime day to fraction", _datetime },

                { "time", _time },
                { "datetime hour to hour", _time },
                { "datetime hour to minute", _time },
                { "datetime hour to second", _time },
                { "datetime hour to fraction", _datetime },

                { "datetime minute to minute", _time },
                { "datetime minute to second", _time },
                { "datetime minute to fraction", _datetime },

                { "datetime second to second", _time },
                { "datetime second to fraction", _datetime },

                { "datetime fraction to fraction", _datetime },

                // INTERVAL
                { "interval year to year", _varchar },
                { "interval year to month", _varchar },
                { "interval month to month", _varchar },
                { "interval day to day", _varchar },
                { "interval day to hour", _varchar },
                { "interval day to minute", _varchar },
                { "interval day to second", _varchar },
                { "interval day to fraction", _varchar },
                { "interval hour to hour", _varchar },
                { "interval hour to minute", _varchar },
                { "interval hour to second", _varchar },
                { "interval hour to fraction", _varchar },
                { "interval minute to minute", _varchar },
                { "interval minute to second", _varchar },
                { "interval minute to fraction", _varchar },
                { "interval second to second", _varchar },
                { "interval second to fraction", _varchar },
                { "interval fraction to fraction", _varchar },

            };


            // The reverse direction holds one default mapping per CLR type: string goes to unsized
            // varchar, TimeSpan to time, DateTime to year-to-fraction datetime. A type missing
            // here, such as byte, has no entry.
            _clrTypeMappings = new System.Collections.Generic.Dictionary<System.Type, TypeMapping>
            {
                { typeof(byte[]), _blob },
                { typeof(System.DateTime), _datetime },
                //GENERAL NUMERICS
                { typeof(decimal), _decimal },
                { typeof(double), _double },
                { typeof(short), _smallint },
                { typeof(int), _int },
                { typeof(long), _bigint },
                { typeof(string), _varchar },
                { typeof(System.TimeSpan), _time },
                { typeof(float), _real },

                { typeof(bool), _boolean }
            };

            // Case-insensitive like the name table, so an entry added later would block every
            // casing of that name.
            _disallowedMappings = new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase);

            // Passes 8000, uses _unboundedBinary in both unbounded slots and _keyBinary as the key
            // mapping. The factory returns a new "blob" mapping for any size it receives.
            ByteArrayMapper = new ByteArrayTypeMapper(8000,
                _unboundedBinary, _unboundedBinary, _keyBinary,
                (int size) => new InformixByteArrayTypeMapping("blob", dbType: IBM.Data.Db2.DB2Type.Blob, System.Data.DbType.Binary));

            // ANSI strings get 8000 and Unicode strings 4000, each with its own unbounded and key
            // mappings. A requested size of 200 makes the factories return "varchar(200)" or
            // "nvarchar(200)" with size 200 recorded.
            StringMapper = new StringTypeMapper(8000,
                _unboundedAnsiString, _unboundedAnsiString, _keyAnsiString,
                (int size) => new InformixStringTypeMapping($"varchar({size})", size: size, hasNationalCharacterSet: false),
                4000,
                _unboundedUnicodeString, _unboundedUnicodeString, _keyUnicodeString,
                (int size) => new InformixStringTypeMapping($"nvarchar({size})", size: size, hasNationalCharacterSet: true));
        }

        /// <summary>
        /// Get-only, so the mapper built in the constructor stays fixed for this instance.
        /// </summary>
        public override IByteArrayTypeMapper ByteArrayMapper { get; }

        public override IStringTypeMapper StringMapper { get; }


        /// <summary>
        /// Returns without effect for any name not in _disallowedMappings, matching without regard
        /// to case. Otherwise it throws ArgumentException with the message from
        /// InformixStrings.UnqualifiedDataType.
        /// </summary>
        public override void ValidateTypeName(string dbTypeName)
        {
            if (_disallowedMappings.Contains(dbTypeName))
                throw new System.ArgumentException(InformixStrings.UnqualifiedDataType(dbTypeName));
        }


        /// <summary>
        /// Returns the live dictionary, not a copy; the read-only interface only stops changes
        /// through this reference.
        /// </summary>
        protected override System.Collections.Generic.IReadOnlyDictionary<System.Type, TypeMapping> GetClrTypeMappings()
        {
            return _clrTypeMappings;
        }


        /// <summary>
        /// Returns the same instance on every call, so lookups keep the OrdinalIgnoreCase comparer
        /// given at construction.
        /// </summary>
        protected override System.Collections.Generic.IReadOnlyDictionary<string, TypeMapping> GetDbTypeMappings()
        {
            return _dbTypeMappings;
        }

    }
}
