/*
 * Reads column metadata for one table from a DB2 connection's schema collections and turns each
 * row into a ColumnSchema. Both methods open the connection if it is closed and query the Columns
 * and PrimaryKeys collections with the same database, schema and table restrictions. They close
 * the connection in a finally block, so it ends closed even when the caller had opened it. The
 * work runs synchronously and is returned as a completed task, with cancellation checked once per
 * column row.
 */
using IBM.Data.Db2;
using PowerServer.Tools.Sdk;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace PowerServer.DBConfiguration.DB2;

internal class DB2SchemaProvider(IDbConnection connection) : DbSchemaProvider(connection)
{
    public override string DefaultSchemaName { get; }

    public override Task<IReadOnlyList<IColumnSchema>> GetColumnsAsync(string? database, string table, string? schema, CancellationToken cancellationToken)
    {
        var columns = new List<IColumnSchema>();

        try
        {
            // Only a Closed connection is opened here; a connection in any other state is passed
            // to GetSchema unchanged.
            if (_connection.State == ConnectionState.Closed)
            {
                _connection.Open();
            }
            // Metadata is read only through a DB2Connection; any other IDbConnection yields an
            // empty list.
            if (_connection is DB2Connection conn)
            {
                // Columns and primary keys are both filtered by database, schema and table name.
                var columnsTable = conn.GetSchema("Columns", [database, schema, table]);
                var primaryKeyTable = conn.GetSchema("PrimaryKeys", [database, schema, table]);
                foreach (DataRow row in columnsTable.Rows)
                {
                    // Cancellation throws OperationCanceledException in the middle of the loop;
                    // the finally block still closes the connection, and no partial list is
                    // returned.
                    cancellationToken.ThrowIfCancellationRequested();
                    //列所属的目录的名称。对于未提供目录名称的数据库，返回 null。
                    var tableCatalog = row["TABLE_CATALOG"].ToString();
                    //列所属的架构的名称。 对于未提供架构名称的数据库，返回 null
                    var tableSchema = row["TABLE_SCHEMA"].ToString();
                    var tableName = row["TABLE_NAME"].ToString();
                    var columnName = row["COLUMN_NAME"].ToString();
                    var dataType = row["DATA_TYPE"].ToString();
                    // A DBNull type name becomes an empty string, which the type map does not
                    // contain, so DataType ends up null.
                    var dataTypeName = row["DATA_TYPE_NAME"]?.ToString() ?? string.Empty;
                    var characterMaximumLength = Convert.ToInt64(row["COLUMN_SIZE"]);
                    var numericScale = row["DECIMAL_DIGITS"].ToString();
                    var NUM_PREC_RADIX = row["NUM_PREC_RADIX"].ToString();
                    var REMARKS = row["REMARKS"].ToString();
                    var columnDefaultString = row["COLUMN_DEF"].ToString();
                    var SQL_DATA_TYPE = row["SQL_DATA_TYPE"].ToString();
                    var SQL_DATETIME_SUB = row["CHAR_OCTET_LENGTH"].ToString();

                    var ordinalPosition = Convert.ToInt32(row["ORDINAL_POSITION"]);
                    // Only a value of YES, in any case, marks the column nullable; NO, an empty
                    // value or DBNull all give false.
                    var isNullable = "YES".Equals(row["IS_NULLABLE"]?.ToString(), StringComparison.OrdinalIgnoreCase);
                    var PROVIDER_TYPE = row["PROVIDER_TYPE"].ToString();
                    var PROVIDER_TYPE_NAME = row["PROVIDER_TYPE_NAME"].ToString();
                    var netType = dataTypeName.ConvertNetType();

                    var isPrimary = false;
                    // The name is embedded in a DataTable filter expression, so each single quote
                    // is doubled: O'Brien becomes 'O''Brien'. An empty primary-key table skips the
                    // filter entirely.
                    if (primaryKeyTable.Rows.Count > 0 && primaryKeyTable.Select($" COLUMN_NAME = '{columnName?.Replace("'", "''")}'").Length > 0)
                    {
                        isPrimary = true;
                    }
                    var column = new ColumnSchema(ordinalPosition, columnName, dataTypeName)
                    {
                        DataType = netType,
                        IsPrimaryKey = isPrimary,
                        IsNullable = isNullable,
                        TableName = tableName,
                        TableSchema = tableSchema,
                        ColumnDefault = columnDefaultString
                    };
                    columns.Add(column);
                }
            }
        }
        finally
        {
            // This runs after success, cancellation or a failed query alike, and a connection in
            // any state other than Open is left as it is.
            if (_connection.State == ConnectionState.Open)
            {
                _connection.Close();
            }
        }
        // Columns keep the order in which the Columns collection returned them; no sorting happens
        // here.
        return Task.FromResult<IReadOnlyList<IColumnSchema>>(columns);
    }

    /// <summary>
    /// Performs the same lookup as GetColumnsAsync but keeps only columns whose default text is
    /// non-empty, each built with the same fields.
    /// </summary>
    public override Task<IReadOnlyList<IColumnSchema>> GetDefaultValueColumnsAsync(string? database, string table, string? schema, CancellationToken cancellationToken)
    {
        var columns = new List<IColumnSchema>();

        try
        {
            if (_connection.State == ConnectionState.Closed)
            {
                _connection.Open();
            }
            if (_connection is DB2Connection conn)
            {
                var columnsTable = conn.GetSchema("Columns", [database, schema, table]);
                var primaryKeyTable = conn.GetSchema("PrimaryKeys", [database, schema, table]);
                foreach (DataRow row in columnsTable.Rows)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    var columnDefaultString = row["COLUMN_DEF"].ToString();
                    // DBNull.ToString returns an empty string, so columns with no default are
                    // skipped together with empty defaults.
                    if (!string.IsNullOrEmpty(columnDefaultString))
                    {
                        var tableSchema = row["TABLE_SCHEMA"].ToString();
                        var tableName = row["TABLE_NAME"].ToString();
                        var columnName = row["COLUMN_NAME"].ToString();
                        var dataTypeName = row["DATA_TYPE_NAME"]?.ToString() ?? string.Empty;
                        var ordinalPosition = Convert.ToInt32(row["ORDINAL_POSITION"]);
                        var isNullable = "YES".Equals(row["IS_NULLABLE"]?.ToString(), StringComparison.OrdinalIgnoreCase);
                        var netType = dataTypeName.ConvertNetType();

                        var isPrimary = false;
                        if (primaryKeyTable.Rows.Count > 0 && primaryKeyTable.Select($" COLUMN_NAME = '{columnName?.Replace("'", "''")}'").Length > 0)
                        {
                            isPrimary = true;
                        }

                        var column = new ColumnSchema(ordinalPosition, columnName, dataTypeName)
                        {
                            DataType = netType,
                            IsPrimaryKey = isPrimary,
                            IsNullable = isNullable,
                            TableName = tableName,
                            TableSchema = tableSchema,
                            ColumnDefault = columnDefaultString
                        };
                        columns.Add(column);
                    }
                }
            }
        }
        finally
        {
            if (_connection.State == ConnectionState.Open)
            {
                _connection.Close();
            }
        }
        // The list is empty when no column of the table has a default value.
        return Task.FromResult<IReadOnlyList<IColumnSchema>>(columns);
    }
}
