/*
 * Parses function-call SQL with the MySQL tokenizer; when the text has no tokens, null comes back
 * instead of a statement.
 */
namespace RalmeLia.Data.MySql
{
    /*
     * {? = CALL counter()}
     * {call counter()}
     * {? = call counter()}
     * {call getTotalCountofCustomers(?)}
     * CALL myFunction(param1, param2)AS result;
     */
    internal class MySqlFunctionStatementParser : SqlFunctionStatementParser
    {
        public MySqlFunctionStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : base(factory, helper) { }

        /// <summary>
        /// The one-argument overload passes FunctionReturnType.None, so both entry points share one
        /// parsing path.
        /// </summary>
        public override SqlStatement Parse(string sqlText) => Parse(sqlText, FunctionReturnType.None);

        public override SqlStatement Parse(string sqlText, FunctionReturnType returnType)
        {
            SqlStatement statement = null;
            using (MySqlTokenizer tokenizer = new MySqlTokenizer(sqlText, _helper))
            {
                if (tokenizer.MoveNext())
                {
                    // Rewind after the MoveNext probe so ParseStatement sees the first token
                    // again.
                    tokenizer.Reset();
                    statement = ParseStatement(tokenizer, false);
                }
            }

            return statement;
        }
    }
}
