using PowerServer.Tools.Sdk;
using System.Data;

namespace PowerServer.DBConfiguration.SqlServer;

/// <summary>
/// SQL Server schema through Microsoft.Data.SqlClient's metadata collections.
/// </summary>
internal class SqlServerSchemaProvider(IDbConnection connection) : DbSchemaProvider(connection)
{
    public override string DefaultSchemaName => "dbo";
}
