/*
 * Parses function-call text with the Oracle tokenizer, treating the result as scalar unless the
 * caller supplies a return type.
 */
namespace RalmeLia.Data.Oracle
{
    internal class OracleSqlFunctionStatementParser : SqlFunctionStatementParser
    {
        public OracleSqlFunctionStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : base(factory, helper)
        {
        }

        public override SqlStatement Parse(string sqlText)
        {
            // A call without a return type is parsed as a scalar function.
            return Parse(sqlText, FunctionReturnType.Scalar);
        }

        public override SqlStatement Parse(string sqlText, FunctionReturnType returnType)
        {
            SqlStatement statement = null;

            using (OracleSqlTokenizer tokenizer = new OracleSqlTokenizer(sqlText, _helper))
            {
                // Empty token streams return null without reaching ParseStatement.
                if (tokenizer.MoveNext())
                {
                    // Reset undoes the probing MoveNext so parsing begins at the first token.
                    tokenizer.Reset();

                    statement = ParseStatement(tokenizer, false, returnType);
                }
            }

            return statement;
        }
    }
}
