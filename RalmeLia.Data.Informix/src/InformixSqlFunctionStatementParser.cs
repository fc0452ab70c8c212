/*
 * Function parser that tokenizes with InformixSqlTokenizer and treats a parse without an explicit
 * return type as scalar.
 */
namespace RalmeLia.Data.Informix
{
    class InformixSqlFunctionStatementParser : SqlFunctionStatementParser
    {

        public InformixSqlFunctionStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : base(factory, helper)
        {
        }

        public override SqlStatement Parse(string sqlText)
        {
            return Parse(sqlText, FunctionReturnType.Scalar);
        }

        public override SqlStatement Parse(string sqlText, FunctionReturnType returnType)
        {
            SqlStatement statement = null;
            using (var tokenizer = new InformixSqlTokenizer(sqlText, this._helper))
            {
                // Input that yields no token returns null; otherwise the tokenizer is rewound so
                // ParseStatement sees the first token, with returnType passed through unchanged.
                if (tokenizer.MoveNext())
                {
                    tokenizer.Reset();
                    statement = ParseStatement(tokenizer, false, returnType);
                }
            }

            return statement;
        }
    }
}
