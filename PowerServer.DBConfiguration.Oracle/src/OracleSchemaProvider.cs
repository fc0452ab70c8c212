using Oracle.ManagedDataAccess.Client;
using PowerServer.Tools.Sdk;
using System.Data;

namespace PowerServer.DBConfiguration.Oracle;

/// <summary>
/// Oracle schema through ODP.NET's metadata collections, which are restricted by owner and object
/// name; the default schema is the user's own.
/// </summary>
internal class OracleSchemaProvider(IDbConnection connection) : DbSchemaProvider(connection)
{
    public override string DefaultSchemaName => new OracleConnectionStringBuilder(_connection.ConnectionString).UserID.ToUpperInvariant();

    protected override string?[] GetRestrictions(string collectionName, string? database, string? schema, string? name)
    {
        return [schema, name];
    }
}
