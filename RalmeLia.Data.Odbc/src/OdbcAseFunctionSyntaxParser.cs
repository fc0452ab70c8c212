/*
 * Function-call parsing for the Ase ODBC dialect. It parses SQL text with the dialect's routine
 * tokenizer. Before the call's parameters are merged with the declared ones, it removes every
 * Output parameter and then hands the rest to the base merge.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace RalmeLia.Data.Odbc;

internal class OdbcAseFunctionSyntaxParser : FunctionSyntaxParser
{
    public OdbcAseFunctionSyntaxParser(DataContext dataContext) : base(dataContext)
    {
    }

    /// <summary>
    /// 获取语法解析类型
    /// </summary>
    /// <param name="sqlText">Sql文本内容</param>
    /// <param name="helper">生成最终结果的SQL文本内容</param>
    /// <returns></returns>
    protected override RoutineSyntaxTokenizer GetSqlSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
        => new OdbcAseRoutineSyntaxTokenizer(sqlText, helper);

    protected override bool TryMergeFunctionParameters(string procedureName, IReadOnlyList<ParamValue> procedureParameters, IReadOnlyList<IAdoDbParameter> dbParameters, ISqlGenerationHelper helper, out IReadOnlyList<IAdoDbParameter> mergedParameters)
    {
        // Only the Output direction is removed; InputOutput and ReturnValue parameters still reach
        // the base merge.
        var parameters = dbParameters.Where(m => m.Direction != ParameterDirection.Output).ToList();
        return base.TryMergeFunctionParameters(procedureName, procedureParameters, parameters, helper, out mergedParameters);
    }
}
