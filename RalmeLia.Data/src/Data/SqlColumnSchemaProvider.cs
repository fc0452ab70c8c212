/*
 * Reads column metadata for a SQL query by running it on the context's current connection and
 * collecting the reader's column information. The sync and async paths follow the same steps. They
 * open the connection, run the query with the subclass's command behavior, keep the first column
 * list and apply extra handling. The reader is disposed and the connection closed in finally, even
 * on failure. Subclasses can turn on IsExtraHandleNullable to mark every column nullable when the
 * query draws on more than one table, or on the same table twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data;
using System.Threading;

namespace RalmeLia.Data
{
    internal abstract class SqlColumnSchemaProvider : ColumnSchemaProvider
    {
        public SqlColumnSchemaProvider(DataContext dataContext) : base(dataContext)
        {
        }

        public virtual IReadOnlyList<DbColumnInfo> GetColumnSchema(string sqlText, IEnumerable<IAdoDbParameter> parameters)
        {
            _dataContext.CurrentConnection.Open();
            IAdoDbDataVisitor dataVisiter = null;
            try
            {
                var provider = _dataContext.AdoDbProviderFactory.GetAdoDbProvider();
                // A null parameter set becomes an empty list, so the provider always receives a
                // sequence.
                parameters = parameters ?? new List<IAdoDbParameter>();
                dataVisiter = provider.ExecuteSqlQuery(sqlText, parameters, this.GetCommandBehavior());
                var dataReader = dataVisiter.ReadData();
                // Only the first list yielded by GetDbColumnInfo is kept; any later ones are
                // ignored.
                var dbColumnInfos = GetDbColumnInfo(dataReader).FirstOrDefault();
                ExtraHandleColumnSchema(sqlText, dbColumnInfos);
                return dbColumnInfos;
            }
            finally
            {
                dataVisiter?.Dispose();
                _dataContext.CurrentConnection.Close();
            }
        }

        public virtual async Task<IReadOnlyList<DbColumnInfo>> GetColumnSchemaAsync(string sqlText, IEnumerable<IAdoDbParameter> parameters, CancellationToken cancellationToken)
        {
            await _dataContext.CurrentConnection.OpenAsync(cancellationToken);
            IAdoDbDataVisitor dataVisiter = null;
            try
            {
                var provider = _dataContext.AdoDbProviderFactory.GetAdoDbProvider();
                parameters = parameters ?? new List<IAdoDbParameter>();
                dataVisiter = await provider.ExecuteSqlQueryAsync(sqlText, parameters, this.GetCommandBehavior(), cancellationToken);
                var dataReader = dataVisiter.ReadData();
                var dbColumnInfos = GetDbColumnInfo(dataReader).FirstOrDefault();
                ExtraHandleColumnSchema(sqlText, dbColumnInfos);
                return dbColumnInfos;
            }
            finally
            {
                if (dataVisiter != null)
                {
                    await dataVisiter.DisposeAsync();
                }
                await _dataContext.CurrentConnection.CloseAsync();
            }
        }

        /// <summary>
        /// Off by default; a subclass overrides it to turn on the nullable rewrite.
        /// </summary>
        protected virtual bool IsExtraHandleNullable => false;

        protected virtual void ExtraHandleColumnSchema(string sqlText, IReadOnlyList<DbColumnInfo> dbColumnInfos)
        {
            if (IsExtraHandleNullable)
            {
                this.ExtraHandleNullable(sqlText, dbColumnInfos);
            }
        }

        protected void ExtraHandleNullable(string sqlText, IReadOnlyList<DbColumnInfo> dbColumnInfos)
        {
            // The first column that reports a table becomes the reference; if no column reports
            // one, nothing changes.
            var dbColumnInfo = dbColumnInfos.FirstOrDefault(m => !string.IsNullOrWhiteSpace(m.Table));
            if (dbColumnInfo == null)
            {
                return;
            }
            var hasDiffTableName = dbColumnInfos.Any(m => !string.IsNullOrWhiteSpace(m.Table) && !dbColumnInfo.Table.Equals(m.Table));
            if (!hasDiffTableName)
            {
                // The same table name with a different schema also counts as another table; this
                // is checked only when the reference column has a schema.
                hasDiffTableName = dbColumnInfos.Any(m => !string.IsNullOrWhiteSpace(dbColumnInfo.TableSchema) && dbColumnInfo.Table.Equals(m.Table) && !dbColumnInfo.TableSchema.Equals(m.TableSchema));
                if (!hasDiffTableName)
                {
                    // Otherwise the SQL is parsed as a select, and the FROM items are searched by
                    // case-insensitive substring for the reference table. Two different matching
                    // positions, as in a self-join of T, mean the table appears twice.
                    var sqlParser = _dataContext.AdoDbSqlProvider.SqlStatementFactory.GetSqlParser(SqlStatementType.Select);
                    // Any parse failure is swallowed, leaving hasDiffTableName false and the
                    // columns as reported.
                    try
                    {
                        var sqlSelectStatement = (SqlSelectStatement)sqlParser.Parse(sqlText);
                        var firstIndex = sqlSelectStatement.From.FindIndex(m => !string.IsNullOrWhiteSpace(m.Text) && m.Text.ToLower().Contains(dbColumnInfo.Table.ToLower()));
                        var lastIndex = sqlSelectStatement.From.FindLastIndex(m => !string.IsNullOrWhiteSpace(m.Text) && m.Text.ToLower().Contains(dbColumnInfo.Table.ToLower()));
                        hasDiffTableName = firstIndex != lastIndex;
                    }
                    catch
                    {
                    }
                }
            }
            if (!hasDiffTableName)
            {
                return;
            }

            foreach (var item in dbColumnInfos)
            {
                // Every column, not only those of one table, is marked nullable.
                item.IsNullable = true;
            }
        }
    }
}
