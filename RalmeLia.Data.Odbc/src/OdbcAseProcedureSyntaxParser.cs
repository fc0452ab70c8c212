/*
 * Procedure-call parsing for the Ase ODBC dialect, using the same routine tokenizer as the
 * function parser.
 */
using System.Data.Common;

namespace RalmeLia.Data.Odbc;

internal class OdbcAseProcedureSyntaxParser : ProcedureSyntaxParser
{
    public OdbcAseProcedureSyntaxParser(DataContext dataContext) : base(dataContext)
    {
    }

    /// <summary>
    /// Returning false opts this dialect out of the base parser's step that appends a return
    /// parameter.
    /// </summary>
    protected override bool IsNeedAppendReturnParameter => false;

    /// <summary>
    /// 获取语法解析类型
    /// </summary>
    /// <param name="sqlText">Sql文本内容</param>
    /// <param name="helper">生成最终结果的SQL文本内容</param>
    /// <returns></returns>
    protected override RoutineSyntaxTokenizer GetSqlSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
        => new OdbcAseRoutineSyntaxTokenizer(sqlText, helper);
}
