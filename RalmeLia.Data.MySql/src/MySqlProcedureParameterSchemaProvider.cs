/*
 * Lists a MySQL stored procedure's parameters from information_schema and wraps them in a
 * ProcedureSchema. Sync and async queries share GetSchemaSql. That method strips identifier
 * delimiters, escapes the routine and schema names for use inside single-quoted literals and falls
 * back to database() when no schema is given. GetSchemaQuerySql then inlines those values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RalmeLia.Data.MySql
{
    /// <summary>
    /// 表示MySql数据库中存储过程的参数架构提供类。
    /// </summary>
    internal class MySqlProcedureParameterSchemaProvider : RoutineParameterSchemaProvider
    {
        /// <summary>
        /// 初始化MySql存储过程的参数架构提供类的新实例。
        /// </summary>
        /// <param name="dataContext">数据库上下文对象</param>
        public MySqlProcedureParameterSchemaProvider(DataContext dataContext)
            : base(dataContext)
        {
        }

        /// <inheritdoc />
        protected override IList<DynamicModel> QueryParameters(RoutineNameInfo nameInfo, ISqlGenerationHelper helper)
        {
            string sql = GetSchemaSql(nameInfo, helper);
            return _dataContext.SqlExecutor.Select<DynamicModel>(sql);
        }

        /// <inheritdoc />
        protected override Task<IList<DynamicModel>> QueryParametersAsync(RoutineNameInfo nameInfo, ISqlGenerationHelper helper, CancellationToken cancellationToken)
        {
            string sql = GetSchemaSql(nameInfo, helper);
            // The cancellation token is passed inside the argument array, not as a separate
            // parameter.
            return _dataContext.SqlExecutor.SelectAsync<DynamicModel>(sql, new object[] { cancellationToken });
        }

        /// <inheritdoc />
        protected override ProcedureSchema CreateParameterSchema(string name, IReadOnlyList<AdoDbParameter> adoDbParameters, IReadOnlyList<DynamicModel> dbParameters)
        {
            // Uses the two-argument constructor, so unlike the function provider no result type is
            // attached here.
            return new ProcedureSchema(name, adoDbParameters);
        }


        /// <summary>
        /// 获取查询架构信息的SQL语句。
        /// </summary>
        /// <param name="nameInfo">例程名称</param>
        /// <param name="helper">SQL生成助手对象</param>
        /// <returns>查询架构信息的SQL语句</returns>
        private string GetSchemaSql(RoutineNameInfo nameInfo, ISqlGenerationHelper helper)
        {
            string name = EscapeLiteral(helper.RemoveDelimitIdentifier(nameInfo.Name));
            // database() stays unquoted so MySQL resolves it to the current default database. A
            // supplied schema becomes an escaped, quoted literal instead.
            string schema = "database()";
            if (!string.IsNullOrWhiteSpace(nameInfo.Schema))
            {
                schema = $"'{EscapeLiteral(helper.RemoveDelimitIdentifier(nameInfo.Schema))}'";
            }

            return GetSchemaQuerySql(schema, name);
        }

        private static string EscapeLiteral(string value)
        {
            // Backslashes are doubled first, since MySQL reads them as escapes in string literals
            // by default, then quotes are doubled: a'b becomes a''b. A null input yields null and
            // interpolates as an empty literal.
            return value?.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// 获取查询架构信息的SQL语句。
        /// </summary>
        /// <param name="schema">模式名称</param>
        /// <param name="name">例程名称</param>
        /// <returns>查询架构信息的SQL语句。</returns>
        private string GetSchemaQuerySql(string schema, string name)
        {
            // The LEFT JOIN returns one row with null parameter columns for a procedure that takes
            // no arguments. The routine_type filter excludes functions, and ordinal_position keeps
            // declared order.
            return $@"
SELECT proc.specific_name as object_uniqueidentifier,
       args.parameter_name as parameter_name,
       args.data_type as parameter_datatype,
       args.parameter_mode as parameter_mode,
       args.numeric_precision as parameter_precision,
       args.numeric_scale as parameter_scale,
       null as parameter_defaultvalue
  FROM information_schema.routines proc 
  LEFT JOIN information_schema.parameters args
    ON proc.routine_schema = args.specific_schema
   AND proc.specific_name = args.specific_name
   AND proc.routine_catalog = args.specific_catalog
	 AND proc.routine_type = args.routine_type
 WHERE proc.routine_type = 'PROCEDURE'  
   AND proc.routine_schema = {schema}
   AND proc.routine_name = '{name}' 
 ORDER BY proc.routine_type, proc.specific_name, args.ordinal_position";
        }
    }
}
