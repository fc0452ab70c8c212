/*
 * Creates the SQL Server result sets, data visitors and commands that the shared ADO layer asks
 * for, casting the IDbCommand and IDataReader it receives to SqlCommand and SqlDataReader. For
 * text commands whose options have CreatorKind SqlSugarDb, it first looks up the parameter types
 * the schema provider reports for the same SQL text. DateTime-valued parameters with no type name
 * take that reported name. Any error in the lookup is swallowed, so the command is still created.
 */
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;
using System.Data;

namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// sql server数据库处理提供程序
    /// </summary>
    internal class SqlServerAdoDbProvider : AdoDbProvider
    {
        /// <summary>
        /// SqlServerAdoDbProvider构造函数
        /// </summary>
        /// <param name="dataContext">数据上下文</param>
        public SqlServerAdoDbProvider(DataContext dataContext)
            : base(dataContext)
        {
        }

        /// <summary>
        /// 创建DbResultSet对象
        /// </summary>
        /// <typeparam name="TModel">实体类型</typeparam>
        /// <param name="command">命令对象</param>
        /// <param name="reader">数据读取器</param>
        /// <param name="parameters">参数集合</param>
        /// <returns></returns>
        protected override IAdoDbResultSet<TModel> CreateResultSet<TModel>(IDbCommand command, IDataReader reader, IEnumerable<IAdoDbParameter> parameters)
        {
            // A new type mapper is built from the context options on every call, and the result
            // set takes the TrimSpaces setting from the same options.
            SqlServerTypeMapper typeMapper = new SqlServerTypeMapper(_dataContext.ContextOptions);
            return new SqlServerAdoDbResultSet<TModel>(
                new SqlServerAdoDbDataVisitor((SqlCommand)command, (SqlDataReader)reader, parameters, _dataContext.ContextOptions),
                typeMapper,
                _dataContext.ContextOptions.TrimSpaces);
        }

        /// <summary>
        /// 创建DbDataVisitor对象
        /// </summary>
        /// <param name="command">命令对象</param>
        /// <param name="reader">数据读取器</param>
        /// <param name="parameters">参数集合</param>
        /// <returns></returns>
        protected override IAdoDbDataVisitor CreateDataVisitor(IDbCommand command, IDataReader reader, IEnumerable<IAdoDbParameter> parameters)
        {
            // The casts throw InvalidCastException if the command or reader comes from another
            // provider.
            return new SqlServerAdoDbDataVisitor((SqlCommand)command, (SqlDataReader)reader, parameters, _dataContext.ContextOptions);
        }

        /// <summary>
        /// 创建IAdoDbCommand对象
        /// </summary>
        /// <param name="sqlText">SQL语句文本</param>
        /// <param name="parameters">SQL参数集合</param>
        /// <param name="commandType">命令类型</param>
        /// <param name="addExceptionToTransaction">是否加入事务中执行</param>
        /// <returns></returns>
        protected override IAdoDbCommand CreateAdoDbCommand(string sqlText, IEnumerable<IAdoDbParameter> parameters, CommandType commandType = CommandType.Text, bool addExceptionToTransaction = true)
        {
            // Stored procedure and table-direct commands are passed on without any type lookup.
            if (commandType == CommandType.Text)
            {
                // The as cast yields null for any other IDataContextOptions implementation, and
                // that also skips the type lookup.
                DataContextOptions dataContextOptions = _dataContext.ContextOptions as DataContextOptions;
                if (dataContextOptions != null && dataContextOptions.CreatorKind == CreatorKind.SqlSugarDb)
                    ConfigParameterTypeName(sqlText, parameters);    //在该规则下执行时间与参数类型是否匹配有关
            }
            return new SqlServerAdoDbCommand(sqlText, parameters, addExceptionToTransaction, commandType);
        }

        private void ConfigParameterTypeName(string sqlText, IEnumerable<IAdoDbParameter> adoParameters)
        {
            if (adoParameters.Any(m => IsNeedTypeNameParameter(m)))
            {
                // Failures are ignored, so parameters keep whatever TypeName they had, including
                // any that were set before the exception.
                try
                {
                    IReadOnlyList<IAdoDbParameter> sqlParameters = _dataContext.AdoDbSchemaProvider.GetSqlParameterSchema(sqlText);
                    SetTypeName(sqlParameters, adoParameters);
                }
                catch
                {
                }
            }
        }

        private void SetTypeName(IReadOnlyList<IAdoDbParameter> sqlParameters, IEnumerable<IAdoDbParameter> adoParameters)
        {
            foreach (IAdoDbParameter param in sqlParameters)
            {
                AdoDbParameter adoParam = adoParameters.FirstOrDefault(m => m.ParameterName.Equals(param.ParameterName)
                    && IsNeedTypeNameParameter(m) && !string.IsNullOrWhiteSpace(param.TypeName)) as AdoDbParameter;
                if (adoParam != null)
                    adoParam.TypeName = param.TypeName;
            }
        }

        /// <summary>
        /// True only for a blank TypeName together with a non-null DateTime value; null values,
        /// DateTimeOffset and date strings all return false.
        /// </summary>
        private bool IsNeedTypeNameParameter(IAdoDbParameter parameter)
        {
            if (string.IsNullOrWhiteSpace(parameter.TypeName) && parameter.Value != null)
            {
                Type dataType = parameter.Value.GetType();
                dataType = Nullable.GetUnderlyingType(dataType) ?? dataType;    //判断是否为nullable类型
                if (dataType != null && dataType == typeof(DateTime))
                    return true;
            }
            return false;
        }
    }
}
