/*
 * Keeps the declared type name for function parameters typed xml or image, in any case, whose
 * direction is Output. Input and InputOutput parameters of those types, and every other type, go
 * through the base conversion rules.
 */
using System;
using RalmeLia.Data;
using System.Data;

namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// SQL Server Function 语法解析
    /// </summary>
    internal class SqlServerFunctionSyntaxParser : FunctionSyntaxParser
    {
        /// <summary>
        /// SqlServerFunctionSyntaxParser 构造函数
        /// </summary>
        /// <param name="dataContext"></param>
        public SqlServerFunctionSyntaxParser(DataContext dataContext)
            : base(dataContext)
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
                // Only Output matches; InputOutput and ReturnValue fall through to the base.
                if (adoDbParameter.Direction == ParameterDirection.Output)
                    return adoDbParameter.TypeName;
            }

            return base.GetTypeName(adoDbParameter);
        }
    }
}
