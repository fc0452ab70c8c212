/*
 * Parses raw SQL text with the Informix tokenizer. It returns null if no first token is found, and
 * otherwise the statement built by the inherited ParseStatement.
 */
namespace RalmeLia.Data.Informix
{
    internal class InformixSqlRawStatementParser : SqlRawStatementParser
    {
        public InformixSqlRawStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : base(factory, helper)
        {

        }
        public override SqlStatement Parse(string sqlText)
        {
            SqlStatement statement = null;

            using (var tokenizer = new InformixSqlTokenizer(sqlText, _helper))
            {
                if (tokenizer.MoveNext())
                {
                    // The probe moved the tokenizer forward, so it is reset before parsing.
                    tokenizer.Reset();
                    statement = this.ParseStatement(tokenizer, false);
                }
            }

            return statement;
        }
    }
}
