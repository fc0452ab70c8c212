/*
 * Parses DB2 SELECT text by running a DB2SqlTokenizer over it and handing it to the inherited
 * ParseStatement; input with no tokens returns null.
 */
namespace RalmeLia.Data.DB2
{
    internal class DB2SqlSelectStatementParser : SqlSelectStatementParser
    {
        public DB2SqlSelectStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : base(factory, helper)
        {
        }

        public override SqlStatement Parse(string sqlText)
        {
            SqlStatement statement = null;
            using (DB2SqlTokenizer tokenizer = new DB2SqlTokenizer(sqlText, _helper))
            {
                // MoveNext positions the tokenizer on the first token, and ParseStatement starts
                // from there.
                if (tokenizer.MoveNext())
                {
                    statement = ParseStatement(tokenizer, false);
                }
            }
            return statement;
        }
    }
}
