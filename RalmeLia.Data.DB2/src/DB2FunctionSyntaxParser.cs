/*
 * Function-call parser for DB2 that tokenizes SQL text with DB2RoutineSyntaxTokenizer and tells
 * the base parser not to append a return parameter.
 */
namespace RalmeLia.Data.DB2
{
    /// <summary>
    /// DB2 Function SyntaxParser
    /// </summary>
    internal class DB2FunctionSyntaxParser : FunctionSyntaxParser
    {
        public DB2FunctionSyntaxParser(DataContext dataContext) : base(dataContext)
        {
        }

        protected override bool IsNeedAppendReturnParameter => false;

        protected override RoutineSyntaxTokenizer GetSqlSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
        {
            return new DB2RoutineSyntaxTokenizer(sqlText, helper);
        }
    }
}
