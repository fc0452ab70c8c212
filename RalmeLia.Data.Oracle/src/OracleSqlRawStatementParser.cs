/*
 * Parses raw SQL text with the Oracle tokenizer into a statement through the inherited
 * ParseStatement, returning null when the text yields no token.
 */
namespace RalmeLia.Data.Oracle
{
    #region Using Directives

    #endregion

    internal class OracleSqlRawStatementParser : SqlRawStatementParser
    {
        public OracleSqlRawStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
            : base(factory, helper)
        {
        }

        public override SqlStatement Parse(string sqlText)
        {
            SqlStatement result = null;

            using (OracleSqlTokenizer tokenizer = new OracleSqlTokenizer(sqlText, _helper))
            {
                if (tokenizer.MoveNext())
                {
                    // The first MoveNext only checks that a token exists, so the tokenizer is
                    // rewound and ParseStatement starts reading from the beginning.
                    tokenizer.Reset();

                    result = this.ParseStatement(tokenizer, false);
                }
            }

            return result;
        }
    }
}
