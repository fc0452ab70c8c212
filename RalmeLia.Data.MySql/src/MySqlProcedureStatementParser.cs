/*
 * Parses procedure-call SQL, such as the brace call forms listed below, with the MySQL tokenizer
 * and the shared procedure parser; text without tokens yields null.
 */
namespace RalmeLia.Data.MySql
{
    /*
     * {call getTotalCountofOrders(?)}
     * {call checkItemStock(?,10)}
     * {? = call checkItemStock(?,?)}
     * {call setItemQuantity(?,?,?)}
     */
    internal class MySqlProcedureStatementParser : SqlProcedureStatementParser
    {
        public MySqlProcedureStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : base(factory, helper) { }

        public override SqlStatement Parse(string sqlText)
        {
            SqlStatement statement = null;
            using (MySqlTokenizer tokenizer = new MySqlTokenizer(sqlText, _helper))
            {
                if (tokenizer.MoveNext())
                {
                    // Rewinding after the probe lets ParseStatement read from the first token.
                    tokenizer.Reset();
                    statement = ParseStatement(tokenizer, false);
                }
            }

            return statement;
        }
    }
}
