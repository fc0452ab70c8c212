/*
 * Maps database column type names, as reported in schema metadata, to the .NET types used for
 * column values. The lookup matches the whole name while ignoring case. A name that is not in the
 * table yields null rather than a default type.
 */
using IBM.Data.Db2;
using System;
using System.Collections.Generic;

namespace PowerServer.DBConfiguration.DB2;
/// <summary>
/// Holds one fixed lookup table and a string extension method over it; the code here only reads the
/// table after it is built.
/// </summary>
internal static class DB2Extensions
{
    /// <summary>
    /// Character and large text types map to string. Bigserial, serial8, bigint and int8 map to
    /// long, and serial and integer map to int. Decimal, money and numeric map to decimal. Double,
    /// double precision and float map to double, while real and smallfloat map to float. Smallint
    /// and boolean both map to short, and blob and byte map to byte[]. Date, any datetime qualifier
    /// starting at year, month or day, and any ending in fraction map to DateTime. Time and the
    /// remaining hour, minute or second qualifiers map to TimeSpan. Every interval qualifier maps
    /// to string.
    /// </summary>
    private static readonly Dictionary<string, Type> InformixType =
         new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
         {
         {
                 "character varying",
                 typeof(string)
         },
         {
                 "varchar",
                 typeof(string)
         },
         {
                 "nvarchar",
                 typeof(string)
         },
         {
                 "char",
                 typeof(string)
         },
         {
                 "nchar",
                 typeof(string)
         },
         {
                 "clob",
                 typeof(string)
         },
         {
                 "text",
                 typeof(string)
         },
         {
                 "lvarchar",
                 typeof(string)
         },
         {
                 "bigserial",
                 typeof(long)
         },
         {
                 "serial8",
                 typeof(long)
         },
         {
                 "bigint",
                 typeof(long)
         },
         {
                 "int8",
                 typeof(long)
         },
         {
                 "decimal",
                 typeof(decimal)
         },
         {
                 "money",
                 typeof(decimal)
         },
         {
                 "numeric",
                 typeof(decimal)
         },
         {
                 "double",
                 typeof(double)
         },
         {
                 "double precision",
                 typeof(double)
         },
         {
                 "float",
                 typeof(double)
         },
         {
                 "serial",
                 typeof(int)
         },
         {
                 "integer",
                 typeof(int)
         },
         {
                 "real",
                 typeof(float)
         },
         {
                 "smallfloat",
                 typeof(float)
         },
         {
                 "smallint",
                 typeof(short)
         },
         {
                 "boolean",
                 typeof(short)
         },
         {
                 "blob",
                 typeof(byte[])
         },
         {
                 "byte",
                 typeof(byte[])
         },
         {
                 "date",
                 typeof(DateTime)
         },
         {
                 "datetime year to year",
                 typeof(DateTime)
         },
         {
                 "datetime year to month",
                 typeof(DateTime)
         },
         {
                 "datetime year to day",
                 typeof(DateTime)
         },
         {
                 "datetime year to hour",
                 typeof(DateTime)
         },
         {
                 "datetime year to minute",
                 typeof(DateTime)
         },
         {
                 "datetime year to second",
                 typeof(DateTime)
         },
         {
                 "datetime year to fraction",
                 typeof(DateTime)
         },
         {
                 "datetime month to month",
                 typeof(DateTime)
         },
         {
                 "datetime month to day",
                 typeof(DateTime)
         },
         {
                 "datetime month to hour",
                 typeof(DateTime)
         },
         {
                 "datetime month to minute",
                 typeof(DateTime)
         },
         {
                 "datetime month to second",
                 typeof(DateTime)
         },
         {
                 "datetime month to fraction",
                 typeof(DateTime)
         },
         {
                 "datetime day to day",
                 typeof(DateTime)
         },
         {
                 "datetime day to hour",
                 typeof(DateTime)
         },
         {
                 "datetime day to minute",
                 typeof(DateTime)
         },
         {
                 "datetime day to second",
                 typeof(DateTime)
         },
         {
                 "datetime day to fraction",
                 typeof(DateTime)
         },
         {
                 "datetime hour to fraction",
                 typeof(DateTime)
         },
         {
                 "datetime minute to fraction",
                 typeof(DateTime)
         },
         {
                 "datetime second to fraction",
                 typeof(DateTime)
         },
         {
                 "datetime fraction to fraction",
                 typeof(DateTime)
         },
         {
                 "time",
                 typeof(TimeSpan)
         },
         {
                 "datetime hour to hour",
                 typeof(TimeSpan)
         },
         {
                 "datetime hour to minute",
                 typeof(TimeSpan)
         },
         {
                 "datetime hour to second",
                 typeof(TimeSpan)
         },
         {
                 "datetime minute to minute",
                 typeof(TimeSpan)
         },
         {
                 "datetime minute to second",
                 typeof(TimeSpan)
         },
         {
                 "datetime second to second",
                 typeof(TimeSpan)
         },
         {
                 "interval year to year",
                 typeof(string)
         },
         {
                 "interval year to month",
                 typeof(string)
         },
         {
                 "interval month to month",
                 typeof(string)
         },
         {
                 "interval day to day",
                 typeof(string)
         },
         {
                 "interval day to hour",
                 typeof(string)
         },
         {
                 "interval day to minute",
                 typeof(string)
         },
         {
                 "interval day to second",
                 typeof(string)
         },
         {
                 "interval day to fraction",
                 typeof(string)
         },
         {
                 "interval hour to hour",
                 typeof(string)
         },
         {
                 "interval hour to minute",
                 typeof(string)
         },
         {
                 "interval hour to second",
                 typeof(string)
         },
         {
                 "interval hour to fraction",
                 typeof(string)
         },
         {
                 "interval minute to minute",
                 typeof(string)
         },
         {
                 "interval minute to second",
                 typeof(string)
         },
         {
                 "interval minute to fraction",
                 typeof(string)
         },
         {
                 "interval second to second",
                 typeof(string)
         },
         {
                 "interval second to fraction",
                 typeof(string)
         },
         {
                 "interval fraction to fraction",
                 typeof(string)
         }};
    /// <summary>
    /// The name must equal a key apart from case. A name with extra text, such as a length or
    /// precision suffix or surrounding spaces, returns null: "DECIMAL" gives decimal, but
    /// "decimal(10,2)" gives null.
    /// </summary>
    public static Type? ConvertNetType(this string typeName)
    {
        // The table's OrdinalIgnoreCase comparer lets "VARCHAR" and "varchar" find the same entry.
        // A null name would make TryGetValue throw ArgumentNullException, which is why the schema
        // provider passes an empty string instead, and that finds no entry.
        if (InformixType.TryGetValue(typeName, out Type? value))
        {
            // The stored Type is returned as is; for example "serial" gives int and "boolean"
            // gives short.
            return value;
        }

        // Unknown names fall through to null, and the schema provider stores that null as the
        // column's DataType.
        return null;
    }
}
