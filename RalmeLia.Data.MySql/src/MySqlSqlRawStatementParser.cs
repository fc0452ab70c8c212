/*
 * Parses raw SQL text with the MySQL tokenizer and the shared raw parser, returning null when the
 * text has no tokens.
 */
namespace RalmeLia.Data.MySql
{
    internal class MySqlSqlRawStatementParser : SqlRawStatementParser
    {
        public MySqlSqlRawStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : base(factory, helper) { }

        public override SqlStatement Parse(string sqlText)
        {
            SqlStatement statement = null;
            using (MySqlTokenizer tokenizer = new MySqlTokenizer(sqlText, _helper))
            {
                if (tokenizer.MoveNext())
                {
                    // Reset rewinds past the MoveNext probe so no token is skipped.
                    tokenizer.Reset();
                    statement = ParseStatement(tokenizer, false);
                }
            }

            return statement;
        }
    }
}
