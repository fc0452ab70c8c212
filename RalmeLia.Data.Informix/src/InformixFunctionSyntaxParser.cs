/*
 * Supplies Informix function and procedure syntax parsers; both return false for
 * IsNeedAppendReturnParameter and tokenize routine SQL with the same Informix routine tokenizer,
 * differing only in the base parser they extend.
 */
namespace RalmeLia.Data.Informix
{
    internal class InformixFunctionSyntaxParser : FunctionSyntaxParser
    {
        public InformixFunctionSyntaxParser(DataContext dataContext) : base(dataContext)
        {
        }

        protected override bool IsNeedAppendReturnParameter
        {
            get { return false; }
        }

        protected override RoutineSyntaxTokenizer GetSqlSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
        {
            // Creates a new tokenizer per call, built over the given SQL text and generation
            // helper.
            return new InformixRoutineSyntaxTokenizer(sqlText, helper);
        }
    }

    internal class InformixProcedureSyntaxParser : ProcedureSyntaxParser
    {
        public InformixProcedureSyntaxParser(DataContext dataContext) : base(dataContext)
        {
        }

        protected override bool IsNeedAppendReturnParameter
        {
            get { return false; }
        }

        protected override RoutineSyntaxTokenizer GetSqlSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
        {
            return new InformixRoutineSyntaxTokenizer(sqlText, helper);
        }
    }
}
