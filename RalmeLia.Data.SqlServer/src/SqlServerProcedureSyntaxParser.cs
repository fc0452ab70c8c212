/*
 * Adjusts procedure parsing for SQL Server. When no procedure schema was found and the tokenizer's
 * procedure name is "as", it builds a raw SQL ProcedureInfo directly from the parameters as
 * written. The step that merges unmatched parameters does nothing, and output parameters typed xml
 * or image keep their declared type name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;
using System.Data;

namespace RalmeLia.Data.SqlServer
{
    internal class SqlServerProcedureSyntaxParser : ProcedureSyntaxParser
    {
        /// <summary>
        /// SqlServerProcedureSyntaxParser 构造函数
        /// </summary>
        /// <param name="dataContext"></param>
        public SqlServerProcedureSyntaxParser(DataContext dataContext)
            : base(dataContext)
        {

        }
        /// <summary>
        /// 解析特殊的存储过程信息
        /// </summary>
        /// <param name="tokenizer">RoutineSyntaxTokenizer对象</param>
        /// <param name="schemas">存储过程信息列表</param>
        /// <param name="procedureInfo">返回存储过程的解析信息</param>
        /// <returns></returns>
        protected override bool TryGetSpecialProcedureInfo(RoutineSyntaxTokenizer tokenizer, IReadOnlyList<ProcedureSchema> schemas, out ProcedureInfo procedureInfo)
        {
            // Set first so that the false path still assigns the out parameter.
            procedureInfo = null;
            string procedureName = tokenizer.GetProcedureName();    //获取存储过程的名字
            // The "as" form is handled only when no schema was found, and is run as raw SQL whose
            // parameters are taken as written.
            if (schemas.Count < 1 && "as".Equals(procedureName, StringComparison.OrdinalIgnoreCase))
            {
                IReadOnlyList<KeyValuePair<ParameterType, ParamValue>> rawArguments = tokenizer.GetProcedureParameters();   //获取原始的存储过程参数
                // The ParameterType keys are dropped; only the ParamValue entries become database
                // parameters.
                List<ParamValue> parameters = rawArguments.Select(m => m.Value).ToList();
                // The schema has an empty parameter list; the actual parameters travel in
                // dbParameters.
                ProcedureSchema retSchema = new ProcedureSchema(procedureName, new List<IAdoDbParameter>());
                List<IAdoDbParameter> dbParameters = new List<IAdoDbParameter>();
                foreach (ParamValue param in parameters)
                {
                    // Name, value, data type and direction are copied as written, with no lookup
                    // of the type name.
                    AdoDbParameter dbParam = new AdoDbParameter(param.Name, param.Value, param.DataType, param.Direction);
                    dbParameters.Add(dbParam);
                }
                procedureInfo = new ProcedureInfo(rawArguments, dbParameters, retSchema, SqlStatementType.SqlRaw, tokenizer.RawParameters, false);
                return true;
            }

            // Any other name, or "as" when schemas exist, returns false with procedureInfo left
            // null.
            return false;
        }

        /// <summary>
        /// Left empty, so for SQL Server this step adds nothing to mergedParameters or
        /// usedParameter.
        /// </summary>
        protected override void MergeNotMatchParamter(int startIndex, IReadOnlyList<IAdoDbParameter> dbParameters, IList<IAdoDbParameter> usedParameter, IList<IAdoDbParameter> mergedParameters)
        {
        }

        /// <summary>
        /// 获取具体的数据库类型的类型名及处理类型名的类型转换规则
        /// </summary>
        /// <param name="adoDbParameter">数据库参数</param>
        /// <returns></returns>
        protected override string GetTypeName(IAdoDbParameter adoDbParameter)
        {
            if ("xml".Equals(adoDbParameter.TypeName, StringComparison.OrdinalIgnoreCase)
                || "image".Equals(adoDbParameter.TypeName, StringComparison.OrdinalIgnoreCase))
            {
                // Same rule as in the function parser: only Output parameters typed xml or image
                // keep the declared name.
                if (adoDbParameter.Direction == ParameterDirection.Output)
                    return adoDbParameter.TypeName;
            }

            return base.GetTypeName(adoDbParameter);
        }
    }
}
