/*
 * Maps a PostgreSQL type name, written as text, to the .NET type used for its values.
 * ConvertNetType cuts any parenthesised modifier off the name, then looks up the remaining base
 * name in a static, case-insensitive table. It returns null when no entry matches. Several
 * PostgreSQL names share one .NET type, for example "int" and "integer".
 */
using Npgsql.PostgresTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using PowerServer.Tools.Sdk;
using System.Net.NetworkInformation;
using Npgsql;
using NpgsqlTypes;

namespace PowerServer.DBConfiguration.PostgreSql;

internal static class PostgreSqlExtensions
{
    /// <summary>
    /// Returns the table's type for the name's base part, or null. Callers must null-check the
    /// result before using it.
    /// </summary>
    public static Type ConvertNetType(this string typeName)
    {
        string dbTypeStr = typeName;
        // Only text before the first "(" is kept. So "numeric(10,2)" becomes "numeric" (Decimal),
        // and "timestamp(3) with time zone" becomes "timestamp" (DateTime). A "(" at index 0 fails
        // the > 0 test, so that name is looked up whole.
        if (dbTypeStr.IndexOf("(") > 0)
        {
            dbTypeStr = dbTypeStr.Substring(0, dbTypeStr.IndexOf("("));
        }
        if (PostgreSqlType.Keys.Contains(dbTypeStr))
        {
            return PostgreSqlType[dbTypeStr];
        }

        // Names absent from the table give null, including array spellings such as "integer[]",
        // since "[]" is never stripped.
        return null;
    }

    /// <summary>
    /// Because of OrdinalIgnoreCase, "INTEGER" and "Integer" both match the "integer" key.
    /// </summary>
    private static readonly Dictionary<string, Type> PostgreSqlType = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
    {
        {"bool", typeof(System.Boolean)},
        {"boolean", typeof(System.Boolean)},
        {"smallint", typeof(System.Int16)},
        {"int", typeof(System.Int32)},
        {"integer", typeof(System.Int32)},
        {"bigint", typeof(System.Int64)},
        {"real", typeof(System.Single)},
        {"double precision", typeof(System.Double)},
        {"numeric", typeof(System.Decimal)},
        {"money", typeof(System.Decimal)},
        {"text", typeof(System.String)},
        {"character varying", typeof(System.String)},
        {"character", typeof(System.String)},
        {"citext", typeof(System.String)},
        {"json", typeof(System.String)},
        {"jsonb", typeof(System.String)},
        {"xml", typeof(System.String)},
        {"point", typeof(NpgsqlPoint)},
        {"lseg", typeof(NpgsqlLSeg)},
        {"path", typeof(NpgsqlPath)},
        {"polygon", typeof(NpgsqlPolygon)},
        {"line", typeof(NpgsqlLine)},
        {"circle", typeof(NpgsqlCircle)},
        {"box", typeof(NpgsqlBox)},
        {"bit", typeof(System.Collections.BitArray)},
        {"bit varying", typeof(System.Collections.BitArray)},
        {"hstore", typeof(Dictionary<string, string>)},
        {"uuid", typeof(System.Guid)},
        {"cidr", typeof(System.ValueTuple<System.Net.IPAddress, System.Int32>)},
        {"inet", typeof(System.Net.IPAddress)},
        {"macaddr", typeof(System.Net.NetworkInformation.PhysicalAddress)},
        {"tsquery", typeof(NpgsqlTsQuery)},
        {"tsvector", typeof(NpgsqlTsVector)},
        {"date", typeof(System.DateTime)},
        {"interval", typeof(System.TimeSpan)},
        {"timestamp", typeof(System.DateTime)},
        {"timestamp with time zone", typeof(System.DateTime)},
        {"time", typeof(System.TimeSpan)},
        {"time with time zone", typeof(System.DateTimeOffset)},
        {"bytea", typeof(System.Byte[])},
        {"oid", typeof(System.UInt32)},
        {"xid", typeof(System.UInt32)},
        {"cid", typeof(System.UInt32)},
        {"oidvector", typeof(System.UInt32[])},
        {"name", typeof(System.String)},
        {"char", typeof(System.Char)},
        {"record", typeof(System.Object[])},
        {"range subtypes", typeof(NpgsqlRange<>)},
        {"array types", typeof(System.Array)}
    };
}
