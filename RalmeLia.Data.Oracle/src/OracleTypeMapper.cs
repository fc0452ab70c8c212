using System.Data;
using Oracle.ManagedDataAccess.Client;

using RalmeLia.Commons;
namespace RalmeLia.Data.Oracle;

/// <summary>
/// Oracle specific type mapper and converter.
/// </summary>
public class OracleTypeMapper : TypeMapper
{
    /// <summary>
    /// Each mapping field is a shared instance; several database type names in the lookup table
    /// below point at the same field, so changing one field changes every alias that uses it.
    /// </summary>
    private readonly OracleStringTypeMapping _fixedLengthUnicodeString
        = new("nchar", DbType.StringFixedLength, true); // NCHAR is Unicode and fixed-length. Space padded.

    private readonly OracleStringTypeMapping _variableLengthUnicodeString
        = new("nvarchar", unicode: true); // NVARCHAR is Unicode and variable-length.

    private readonly OracleStringTypeMapping _nvarchar2
        = new("nvarchar2", unicode: true); // NVARCHAR2 is Oracle specific and it is variable-length.

    private readonly OracleStringTypeMapping _char
        = new("char", DbType.AnsiStringFixedLength); // CHAR is Ansi and fixed-length. Space padded.

    private readonly OracleStringTypeMapping _variableLengthAnsiString
        = new("varchar", DbType.AnsiString); // VARCHAR is Ansi and variable-length.

    private readonly OracleClobTypeMapping _nclob
        = new("nclob", OracleDbType.NClob, DbType.String, true); // NCLOB is Oracle specific and it is for unicode charector and size not specified (till 2-16 GB).

    private readonly OracleClobTypeMapping _clob
        = new("clob", OracleDbType.Clob, DbType.AnsiString, false); // CLOB is Oracle specific and it is for ansi charector and size not specified (till 2-16 GB).

    private readonly OracleClobTypeMapping _oracleLong
        = new("long", OracleDbType.Long, DbType.AnsiString, false); // LONG is Oracle specific and it is for ansi charector and size not specified.

    private readonly OracleByteArrayTypeMapping _binary
        // BINARY is for binary and store byte array
        = new("binary", DbType.Binary);

    private readonly OracleByteArrayTypeMapping _binaryVarying
        // BINARY VARYING is for binary and store byte array
        = new("binary varying", DbType.Binary);

    private readonly OracleByteArrayTypeMapping _bfile
        // BFILE is for binary and store byte array
        = new("bfile", DbType.Binary);

    private readonly OracleByteTypeMapping _byte
        // TINYINT is Oracle specific and and it is for 1 byte
        // It is same as BYTE, NUMBER(3, 0) and NUMBER(4, 0).
        // This type mapping will use _decimal when it detects any to save the byte and when the value is greater the byte.
        = new("tinyint", DbType.Byte);

    private readonly OracleByteArrayTypeMapping _longRaw
        // LONG RAW is for binary and variable length and size is specified.
        = new("Long Raw", DbType.Binary);

    private readonly OracleByteArrayTypeMapping _raw
        // RAW is for binary and variable length and size is specified.
        = new("Raw", DbType.Binary);

    private readonly OracleByteArrayTypeMapping _blob
        // BLOB is for binary and size not specified.
        = new("blob", DbType.Binary);

    private readonly OracleIntTypeMapping _int
        // INTEGER is Oracle specific and it is for 4 bytes integer -2,147,483,648 through 2,147,483,647.
        // It is same as INT and INT4. And also same as NUMBER(9, 0), NUMBER(8, 0), NUMBER(7, 0), NUMBER(6, 0) and NUMBER(5, 0).
        // This type mapping will use _decimal when it detects any of these to save the value as int and when the value is greater than int.
        = new("int", DbType.Int32);

    private readonly OracleLongTypeMapping _long
        // LONG is for 8 bytes of -9,223,372,036,854,775,808 through 9,223,372,036,854,775,807 and it supports as NUMBER(18, 0).
        = new("long", DbType.Int64);

    private readonly OracleShortTypeMapping _short
        // SHORT is Oracle specific and it is for 2 bytes integer -32,768 through 32,767.
        // It is same as SMALLINT and INT2. And also same as NUMBER(5, 0), NUMBER(4, 0), NUMBER(3, 0) and NUMBER(2, 0).
        // This type mapping will use _decimal when it detects any of these to save the value as short and when the value is greater than short.
        = new("short", DbType.Int16);

    private readonly OracleDoubleTypeMapping _binaryDouble
        // BINARY_DOUBLE is Oracle specific and it is for 8 bytes of 
        // Positive numbers in the range 2.23E â€“308 to 1.79E308
        // Negative numbers in the range -1.79E308 to -2.23E-308
        // 0 and it can be positive or negative
        // IEEE754-style double-precision (64-bit) binary floating point number. 
        = new("binary_double", DbType.Double);

    private readonly OracleDoubleTypeMapping _double
        // DOUBLE is for 8 bytes of 1.797693134862315E+308 through 4.94065645841247E-324 and it supports as Number(15, 0).
        = new("double", DbType.Double);

    private readonly OracleFloatTypeMapping _binaryFloat
        // BINARY_FLOAT is Oracle specific and it is for 4 bytes of 
        // Positive numbers in the range 1.18E â€“ 38 to 3.40E38
        // Negative numbers in the range -3.40E38 to -1.18E-38
        // 0 and it can be positive or negative
        // IEEE754-style single-precision (32-bit) binary floating point number.
        = new("binary_float", DbType.Single);

    private readonly OracleFloatTypeMapping _single
        // SINGLE and FLOAT is for 4 bytes of 3.402823E+38 through 1.175494E-38 and it supports as Number(7, 0).
        = new("float", null);

    private readonly OracleDecimalTypeMapping _decimal
        // NUMBER is Oracle specific for decimal values.
        = new("decimal", DbType.Decimal);

    private readonly OracleDateTimeTypeMapping _date
        // Oracle DATE stores date and time with second precision.
        = new("date", DbType.Date);

    private readonly OracleDateTimeTypeMapping _timestamp
        // TIMESTAMP stores date and time with fraction of second precision.
        = new("datetime", DbType.DateTime);

    private readonly OracleTimeSpanTypeMapping _time
        = new("time");

    private readonly OracleDateTimeOffsetTypeMapping _datetimeoffset
        = new("datetimeoffset", DbType.DateTimeOffset);

    private readonly OracleCursorTypeMapping _cursor
        = new("sys_refcursor");

    private readonly OracleCursorTypeMapping _refCursor
        = new("ref cursor");
    private readonly OracleBoolTypeMapping _bool =
        new("bit", DbType.Boolean);

    private readonly OracleTimeSpanTypeMapping _intervalDay
        // INTERVAL DAY is for specifing an interval value in time. Please refer to Oracle:INTERVAL DAY TO SECOND Data Type for details
        = new("interval day");

    private readonly OracleLongTypeMapping _intervalYear
        // INTERVAL YEAR is for specifing an interval value in time. Please refer to Oracle:INTERVAL YEAR TO MONTH Data Type for details
        = new("interval year");

    /// <summary>
    /// Null when the options passed in are not a DataContextOptions, including the parameterless
    /// constructor, which passes null.
    /// </summary>
    private readonly DataContextOptions? _options;

    private readonly InternalStringTypeMapping _internalStringTypeMapping;
    /// <summary>
    /// Lookup is case-insensitive, so "VARCHAR2" and "varchar2" resolve to the same mapping; adding
    /// a key that differs only in case throws at construction.
    /// </summary>
    private readonly Dictionary<string, TypeMapping> _dbTypeMappings;
    private readonly Dictionary<Type, TypeMapping> _clrTypeMappings;

    /// <summary>
    /// Create a new instance of OracleTypeMapper.
    /// </summary>
    public OracleTypeMapper() : this((IDataContextOptions)null!)
    {
    }
    /// <summary>
    /// Create a new instance of OracleTypeMapper.
    /// </summary>
    public OracleTypeMapper(IDataContextOptions contextOptions) : base(contextOptions)
    {
        _options = contextOptions as DataContextOptions;
        _internalStringTypeMapping = new InternalStringTypeMapping(_options);

        // "float" and "real" map to _decimal, not _single, so a column declared FLOAT reads back
        // as decimal; only the name "single" reaches _single.
        _dbTypeMappings = new Dictionary<string, TypeMapping>(StringComparer.OrdinalIgnoreCase)
            {
                {"varchar", _variableLengthAnsiString            },
                {"varchar2", _variableLengthAnsiString           },
                {"nvarchar2", _nvarchar2                         },
                {"xmltype", _variableLengthAnsiString            },
                {"rowid", _variableLengthAnsiString              },
                {"urowid", _variableLengthUnicodeString          },
                {"char varying", _variableLengthAnsiString       },
                {"char", _char                                   },
                {"character varying", _variableLengthAnsiString  },
                {"character", _char                              },
                {"long", _oracleLong                             },
                {"national char varying", _variableLengthUnicodeString },
                {"national character varying", _variableLengthUnicodeString    },
                {"national character", _fixedLengthUnicodeString               },
                {"nchar", _fixedLengthUnicodeString              },
                {"nvarchar", _variableLengthUnicodeString        },
                {"clob", _clob                                   },
                {"nclob", _nclob                                 },
                {"bfile", _bfile                                 },
                {"blob", _blob                                   },
                {"binary varying", _binaryVarying                },
                {"binary", _binary                               },
                {"binary_double", _binaryDouble                  },
                {"binary_float", _binaryFloat                    },
                {"raw", _raw                                     },
                {"longraw", _longRaw                             },
                {"bit", _bool                                    },
                {"boolean", _bool                                },
                {"pl/sql boolean", _bool                         },
                {"dec", _decimal                                 },
                {"decimal", _decimal                             },
                {"double", _double                               },
                {"float", _decimal                               },
                {"int", _int                                     },
                {"integer", _int                                 },
                {"real", _decimal                                },
                {"smallint", _short                              },
                {"single", _single                               },
                {"short", _short                                 },
                {"number", _decimal                              },
                {"date", _date                                   },
                {"timestamp", _timestamp                         },
                {"timestampltz", _timestamp                      },
                {"timestamptz", _timestamp                       },
                {"timestamp with time zone", _timestamp          },
                {"timestamp with local time zone", _timestamp    },
                {"sys_refcursor", _cursor                        },
                {"ref cursor", _refCursor                        },
                {"interval day", _intervalDay                    },
                {"interval day to second", _intervalDay          },
                {"interval year", _intervalYear                  },
                {"interval year to month", _intervalYear         }
            };

        // Keys are exact CLR types; nullable, enum and array element types are unwrapped in
        // FindMapping before this table is consulted, and string and byte[] never reach it.
        _clrTypeMappings = new Dictionary<Type, TypeMapping>()
            {
                { typeof(int), _int },
                { typeof(long), _long },
                { typeof(DateTime), _timestamp },
                { typeof(bool), _bool },
                { typeof(byte), _byte },
                { typeof(double), _double },
                { typeof(DateTimeOffset), _datetimeoffset },
                { typeof(short), _short },
                { typeof(float), _single },
                { typeof(decimal), _decimal },
                { typeof(TimeSpan), _time },
                { typeof(char), _char },
                { typeof(ICursor), _cursor }
            };
    }

    /// <summary>
    /// Get CLR type mappings.
    /// </summary>
    /// <returns>CLR type mappings dictionary.</returns>
    protected override IReadOnlyDictionary<Type, TypeMapping> GetClrTypeMappings() => _clrTypeMappings;

    /// <summary>
    /// Get DB data type mappings.
    /// </summary>
    /// <returns>DB data type nameds type mappings dictionary.</returns>
    protected override IReadOnlyDictionary<string, TypeMapping> GetDbTypeMappings() => _dbTypeMappings;

    /// <summary>
    /// Get the type mapping for the specified type.
    /// </summary>
    /// <param name="clrType">The CLR type.</param>
    /// <returns>The mapping type.</returns>
    public override TypeMapping FindMapping(Type clrType)
    {
        Check.NotNull(clrType, nameof(clrType));

        // Arrays other than byte[] are bound as associative arrays, so the mapping is chosen from
        // the element type; for example, int[] resolves like int.
        if (clrType.IsArray && clrType != typeof(byte[]))
            clrType = clrType.GetElementType()!;

        // Nullable is unwrapped before enum, so int? and a nullable enum both reduce to their
        // underlying type.
        clrType = TypeHelper.UnwrapEnumType(TypeHelper.UnwrapNullableType(clrType));

        // Strings use the options-aware internal mapping rather than a fixed string mapping, so
        // string handling can follow the context options.
        if (clrType == typeof(string))
            return _internalStringTypeMapping;

        if (clrType == typeof(byte[]))
            return _blob;

        return base.FindMapping(clrType);
    }

    /// <summary>
    /// Any name containing "number" is sized by its precision and scale; all other names fall back
    /// to the base lookup.
    /// </summary>
    protected override TypeMapping? CreateMappingFromDbType(string dbTypeName)
    {
        if (dbTypeName.Contains("number"))
        {
            return GetNumberTypeMapping(dbTypeName);
        }
        return base.CreateMappingFromDbType(dbTypeName);
    }

    /// <summary>
    /// Only a "number(p,s)" form with exactly one comma is narrowed; "number", "number(10)" or an
    /// unparsable precision falls back to decimal.
    /// </summary>
    private TypeMapping? GetNumberTypeMapping(string dbTypeName)
    {
        string[] parts = dbTypeName.Split(',');
        string typeMappingName = "decimal";

        //NOTE: Whether it has decimal precission
        if (parts.Length == 2)
        {
            // Precision is read after the opening parenthesis; if there is none, IndexOf gives -1
            // and the whole first part is parsed, which fails for "number(" style text, leaving
            // precisionParsed false.
            bool precisionParsed = int.TryParse(parts[0].Substring(parts[0].IndexOf("(") + 1), out int precission);
            // A scale of 0, or a scale that will not parse, is treated as an integer type.
            if (int.TryParse(parts[1].Trim(')'), out int decimals) && decimals > 0)
            { //No need to consider precission
                if (precisionParsed)
                { //We can use a mapping with the decimals values
                    // With a positive scale, number(7,2) becomes single and number(12,3) becomes
                    // double; precision above 15 stays decimal.
                    if (precission <= 7)
                        return _single;
                    else if (precission <= 15)
                        typeMappingName = "double";
                }
            }
            else
            {//No decimals part is specified
                if (precisionParsed)
                {
                    // With no scale, number(4,0) becomes short, number(9,0) int, number(18,0) long
                    // and number(19,0) stays decimal.
                    if (precission <= 4)
                        typeMappingName = "short";
                    else if (precission <= 9)
                        typeMappingName = "int";
                    else if (precission > 9 && precission <= 18)
                        return _long;
                }
            }
        }

        // The DbTypeName check ensures an alias key is not accepted unless the mapping it points
        // at carries that same name, otherwise null is returned.
        if (GetDbTypeMappings().TryGetValue(typeMappingName, out var typeMapping) &&
            typeMapping.DbTypeName.Equals(typeMappingName, StringComparison.OrdinalIgnoreCase))
            return typeMapping;

        return null;
    }
}
