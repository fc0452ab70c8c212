/*
 * Parses SELECT SQL through the MySQL tokenizer and the shared select parser; text with no tokens
 * returns null.
 */
namespace RalmeLia.Data.MySql
{
    internal class MySqlSelectStatementParser : SqlSelectStatementParser
    {
        public MySqlSelectStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : base(factory, helper) { }

        public override SqlStatement Parse(string sqlText)
        {
            SqlStatement statement = null;
            using (MySqlTokenizer tokenizer = new MySqlTokenizer(sqlText, _helper))
            {
                if (tokenizer.MoveNext())
                {
                    // No Reset follows the probe here, unlike the other parsers, so ParseStatement
                    // begins with the tokenizer positioned on the first token.
                    statement = ParseStatement(tokenizer, false);
                }
            }

            return statement;
        }
    }
}
