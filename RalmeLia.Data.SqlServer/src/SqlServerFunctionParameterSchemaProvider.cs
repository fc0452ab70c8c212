/*
 * Provides the SQL Server catalog query for the parameters of scalar (FN) and table-valued (TF)
 * functions. It also provides the query that checks whether a function name exists in the caller's
 * default schema. CreateParameterSchema reads the type column returned by the parameter query to
 * choose the function's return kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;
using System.Data;

namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// Sql Server函数参数提供程序
    /// </summary>
    internal class SqlServerFunctionParameterSchemaProvider : SqlServerRoutineParameterSchemaProvider
    {
        /// <summary>
        /// SqlServerFunctionParameterSchemaProvider构造函数
        /// </summary>
        /// <param name="dataContext">数据库处理上下文</param>
        public SqlServerFunctionParameterSchemaProvider(DataContext dataContext)
            : base(dataContext)
        {
        }

        /// <summary>
        /// 创建Schema架构
        /// </summary>
        /// <param name="name">Schema名</param>
        /// <param name="adoDbParameters">参数集合</param> 
        /// <param name="dbParameters">动态参数集合</param>
        /// <returns></returns>
        protected override ProcedureSchema CreateParameterSchema(string name, IReadOnlyList<AdoDbParameter> adoDbParameters, IReadOnlyList<DynamicModel> dbParameters)
        {
            // Only the first row's type is read; with no rows the return kind stays None.
            DynamicModel returnTypeTable = dbParameters.FirstOrDefault();
            FunctionReturnType returnType = FunctionReturnType.None;
            if (returnTypeTable != null)
            {
                string type = returnTypeTable.GetValue<string>("type");
                // Only "TF" (table-valued) is recognized; scalar "FN" functions and missing rows
                // stay None.
                if ("TF".Equals(type, StringComparison.OrdinalIgnoreCase))
                {
                    returnType = FunctionReturnType.Table;
                }
            }
            return new ProcedureSchema(name, adoDbParameters, returnType);
        }

        /// <summary>
        /// 获取架构定义查询SQL
        /// </summary>
        /// <param name="database">数据库名</param>
        /// <param name="condition">SQL条件语句</param>
        /// <returns></returns>
        protected override string GetSchemaQuerySql(string database, string condition)
        {
            // {0} is the database prefix and {1} is a condition inserted verbatim. The LEFT JOINs
            // keep a parameterless function as one row with null parameter columns, so it still
            // yields a type. is_output maps to OUT or IN, and rows sort by parameter_id.
            string sql = @"
SELECT obj.object_id as object_uniqueidentifier,
       parm.name as parameter_name,
	   t.name as parameter_datatype,
	   CASE parm.is_output WHEN 1 THEN 'OUT' ELSE 'IN' END as parameter_mode,
	   parm.precision as parameter_precision,
	   parm.scale as parameter_scale,
       parm.default_value as parameter_defaultvalue,
       obj.type as type
  FROM {0}sys.all_objects obj 
 INNER JOIN {0}sys.schemas sm
    ON obj.schema_id = sm.schema_id
  LEFT JOIN {0}sys.all_parameters parm
    ON obj.object_id = parm.object_id
  LEFT JOIN {0}sys.types t
    ON t.user_type_id = parm.user_type_id and t.system_type_id = parm.system_type_id
 WHERE (obj.type='FN' or obj.type='TF')
   AND {1}
 ORDER BY parm.parameter_id";

            // Example: database Sales gives Sales.sys.all_objects, while a blank name queries the
            // current database.
            database = !string.IsNullOrWhiteSpace(database) ? database + "." : string.Empty;
            return string.Format(sql, database, condition);
        }

        /// <summary>
        /// 判断该函数是否属于当前数据库
        /// </summary>
        /// <param name="database">数据库名称</param>
        /// <param name="procedureName">函数名</param>
        /// <returns>返回 Sql 语句</returns>
        protected override string IsRoutineDefinedInCurrentSchemaSql(string database, string procedureName)
        {
            // SCHEMA_ID() with no argument returns the caller's default schema, so functions in
            // other schemas are not found.
            string sql = @" 
SELECT name 
  FROM {0}sys.all_objects 
 WHERE name = '{1}' 
   AND schema_id = SCHEMA_ID() 
   AND (type='FN' or type='TF')";
            database = !string.IsNullOrWhiteSpace(database) ? database + "." : string.Empty;
            // Single quotes are doubled, so a'b becomes 'a''b', and a null name formats as an
            // empty string.
            return string.Format(sql, database, procedureName?.Replace("'", "''"));
        }
    }
}
