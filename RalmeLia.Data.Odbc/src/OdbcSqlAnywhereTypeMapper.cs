/*
 * Maps CLR types and SQL Anywhere type names to TypeMapping instances for ODBC parameters and
 * literals. The constructor fills three tables from shared mapping fields: case-insensitive names
 * to mappings, CLR types to mappings, and names that are rejected without a length. It also builds
 * the sized byte-array and string mappers. FindMapping unwraps nullable and enum types, answers
 * string and byte[] itself, and leaves other types to the base implementation. The two Get
 * overrides expose the name and CLR tables. ValidateTypeName rejects the bare names in the
 * length-required set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RalmeLia.Commons;

namespace RalmeLia.Data.Odbc
{
	/// <summary>
	/// SqlAnywhere implementation for <see cref="TypeMapper"/>
	/// </summary>
	public class OdbcSqlAnywhereTypeMapper : TypeMapper
	{

		/// <summary>
		/// Database type names that require a length or precision.
		/// </summary>
		protected HashSet<string> _disallowedMappings;

		/// <summary>
		/// Mappings by database type name.
		/// </summary>
		protected Dictionary<string, TypeMapping> _dbTypeMappings;

		/// <summary>
		/// Mappings by CLR type.
		/// </summary>
		protected Dictionary<Type, TypeMapping> _clrTypeMappings;

		/// <summary>
		/// These are the unbounded and key-sized string mappings handed to StringMapper, with keys
		/// of 450 Unicode or 900 ANSI characters. FindMapping also returns the unbounded Unicode
		/// one for string.
		/// </summary>
		private readonly OdbcStringTypeMapping _unboundedUnicodeString = new OdbcStringTypeMapping("nvarchar(max)");
		private readonly OdbcStringTypeMapping _keyUnicodeString = new OdbcStringTypeMapping("nvarchar(450)", size: 450);
		private readonly OdbcStringTypeMapping _unboundedAnsiString = new OdbcStringTypeMapping("varchar(max)", dbType: DbType.AnsiString);
		private readonly OdbcStringTypeMapping _keyAnsiString = new OdbcStringTypeMapping("varchar(900)", dbType: DbType.AnsiString, size: 900);

		/// <summary>
		/// These are the binary counterparts handed to ByteArrayMapper. FindMapping also returns
		/// _unboundedBinary for byte[].
		/// </summary>
		private readonly OdbcByteArrayTypeMapping _unboundedBinary = new OdbcByteArrayTypeMapping("varbinary(max)", DbType.Binary);
		private readonly OdbcByteArrayTypeMapping _keyBinary = new OdbcByteArrayTypeMapping("varbinary(900)", DbType.Binary, 900);

		/// <summary>
		/// A fixed 8-byte binary that only the rowversion name maps to.
		/// </summary>
		private readonly OdbcByteArrayTypeMapping _rowversion = new OdbcByteArrayTypeMapping("rowversion", DbType.Binary, size: 8);
		/// <summary>
		/// Serves the CLR char type only. The name table maps "char" to _fixedLengthAnsiString
		/// instead.
		/// </summary>
		private readonly OdbcCharTypeMapping _char = new OdbcCharTypeMapping("char", DbType.AnsiString);

		private readonly OdbcStringTypeMapping _fixedLengthUnicodeString = new OdbcStringTypeMapping("nchar", DbType.String);
		private readonly OdbcStringTypeMapping _variableLengthUnicodeString = new OdbcStringTypeMapping("nvarchar");
		private readonly OdbcLongStringTypeMapping _longVariableLengthUnicodeString = new OdbcLongStringTypeMapping("long nvarchar");

		private readonly OdbcStringTypeMapping _fixedLengthAnsiString = new OdbcStringTypeMapping("char", dbType: DbType.AnsiString);
		private readonly OdbcStringTypeMapping _variableLengthAnsiString = new OdbcStringTypeMapping("varchar", dbType: DbType.AnsiString);
		private readonly OdbcLongStringTypeMapping _longVariableLengthAnsiString = new OdbcLongStringTypeMapping("long varchar", dbType: DbType.AnsiString);

		private readonly IntTypeMapping _int = new IntTypeMapping("int", DbType.Int32);
		private readonly LongTypeMapping _long = new LongTypeMapping("bigint", DbType.Int64);
		private readonly ShortTypeMapping _short = new ShortTypeMapping("smallint", DbType.Int16);
		private readonly ByteTypeMapping _byte = new ByteTypeMapping("tinyint", DbType.Byte);
		private readonly OdbcFloatTypeMapping _float = new OdbcFloatTypeMapping("float", DbType.Single);
		private readonly OdbcDoubleTypeMapping _double = new OdbcDoubleTypeMapping("double", DbType.Double);
		private readonly DecimalTypeMapping _decimal = new DecimalTypeMapping("decimal", DbType.Decimal);

		private readonly OdbcByteArrayTypeMapping _variableLengthBinary = new OdbcByteArrayTypeMapping("varbinary", DbType.Binary);
		private readonly OdbcByteArrayTypeMapping _fixedLengthBinary = new OdbcByteArrayTypeMapping("binary", DbType.Binary);
		private readonly OdbcLongByteArrayTypeMapping _longBinary = new OdbcLongByteArrayTypeMapping("long binary", DbType.Binary);
		/// <summary>
		/// The geography name also maps to this instance.
		/// </summary>
		private readonly OdbcByteArrayTypeMapping _hierarchyidBinary = new OdbcByteArrayTypeMapping("hierarchyid", DbType.Binary);

		/// <summary>
		/// Date and datetime names use the SQL Anywhere subclass, which changes how
		/// fractional-second values are bound as parameters.
		/// </summary>
		private readonly SqlAnywhereDateTimeTypeMapping _date = new SqlAnywhereDateTimeTypeMapping("date", DbType.Date);
		private readonly SqlAnywhereDateTimeTypeMapping _datetime = new SqlAnywhereDateTimeTypeMapping("datetime", DbType.DateTime);
		private readonly SqlAnywhereDateTimeTypeMapping _datetime2 = new SqlAnywhereDateTimeTypeMapping("datetime2", DbType.DateTime2);
		private readonly OdbcDateTimeOffsetTypeMapping _datetimeoffset = new OdbcDateTimeOffsetTypeMapping("datetimeoffset", DbType.DateTimeOffset);
		private readonly SqlAnywhereTimeSpanTypeMapping _time = new SqlAnywhereTimeSpanTypeMapping("time", DbType.Time);

		private readonly BoolTypeMapping _bool = new BoolTypeMapping("bit", DbType.Boolean);

		private readonly GuidTypeMapping _uniqueidentifier = new GuidTypeMapping("uniqueidentifier", DbType.Guid);


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="options"></param>
		public OdbcSqlAnywhereTypeMapper(IDataContextOptions options) : base(options)
		{

			// Several names share one instance, so "int" and "integer" both give _int. Unsigned
			// names map to the next wider signed mapping, for example "unsigned int" to bigint and
			// "unsigned bigint" to decimal, and the wider type holds the full unsigned range.
			_dbTypeMappings = new Dictionary<string, TypeMapping>(StringComparer.OrdinalIgnoreCase)
			{
				{ "bigint", _long },
				{ "binary varying", _variableLengthBinary },
				{ "binary", _fixedLengthBinary },
				{ "hierarchyid" , _hierarchyidBinary },
				{ "geography" , _hierarchyidBinary },
				{ "bit", _bool },
				{ "char varying", _variableLengthAnsiString },
				{ "char", _fixedLengthAnsiString },
				{ "character varying", _variableLengthAnsiString },
				{ "character", _fixedLengthAnsiString },
				{ "date", _date },
				{ "datetime", _datetime },
				{ "datetime2", _datetime2 },
				{ "datetimeoffset", _datetimeoffset },
				{ "dec", _decimal },
				{ "decimal", _decimal },
				{ "double", _double },
				{ "float", _float },
				{ "image" , _longBinary },
				{ "int", _int },
				{ "integer", _int },
				{ "long varbit", _longVariableLengthAnsiString },
				{ "long binary" , _longBinary },
				{ "long nvarchar", _longVariableLengthUnicodeString },
				{ "long varchar", _longVariableLengthAnsiString },
				{ "money", _decimal },
				{ "national char varying", _variableLengthUnicodeString },
				{ "national character varying", _variableLengthUnicodeString },
				{ "national character", _fixedLengthUnicodeString },
				{ "nchar", _fixedLengthUnicodeString },
				{ "ntext", _longVariableLengthUnicodeString },
				{ "numeric", _decimal },
				{ "nvarchar", _variableLengthUnicodeString },
				{ "st_geometry", _variableLengthUnicodeString },
				{ "real", _float },
				{ "rowversion", _rowversion },
				{ "smalldatetime", _datetime },
				{ "smallint", _short },
				{ "smallmoney", _decimal },
				{ "text", _longVariableLengthAnsiString },
				{ "time", _time },
				{ "timestamp", _datetime },
				{ "timestamp with time zone", _variableLengthAnsiString },
				{ "tinyint", _byte },
				{ "uniqueidentifier", _uniqueidentifier },
				{ "unsigned bigint", _decimal },
				{ "unsigned int", _long },
				{ "unsigned smallint", _int },
				{ "varbinary", _variableLengthBinary },
				{ "varchar", _variableLengthAnsiString },
				{ "varbit" , _variableLengthAnsiString },
				{ "xml", _longVariableLengthUnicodeString }
			};

			// Keys are plain underlying types. Nullable and enum wrappers are removed in
			// FindMapping first, and string and byte[] never need an entry here.
			_clrTypeMappings = new Dictionary<Type, TypeMapping>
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
				{ typeof(char), _char }
			};

			// Every name here is also in _dbTypeMappings, yet ValidateTypeName throws when it
			// arrives without a length. The check is an exact set lookup, so "varchar" fails while
			// "varchar(20)" is not in the set and passes.
			_disallowedMappings = new HashSet<string>(new[]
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
			}, StringComparer.OrdinalIgnoreCase);

			// Passes 8000, the unbounded mapping twice, the 900-byte key mapping and a factory.
			// The factory turns a size of 100 into varbinary(100) with Size 100.
			ByteArrayMapper =
				new ByteArrayTypeMapper(
					8000,
					_unboundedBinary,
					_unboundedBinary,
					_keyBinary,
					size => new OdbcByteArrayTypeMapping($"varbinary({size})", DbType.Binary, size));

			// Strings follow the same pattern in two groups. The ANSI group uses 8000 and
			// varchar(n), and the Unicode group uses 4000 and nvarchar(n), so a Unicode size of 50
			// yields nvarchar(50).
			StringMapper =
				new StringTypeMapper(
					8000,
					_unboundedAnsiString,
					_unboundedAnsiString,
					_keyAnsiString,
					size => new OdbcStringTypeMapping($"varchar({size})", DbType.AnsiString, false, size),
					4000,
					_unboundedUnicodeString,
					_unboundedUnicodeString,
					_keyUnicodeString,
					size => new OdbcStringTypeMapping($"nvarchar({size})", size: size));
		}

		/// <inheritdoc/>
		public override IByteArrayTypeMapper ByteArrayMapper { get; }

		/// <inheritdoc/>
		public override IStringTypeMapper StringMapper { get; }

		/// <inheritdoc />
		public override void ValidateTypeName(string dbTypeName)
		{
			// The set ignores case, so "VARCHAR" is rejected just like "varchar".
			if (_disallowedMappings.Contains(dbTypeName))
			{
				throw new ArgumentException(OdbcStrings.UnqualifiedDataType(dbTypeName));
			}
		}
		/// <inheritdoc />
		public override TypeMapping FindMapping(Type clrType)
		{

			Check.NotNull(clrType, nameof(clrType));

			// The nullable wrapper is removed first and enum unwrapping is then applied to the
			// result, so a nullable enum goes through both steps.
			clrType = TypeHelper.UnwrapEnumType(TypeHelper.UnwrapNullableType(clrType));

			// These two are answered here without consulting _clrTypeMappings, which has no entry
			// for them.
			if (clrType == typeof(string)) return _unboundedUnicodeString;
			if (clrType == typeof(byte[])) return _unboundedBinary;

			return base.FindMapping(clrType);

		}
		/// <inheritdoc />
		protected override IReadOnlyDictionary<Type, TypeMapping> GetClrTypeMappings()
		{
			// Returns the field itself rather than a copy, so later changes to the protected
			// dictionary show through.
			return _clrTypeMappings;
		}
		/// <inheritdoc />
		protected override IReadOnlyDictionary<string, TypeMapping> GetDbTypeMappings()
		{
			return _dbTypeMappings;
		}

	}

}
