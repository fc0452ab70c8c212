using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// Parameters of a SQL Server procedure or function from the sys catalog views. A name given
    /// without a schema is looked for in the caller's default schema first, then in any schema.
    /// </summary>
    internal abstract class SqlServerRoutineParameterSchemaProvider : RoutineParameterSchemaProvider
    {
        protected SqlServerRoutineParameterSchemaProvider(DataContext dataContext)
            : base(dataContext)
        {
        }

        /// <summary>
        /// The catalog query; {0} of the result takes the database prefix, condition the filter.
        /// </summary>
        protected abstract string GetSchemaQuerySql(string database, string condition);

        /// <summary>
        /// A query that returns a row when the routine stands in the caller's default schema.
        /// </summary>
        protected abstract string IsRoutineDefinedInCurrentSchemaSql(string database, string procedureName);

        protected override IList<DynamicModel> QueryParameters(RoutineNameInfo nameInfo, ISqlGenerationHelper helper)
        {
            var (condition, parameters) = GetCondition(nameInfo, helper, name =>
                _dataContext.SqlExecutor.Select<DynamicModel>(IsRoutineDefinedInCurrentSchemaSql(nameInfo.Database, name)).Count > 0);
            return _dataContext.SqlExecutor.Select<DynamicModel>(GetSchemaQuerySql(nameInfo.Database, condition), parameters);
        }

        protected override async Task<IList<DynamicModel>> QueryParametersAsync(RoutineNameInfo nameInfo, ISqlGenerationHelper helper, CancellationToken cancellationToken)
        {
            var inCurrentSchema = false;
            if (string.IsNullOrWhiteSpace(nameInfo.Schema))
            {
                var name = helper.RemoveDelimitIdentifier(nameInfo.Name);
                inCurrentSchema = (await _dataContext.SqlExecutor.SelectAsync<DynamicModel>(
                    IsRoutineDefinedInCurrentSchemaSql(nameInfo.Database, name), new object[0], cancellationToken)).Count > 0;
            }

            var (condition, parameters) = GetCondition(nameInfo, helper, _ => inCurrentSchema);
            return await _dataContext.SqlExecutor.SelectAsync<DynamicModel>(GetSchemaQuerySql(nameInfo.Database, condition), parameters, cancellationToken);
        }

        private static (string, object[]) GetCondition(RoutineNameInfo nameInfo, ISqlGenerationHelper helper, System.Func<string, bool> inCurrentSchema)
        {
            var name = helper.RemoveDelimitIdentifier(nameInfo.Name);
            if (!string.IsNullOrWhiteSpace(nameInfo.Schema))
            {
                return ("sm.name = @schema AND obj.name = @name", new object[] { helper.RemoveDelimitIdentifier(nameInfo.Schema), name });
            }

            return inCurrentSchema(name)
                ? ("obj.schema_id = SCHEMA_ID() AND obj.name = @name", new object[] { name })
                : ("obj.name = @name", new object[] { name });
        }
    }
}
