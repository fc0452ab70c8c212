/*
 * Looks up the parameters of a PostgreSQL procedure by building a query over
 * information_schema.routines and information_schema.parameters, then running it through the data
 * context's SQL executor, either synchronously or with a cancellation token. The database, schema
 * and name are turned into SQL text in the same way as the function lookup. The query filters on
 * routine_type 'PROCEDURE' and has neither a pg_proc join nor an ordinal limit, so every parameter
 * row of the procedure is returned. CreateParameterSchema builds the schema from the name and
 * parameters without a return type.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data.PostgreSql
{
    /// <summary>
    /// PostgreSql 过程参数架构提供者
    /// </summary>
    internal class PostgreSqlProcedureParameterSchemaProvider : RoutineParameterSchemaProvider
    {
        /// <summary>
        /// PostgreSql 过程参数架构提供者构造函数
        /// </summary>
        /// <param name="dataContext"></param>
        public PostgreSqlProcedureParameterSchemaProvider(DataContext dataContext)
            : base(dataContext) { }

        /// <summary>
        /// 查询过程参数
        /// </summary>
        /// <param name="nameInfo">过程名(包含库、架构)</param>
        /// <param name="helper">Sql生成帮助类</param>
        /// <returns></returns>
        protected override IList<DynamicModel> QueryParameters(RoutineNameInfo nameInfo, ISqlGenerationHelper helper)
        {
            var sql = GetSchemaSql(nameInfo, helper);
            // Both paths run the same SQL text. Thanks to the LEFT JOIN, a procedure without
            // parameters yields one row whose parameter columns are null.
            return _dataContext.SqlExecutor.Select<DynamicModel>(sql);
        }

        /// <summary>
        /// 查询过程参数(异步)
        /// </summary>
        /// <param name="nameInfo">过程名(包含库、架构)</param>
        /// <param name="helper">Sql生成帮助类</param>
        /// <param name="cancellationToken">任务取消令牌</param>
        /// <returns></returns>
        protected override Task<IList<DynamicModel>> QueryParametersAsync(RoutineNameInfo nameInfo, ISqlGenerationHelper helper, CancellationToken cancellationToken)
        {
            var sql = GetSchemaSql(nameInfo, helper);
            return _dataContext.SqlExecutor.SelectAsync<DynamicModel>(sql, cancellationToken);
        }

        /// <summary>
        /// 创建方法（函数）参数架构
        /// </summary>
        /// <param name="name"></param>
        /// <param name="adoDbParameters"></param>
        /// <param name="dbParameters"></param>
        /// <returns></returns>
        protected override ProcedureSchema CreateParameterSchema(string? name, IReadOnlyList<AdoDbParameter> adoDbParameters, IReadOnlyList<DynamicModel> dbParameters) => new(name, adoDbParameters);

        /// <summary>
        /// 获取架构sql
        /// </summary>
        /// <param name="nameInfo"></param>
        /// <param name="helper"></param>
        /// <returns></returns>
        private string GetSchemaSql(RoutineNameInfo nameInfo, ISqlGenerationHelper helper)
        {
            // These stay unquoted so that PostgreSQL evaluates current_catalog and current_schema
            // on the server. They are swapped for quoted literals only when a database or schema
            // is given.
            var currentCatalog = "current_catalog";

            var currentSchema = "current_schema";

            // The template always places the name inside single quotes, so quotes in it are
            // doubled here; for example, it's_proc becomes it''s_proc.
            var name = EscapeLiteral(helper.RemoveDelimitIdentifier(nameInfo.Name));

            // A null, empty or whitespace-only schema leaves current_schema in place, so the
            // search then runs against the connection's current schema.
            if (!string.IsNullOrWhiteSpace(nameInfo.Schema))
            {
                var schema = EscapeLiteral(helper.RemoveDelimitIdentifier(nameInfo.Schema));

                currentSchema = $"'{schema}'";
            }

            // A blank database leaves current_catalog, which limits the match to the database the
            // connection is in.
            if (!string.IsNullOrWhiteSpace(nameInfo.Database))
            {
                var database = EscapeLiteral(helper.RemoveDelimitIdentifier(nameInfo.Database));

                currentCatalog = $"'{database}'";
            }

            // The query compares catalog, schema and routine name through lower() on both sides,
            // so MyProc matches myproc. Rows are ordered by specific_name and then by
            // ordinal_position, which keeps each routine's parameters in declaration order.
            return GetSchemaQuerySql(currentCatalog, currentSchema, name);
        }

        /// <summary>
        /// 转义字符串字面量中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeLiteral(string? value) => value?.Replace("'", "''") ?? string.Empty;

        /// <summary>
        /// 获取架构sql
        /// </summary>
        /// <param name="databaseName"></param>
        /// <param name="schemaName"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetSchemaQuerySql(string databaseName,string schemaName,string name)
            => $@"
SELECT proc.specific_name as object_uniqueidentifier,
       args.parameter_name as parameter_name,
       args.data_type as parameter_datatype,
       args.parameter_mode as parameter_mode,
       args.numeric_precision as parameter_precision,
       args.numeric_scale as parameter_scale,
       args.parameter_default as parameter_defaultvalue
  FROM information_schema.routines proc 
  LEFT JOIN information_schema.parameters args
    ON proc.specific_schema = args.specific_schema
   AND proc.specific_name = args.specific_name
   AND proc.specific_catalog = args.specific_catalog
 WHERE proc.routine_type = 'PROCEDURE'
   AND lower(proc.specific_catalog) = lower({databaseName})   
   AND lower(proc.specific_schema) = lower({schemaName}) 
   AND lower(proc.routine_name) = lower('{name}') 
 ORDER BY proc.routine_type, proc.specific_name, args.ordinal_position";

    }
}
