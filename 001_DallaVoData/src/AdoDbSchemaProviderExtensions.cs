using RalmeLia.Data;

namespace DallaVo.Data
{
    /// <summary>
    /// Provides extension methods for retrieving enhanced ADO.NET database schema information for SQL queries, 
    /// including support for DataWindow-specific column analysis.
    /// </summary>
    /// <remarks>These extension methods are intended for internal use and are not part of the public API.
    /// They extend the functionality of <see cref="RalmeLia.Data.IAdoDbSchemaProvider"/> by providing additional
    /// analysis for DataWindow SQL, which may help in scenarios where enhanced schema details are required. Both
    /// synchronous and asynchronous methods are available.</remarks>
    internal static class AdoDbSchemaProviderExtensions
    {
        /// <summary>
        /// Returns the provider's column schema, with alias and expression flags refined from the
        /// parsed select list when it lines up with the columns.
        /// </summary>
        public static IReadOnlyList<DbColumnInfo> GetDwSqlColumnSchema(
                                                        this IAdoDbSchemaProvider schemaProvider,
                                                        string sqlText,
                                                        IEnumerable<IAdoDbParameter> parameters)
        {
            // A null parameter list is treated as empty so the provider always receives a
            // sequence.
            parameters = parameters ?? [];
            var dbColumnInfos = schemaProvider.GetSqlColumnSchema(sqlText, parameters);
            return AnalyseDwSql(sqlText, dbColumnInfos);
        }

        /// <summary>
        /// Asynchronous form of GetDwSqlColumnSchema; only the schema query observes the
        /// cancellation token, the select-list analysis runs synchronously afterwards.
        /// </summary>
        public static async Task<IReadOnlyList<DbColumnInfo>> GetDwSqlColumnSchemaAsync(
                                                                        this IAdoDbSchemaProvider schemaProvider,
                                                                        string sqlText,
                                                                        IEnumerable<IAdoDbParameter> parameters,
                                                                        CancellationToken cancellationToken)
        {
            parameters = parameters ?? [];
            var dbColumnInfos = await schemaProvider.GetSqlColumnSchemaAsync(sqlText, parameters, cancellationToken);
            return AnalyseDwSql(sqlText, dbColumnInfos);
        }

        private static IReadOnlyList<DbColumnInfo> AnalyseDwSql(string sqlText, IReadOnlyList<DbColumnInfo> dbColumnInfos)
        {
            // When the text is not a parsable select statement the provider schema is returned
            // unchanged.
            var sqlSelect = SqlSelectAnalyzer.Analyze(sqlText);
            if (sqlSelect == null || sqlSelect.SelectClause == null)
            {
                return dbColumnInfos;
            }

            var selectList = sqlSelect.SelectClause.SelectList;
            // A count mismatch without a wildcard means positions cannot be paired, so no flags
            // are applied. With a wildcard, pairing by position proceeds even though columns after
            // the wildcard may be shifted.
            if (selectList.Count != dbColumnInfos.Count && !selectList.Any(m => m.IsWildcard))
            {
                return dbColumnInfos;
            }

            for (int i = 0; i < dbColumnInfos.Count; i++)
            {
                // A wildcard can expand to more columns than the select list has items; columns
                // beyond the list keep their provider flags.
                if (i >= selectList.Count)
                {
                    break;
                }
                // Wildcard items carry no alias or expression information of their own, so their
                // columns are left as reported.
                if (!selectList[i].IsWildcard)
                {
                    if (!string.IsNullOrWhiteSpace(selectList[i].Alias))
                    {
                        dbColumnInfos[i].IsAliased = true;
                    }

                    // IsExpression is only ever raised here, never cleared: a column the provider
                    // already marks as an expression stays one.
                    if (!dbColumnInfos[i].IsExpression)
                    {
                        dbColumnInfos[i].IsExpression = selectList[i].IsExpression;
                    }
                }
            }
            return dbColumnInfos;
        }
    }
}
