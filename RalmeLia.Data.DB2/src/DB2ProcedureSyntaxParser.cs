/*
 * Procedure-call parser for DB2 that tokenizes SQL text with DB2RoutineSyntaxTokenizer and tells
 * the base parser not to append a return parameter.
 */
namespace RalmeLia.Data.DB2
{
    /// <summary>
    /// DB2 Procedure SyntaxParser
    /// </summary>
    internal class DB2ProcedureSyntaxParser : ProcedureSyntaxParser
    {
        public DB2ProcedureSyntaxParser(DataContext dataContext) : base(dataContext)
        {
        }

        protected override bool IsNeedAppendReturnParameter => false;

        protected override RoutineSyntaxTokenizer GetSqlSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
        {
            return new DB2RoutineSyntaxTokenizer(sqlText, helper);
        }
    }
}
