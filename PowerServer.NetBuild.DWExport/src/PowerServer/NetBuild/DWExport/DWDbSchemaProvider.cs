/*
 * Exposes one database connection to the exporter: its type, default schema, connection string,
 * dialect flags, and a lazily loaded list of columns that carry default values. The column list is
 * fetched once under a semaphore and cached, so every later call returns the same list, even when
 * loading failed or stopped early.
 */
using PowerServer.Tools.Sdk;
using System.Data.Common;

namespace PowerServer.NetBuild.DWExport
{
    class DWDbSchemaProvider : IDbSchemaProvider
    {
        private readonly IDbConnectionContext _connectionContext;
        private readonly IDictionary<string, object> _otherParameter;
        public DWDbSchemaProvider(IDbConnectionContext connectionContext, IDictionary<string, object> otherParameter)
        {
            this._connectionContext = connectionContext;
            // The type name is read once when the provider is built.
            this.DbType = _connectionContext.DatabaseType.ToString();
            this._otherParameter = otherParameter;
        }

        /// <summary>
        /// Read from the schema provider on every access, not cached.
        /// </summary>
        public string DefaultSchema => this._connectionContext.SchemaProvider.DefaultSchemaName;

        /// <summary>
        /// Null until the first GetDefaultValueColumnsAsync call fills it; shared by all later
        /// calls.
        /// </summary>
        private List<DBColumnSchema>? _columns = null;
        /// <summary>
        /// Admits one caller at a time, so concurrent first calls trigger only one schema query.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

        public string DbType { get; }

        public UseScope? Scope { get; set; }

        public string? GetConnectionString()
        {
            return this._connectionContext?.ConnectionString;
        }

        /// <summary>
        /// Returns null for names not in the dictionary, e.g. any key other than DelimitIdentifier,
        /// OuterJoinSyntax or IsNullableType when built by DWConnectionBuilder.
        /// </summary>
        public object? GetConnectionOtheParameter(string parameterName)
        {
            if (_otherParameter != null)
            {
                if (_otherParameter.ContainsKey(parameterName))
                {
                    return _otherParameter[parameterName];
                }
            }
            return null;
        }

        public async Task<IReadOnlyList<DBColumnSchema>> GetDefaultValueColumnsAsync(CancellationToken cancellationToken)
        {
            try
            {
                // Wait blocks the calling thread until the semaphore is free; the finally block
                // releases it on every path.
                _semaphore.Wait();
                if (this._columns == null)
                {
                    var connection = this._connectionContext.Connection as DbConnection;
#pragma warning disable CS0618 // 已过时
                    // The database name comes from the connection cast to DbConnection; the two
                    // other arguments are passed as null.
                    var columns = await this._connectionContext.SchemaProvider.GetDefaultValueColumnsAsync(connection!.Database, null!, null!, cancellationToken);
#pragma warning restore CS0618
                    // Keys compare case-insensitively, so columns differing only in letter case
                    // collapse into the first one seen.
                    Dictionary<string, DBColumnSchema> defaultValueColumns = new Dictionary<string, DBColumnSchema>(StringComparer.OrdinalIgnoreCase);
                    if (columns != null)
                    {
                        if (columns!.Count() > 0)
                        {
                            foreach (var column in columns)
                            {
                                // Cancellation ends the loop early, and the partial dictionary is
                                // still cached below as the final result.
                                if (cancellationToken.IsCancellationRequested) // 若设置了取消令牌则退出
                                {
                                    break;
                                }
                                // For example schema "dbo", table "orders", column "id" gives
                                // "dbo.orders.id"; a blank schema gives "orders.id".
                                var columnKey = string.IsNullOrWhiteSpace(column.TableSchema) ? ($"{column.TableName}.{column.Name}") : $"{column.TableSchema}.{column.TableName}.{column.Name}";
                                if (!defaultValueColumns.TryGetValue(columnKey, out var columnSchema))
                                {
                                    var schema = new DBColumnSchema(column.Name)
                                    {
                                        DbType = column.DbType,
                                        TableName = column.TableName,
                                        TableSchema = column.TableSchema,
                                        Type = column.DataType,
                                        Ordinal = column.Ordinal,
                                        IsNullable = column.IsNullable,
                                        IsIdentity = column.IsIdentity,
                                        DefaultValue = column.ColumnDefault
                                    };
                                    defaultValueColumns.Add(columnKey, schema);
                                }
                            }
                        }
                    }
                    // Stores the result even when the query returned null or no rows, so an empty
                    // list is cached rather than retried.
                    this._columns = defaultValueColumns.Values.ToList();
                }

            }
            catch (Exception)
            {
                // Any failure, including a cancellation thrown by the query, caches an empty list
                // for all later calls.
                this._columns = new List<DBColumnSchema>();
            }

            finally
            {
                _semaphore.Release();
            }
            return this._columns!;
        }
    }
}
