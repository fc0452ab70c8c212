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
            // are applied. With a wildcard, items before the first wildcard pair from the start and
            // items after the last wildcard pair from the end.
            if (selectList.Count != dbColumnInfos.Count && !selectList.Any(m => m.IsWildcard))
            {
                return dbColumnInfos;
            }

            int firstWildcard = -1, lastWildcard = -1;
            for (int k = 0; k < selectList.Count; k++)
            {
                if (selectList[k].IsWildcard)
                {
                    if (firstWildcard < 0) firstWildcard = k;
                    lastWildcard = k;
                }
            }

            for (int j = 0; j < selectList.Count; j++)
            {
                // Columns produced by a wildcard, and items between wildcards, cannot be paired
                // and keep their provider flags.
                int i;
                if (firstWildcard < 0 || j < firstWildcard) i = j;
                else if (j > lastWildcard) i = dbColumnInfos.Count - (selectList.Count - j);
                else continue;
                if (i < 0 || i >= dbColumnInfos.Count || (firstWildcard >= 0 && j > lastWildcard && i < firstWildcard))
                {
                    continue;
                }
                // Wildcard items carry no alias or expression information of their own, so their
                // columns are left as reported.
                if (!selectList[j].IsWildcard)
                {
                    if (!string.IsNullOrWhiteSpace(selectList[j].Alias))
                    {
                        dbColumnInfos[i].IsAliased = true;
                    }

                    // IsExpression is only ever raised here, never cleared: a column the provider
                    // already marks as an expression stays one.
                    if (!dbColumnInfos[i].IsExpression)
                    {
                        dbColumnInfos[i].IsExpression = selectList[j].IsExpression;
                    }
                }
            }
            return dbColumnInfos;
        }
    }
}
