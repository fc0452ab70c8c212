/*
 * Builds column schema for an ASE query in one of two ways. The primary path takes the base
 * schema, then marks primary keys from sp_pkeys and computed columns from syscolumns, both for the
 * first column that names a schema, table and column. If that path throws, the statement is
 * executed on the current connection and columns are built from the returned data. Rows that are
 * auto-increment, or read-only with a known schema and table, count as identity. Other read-only
 * rows count as expressions, and no row is hidden.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data.Odbc;
internal class OdbcAseSqlColumnSchemaProvider : SqlColumnSchemaProvider
{
    /// <summary>
    /// The first two selected values echo the schema and table, so SetExpression can match each row
    /// on positions 0, 1 and 2 against a column's schema, table and name. object_id receives
    /// schema.table.
    /// </summary>
    const string SQL_COLUMN_INFO = @"
SELECT '{0}',
       '{1}',
       name
  FROM syscolumns
 WHERE id = object_id('{2}') 
   AND computedcol > 0";

    public OdbcAseSqlColumnSchemaProvider(DataContext dataContext)
        : base(dataContext)
    {

    }

    public override IReadOnlyList<DbColumnInfo> GetColumnSchema(string sqlText, IEnumerable<IAdoDbParameter> parameters)
    {
        IReadOnlyList<DbColumnInfo> columns;
        // Any exception, including one from the primary-key or expression passes, discards the
        // base result and switches to the fallback.
        try
        {
            columns = base.GetColumnSchema(sqlText, parameters);
            this.ExtraHandlePrimaryKey(columns);
            this.ExtraHandleExpression(columns);
        }
        catch
        {
            // The connection is opened here and closed in the finally block even if execution or
            // reading fails. A null parameter list is replaced by an empty one.
            this._dataContext.CurrentConnection.Open();
            var provider = this._dataContext.AdoDbProviderFactory.GetAdoDbProvider();
            IAdoDbDataVisitor dataVisitor = null;
            try
            {
                dataVisitor = provider.ExecuteSqlQuery(sqlText, parameters ?? new List<IAdoDbParameter>(), CommandBehavior.Default);
                columns = this.CreateDbColumnInfo(dataVisitor.ReadData());
            }
            finally
            {
                dataVisitor?.Dispose();
                this._dataContext.CurrentConnection.Close();
            }
        }
        return columns;
    }

    public override async Task<IReadOnlyList<DbColumnInfo>> GetColumnSchemaAsync(string sqlText, IEnumerable<IAdoDbParameter> parameters, CancellationToken cancellationToken)
    {
        IReadOnlyList<DbColumnInfo> columns;
        try
        {
            columns = await base.GetColumnSchemaAsync(sqlText, parameters, cancellationToken);
            await this.ExtraHandlePrimaryKeyAsync(columns, cancellationToken);
            // ExtraHandleExpressionAsync has no local catch, so unlike the sync path, a failing
            // computed-column query here also leads to the fallback.
            await this.ExtraHandleExpressionAsync(columns, cancellationToken);
        }
        catch
        {
            // The token reaches the open and the query, but CloseAsync is called without it.
            await this._dataContext.CurrentConnection.OpenAsync(cancellationToken);
            var provider = this._dataContext.AdoDbProviderFactory.GetAdoDbProvider();
            IAdoDbDataVisitor dataVisitor = null;
            try
            {
                dataVisitor = await provider.ExecuteSqlQueryAsync(sqlText, parameters ?? new List<IAdoDbParameter>(), CommandBehavior.Default, cancellationToken);
                columns = this.CreateDbColumnInfo(dataVisitor.ReadData());
            }
            finally
            {
                dataVisitor?.Dispose();
                await this._dataContext.CurrentConnection.CloseAsync();
            }
        }
        return columns;
    }

    /// <summary>
    /// Example: isautoincrement false, isreadonly true, schema dbo and table orders give true,
    /// while the same column with no table name gives false.
    /// </summary>
    protected override bool IsIdentity(DataRow row, IDataReader reader)
    {
        var dataColumn = row.Table.Columns["isautoincrement"];
        var itemValue = row.ItemArray[dataColumn.Ordinal];
        var isIdentity = GetSchemaItemValue<bool>(itemValue);
        if (!isIdentity)
        {
            dataColumn = row.Table.Columns["isreadonly"];
            itemValue = row.ItemArray[dataColumn.Ordinal];
            if (GetSchemaItemValue<bool>(itemValue))
            {
                var schemaName = ColumnSchemaName(row, reader);
                var tableName = ColumnTableName(row, reader);
                if (!string.IsNullOrWhiteSpace(schemaName) && !string.IsNullOrWhiteSpace(tableName))
                {
                    isIdentity = true;
                }
            }
        }
        return isIdentity;
    }

    /// <summary>
    /// Only columns that are read-only and not identity count here. A read-only column with a known
    /// table is therefore left as identity until SetExpression reclassifies it.
    /// </summary>
    protected override bool IsExpression(DataRow row, IDataReader reader)
    {
        if (!this.IsIdentity(row, reader))
        {
            var dataColumn = row.Table.Columns["isreadonly"];
            var itemValue = row.ItemArray[dataColumn.Ordinal];
            return GetSchemaItemValue<bool>(itemValue);
        }
        return false;
    }

    protected override bool IsReadOnly(DataRow row, IDataReader reader)
    {
        // Read-only mirrors expression, so identity columns are not reported as read-only.
        return this.IsExpression(row, reader);
    }

    protected override string ColumnDataTypeName(DataRow row, IDataReader reader)
    {
        var ordinal = ColumnOrdinal(row, reader);
        return reader?.GetDataTypeName(ordinal);
    }

    protected override bool IsHidden(DataRow row, IDataReader reader)
    {
        return false;
    }

    /// <summary>
    /// Runs only when the base found no key. It queries the first qualifying column's table, so a
    /// join over several tables is checked for that one table only.
    /// </summary>
    private void ExtraHandlePrimaryKey(IReadOnlyList<DbColumnInfo> columns)
    {
        if (!columns.Any(m => m.IsPrimaryKey))
        {
            var firstColumn = columns.FirstOrDefault(m => !string.IsNullOrEmpty(m.TableSchema) && !string.IsNullOrEmpty(m.Table) && !string.IsNullOrEmpty(m.ColumnName));
            if (firstColumn is not null)
            {
                // sp_pkeys takes its arguments by position: table name first, then owner.
                var keyColumns = this._dataContext.SqlExecutor.Select<DynamicModel>("sp_pkeys @table_name, @owner", firstColumn.Table, firstColumn.TableSchema);
                this.SetPrimaryKey(keyColumns, columns);
            }
        }
    }

    private void SetPrimaryKey(IList<DynamicModel> keyColumns, IReadOnlyList<DbColumnInfo> columns)
    {
        foreach (var keyColumn in keyColumns)
        {
            // Positions 1, 2 and 3 of each sp_pkeys row are the owner, table and column. Equals is
            // case-sensitive, so names must match exactly as the base reported them.
            var pkColumn = columns.FirstOrDefault(m => keyColumn.GetValue<string>(1).Equals(m.TableSchema) && keyColumn.GetValue<string>(2).Equals(m.Table) && keyColumn.GetValue<string>(3).Equals(m.ColumnName));
            if (pkColumn is not null)
            {
                pkColumn.IsPrimaryKey = true;
            }
        }
    }

    private async Task ExtraHandlePrimaryKeyAsync(IReadOnlyList<DbColumnInfo> columns, CancellationToken cancellationToken)
    {
        if (!columns.Any(m => m.IsPrimaryKey))
        {
            var firstColumn = columns.FirstOrDefault(m => !string.IsNullOrEmpty(m.TableSchema) && !string.IsNullOrEmpty(m.Table) && !string.IsNullOrEmpty(m.ColumnName));
            if (firstColumn is not null)
            {
                var keyColumns = await this._dataContext.SqlExecutor.SelectAsync<DynamicModel>("sp_pkeys @table_name, @owner", firstColumn.Table, firstColumn.TableSchema, cancellationToken);
                this.SetPrimaryKey(keyColumns, columns);
            }
        }
    }

    private void ExtraHandleExpression(IReadOnlyList<DbColumnInfo> columns)
    {
        // Errors from the computed-column query are swallowed, so on the sync path this pass only
        // adds marks and never fails the call.
        var firstColumn = columns.FirstOrDefault(m => !string.IsNullOrEmpty(m.TableSchema) && !string.IsNullOrEmpty(m.Table) && !string.IsNullOrEmpty(m.ColumnName));
        if (firstColumn is not null)
        {
            try
            {
                var computes = this._dataContext.SqlExecutor.Select<DynamicModel>(string.Format(SQL_COLUMN_INFO, EscapeLiteral(firstColumn.TableSchema), EscapeLiteral(firstColumn.Table), EscapeLiteral($"{firstColumn.TableSchema}.{firstColumn.Table}")));
                this.SetExpression(computes, columns);
            }
            catch
            { }
        }
    }

    private async Task ExtraHandleExpressionAsync(IReadOnlyList<DbColumnInfo> columns, CancellationToken cancellationToken)
    {
        var firstColumn = columns.FirstOrDefault(m => !string.IsNullOrEmpty(m.TableSchema) && !string.IsNullOrEmpty(m.Table) && !string.IsNullOrEmpty(m.ColumnName));
        if (firstColumn is not null)
        {
            var computes = await this._dataContext.SqlExecutor.SelectAsync<DynamicModel>(string.Format(SQL_COLUMN_INFO, EscapeLiteral(firstColumn.TableSchema), EscapeLiteral(firstColumn.Table), EscapeLiteral($"{firstColumn.TableSchema}.{firstColumn.Table}")), cancellationToken);
            this.SetExpression(computes, columns);
        }
    }

    /// <summary>
    /// Doubles single quotes for use inside a SQL literal, so O'Neil becomes O''Neil, and null
    /// stays null.
    /// </summary>
    private static string EscapeLiteral(string value)
    {
        return value?.Replace("'", "''");
    }

    private void SetExpression(IList<DynamicModel> computes, IReadOnlyList<DbColumnInfo> columns)
    {
        foreach (var compute in computes)
        {
            var expColumn = columns.FirstOrDefault(m => compute.GetValue<string>(0).Equals(m.TableSchema) && compute.GetValue<string>(1).Equals(m.Table) && compute.GetValue<string>(2).Equals(m.ColumnName));
            if (expColumn is not null)
            {
                expColumn.IsExpression = true;
                // IsIdentity is cleared because IsIdentity treats any read-only column with a
                // known table as identity, and computed columns are read-only too. For example, a
                // computed total in dbo.orders first reads as identity and is turned into an
                // expression here.
                expColumn.IsIdentity = false;
            }
        }
    }
}
