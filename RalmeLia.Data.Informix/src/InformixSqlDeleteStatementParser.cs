/*
 * Delete parser that reads its text through InformixSqlTokenizer in place of the base tokenizer.
 */
namespace RalmeLia.Data.Informix
{
    class InformixSqlDeleteStatementParser : SqlDeleteStatementParser
    {
        public InformixSqlDeleteStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : base(factory, helper)
        {
        }
        public override SqlStatement Parse(string sqlText)
        {
            SqlStatement statement = null;
            using (var tokenizer = new InformixSqlTokenizer(sqlText, this._helper))
            {

                // MoveNext probes for a first token and Reset rewinds so ParseStatement starts at
                // it; input that yields no token returns null.
                if (tokenizer.MoveNext())
                {
                    tokenizer.Reset();
                    statement = ParseStatement(tokenizer, false);
                }
            }

            return statement;
        }
    }
}
