using PowerServer.Tools.Sdk;
using System.Data;

namespace PowerServer.DBConfiguration.MySql;

/// <summary>
/// MySQL schema through MySql.Data's metadata collections. In MySQL a schema is a database, so the
/// database (or the schema given) goes in the schema restriction and the catalog stays open.
/// </summary>
internal class MySqlSchemaProvider(IDbConnection connection) : DbSchemaProvider(connection)
{
    public override string DefaultSchemaName => _connection.Database;

    protected override string?[] GetRestrictions(string collectionName, string? database, string? schema, string? name)
    {
        return [null, schema ?? database, name];
    }

    /// <summary>
    /// MariaDB gives the text NULL as the default of a column that has none; such columns are left out.
    /// </summary>
    public override async Task<IReadOnlyList<IColumnSchema>> GetDefaultValueColumnsAsync(string database, string table, string schema, CancellationToken cancellationToken)
    {
        var columns = await base.GetDefaultValueColumnsAsync(database, table, schema, cancellationToken);
        return columns.Where(x => x.ColumnDefault != "NULL").ToList();
    }
}
