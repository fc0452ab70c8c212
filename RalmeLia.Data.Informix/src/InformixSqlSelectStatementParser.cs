/*
 * Parses select SQL text with the Informix tokenizer and returns null when the text has no first
 * token.
 */
namespace RalmeLia.Data.Informix
{
    internal class InformixSqlSelectStatementParser : SqlSelectStatementParser
    {
        public InformixSqlSelectStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : base(factory, helper)
        {

        }

        public override SqlStatement Parse(string sqlText)
        {
            SqlStatement statement = null;

            using (var tokenizer = new InformixSqlTokenizer(sqlText, _helper))
            {
                if (tokenizer.MoveNext())
                {
                    // Unlike the other parsers here, no Reset precedes this call, so
                    // ParseStatement receives the tokenizer already positioned by MoveNext.
                    statement = this.ParseStatement(tokenizer, false);
                }
            }

            return statement;
        }
    }
}
