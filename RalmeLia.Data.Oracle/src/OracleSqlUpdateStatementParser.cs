/*
 * Parses UPDATE text with the Oracle tokenizer into a statement through the inherited
 * ParseStatement, returning null when the text yields no token.
 */
namespace RalmeLia.Data.Oracle
{
    #region Using Directives

    #endregion

    internal class OracleSqlUpdateStatementParser : SqlUpdateStatementParser
    {
        public OracleSqlUpdateStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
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
                    // MoveNext served only as an emptiness check, so the tokenizer is rewound and
                    // ParseStatement reads from the first token.
                    tokenizer.Reset();

                    result = this.ParseStatement(tokenizer, false);
                }
            }

            return result;
        }
    }
}
