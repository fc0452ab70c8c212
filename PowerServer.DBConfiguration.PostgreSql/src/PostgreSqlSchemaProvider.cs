using PowerServer.Tools.Sdk;
using System;
using System.Data;

namespace PowerServer.DBConfiguration.PostgreSql;

/// <summary>
/// PostgreSQL schema through Npgsql's metadata collections; column types map to .NET types by
/// PostgreSqlExtensions.
/// </summary>
internal class PostgreSqlSchemaProvider(IDbConnection connection) : DbSchemaProvider(connection)
{
    public override string DefaultSchemaName => "public";

    protected override Type? ConvertNetType(string dbType) => dbType.ConvertNetType();
}
