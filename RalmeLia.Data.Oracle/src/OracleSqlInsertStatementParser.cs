/*
 * Parses insert text with the Oracle tokenizer and hands the token stream to the inherited
 * ParseStatement.
 */
namespace RalmeLia.Data.Oracle
{
    internal class OracleSqlInsertStatementParser : SqlInsertStatementParser
    {
        public OracleSqlInsertStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper) : base(factory, helper)
        {
        }

        public override SqlStatement Parse(string sqlText)
        {
            SqlStatement statement = null;

            using (OracleSqlTokenizer tokenizer = new OracleSqlTokenizer(sqlText, _helper))
            {
                // MoveNext probes for a first token; with none, null is returned and
                // ParseStatement is never called.
                if (tokenizer.MoveNext())
                {
                    // Reset rewinds past the probed token so ParseStatement starts at the first
                    // one.
                    tokenizer.Reset();

                    statement = ParseStatement(tokenizer, false);
                }
            }

            return statement;
        }
    }
}
