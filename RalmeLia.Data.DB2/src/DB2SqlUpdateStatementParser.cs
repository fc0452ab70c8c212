/*
 * Parses DB2 UPDATE text with a DB2SqlTokenizer, returning null when the text yields no token.
 */
namespace RalmeLia.Data.DB2
{
    internal class DB2SqlUpdateStatementParser : SqlUpdateStatementParser
    {
        public DB2SqlUpdateStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : base(factory, helper)
        {
        }

        public override SqlStatement Parse(string sqlText)
        {
            SqlStatement statement = null;

            using (DB2SqlTokenizer tokenizer = new DB2SqlTokenizer(sqlText, _helper))
            {
                if (tokenizer.MoveNext())
                {
                    // MoveNext only checks that a first token exists; Reset then rewinds so
                    // ParseStatement begins before it, unlike the SELECT parser, which parses from
                    // the advanced position.
                    tokenizer.Reset();
                    statement = ParseStatement(tokenizer, false);
                }
            }
            return statement;
        }
    }
}
