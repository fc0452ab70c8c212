using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
namespace RalmeLia.Data.Oracle;

/// <summary>
/// OracleAdoDbConnection instance is handling Oracle.ManagedDataAccess.Client.OracleConnection instance to use with Oracle operations.
/// </summary>
public class OracleAdoDbConnection : AdoDbConnection
{
    /// <summary>
    /// Create a new instance of AdoDbConnection.
    /// </summary>
    /// <param name="connectionString">Database connection string.</param>
    public OracleAdoDbConnection(string connectionString) : base(connectionString)
    {
    }

    /// <summary>
    /// Create a new instance of AdoDbConnection.
    /// </summary>
    /// <param name="sqlConnection">Database connection instance.</param>
    public OracleAdoDbConnection(OracleConnection sqlConnection) : base(sqlConnection)
    {
    }

    /// <inheritdoc/>
    protected override DbConnection CreateDbConnection()
    {
        // Each call creates a new, unopened connection from the stored connection string.
        return new OracleConnection(this.ConnectionString);
    }
}
