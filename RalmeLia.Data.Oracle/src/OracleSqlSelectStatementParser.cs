/*
 * Parses SELECT text with the Oracle tokenizer through the inherited ParseStatement, returning
 * null for text with no token.
 */
namespace RalmeLia.Data.Oracle
{
    #region Using Directives

    #endregion

    internal class OracleSqlSelectStatementParser : SqlSelectStatementParser
    {
        public OracleSqlSelectStatementParser(ISqlStatementFactory factory, ISqlGenerationHelper helper)
            : base(factory, helper)
        {
        }

        public override SqlStatement Parse(string sqlText)
        {
            SqlStatement result = null;

            using (OracleSqlTokenizer tokenizer = new OracleSqlTokenizer(sqlText, _helper))
            {
                // Unlike the raw and update parsers, this does not rewind, so ParseStatement
                // starts with the tokenizer already on the first token.
                if (tokenizer.MoveNext()) result = ParseStatement(tokenizer, false);
            }

            return result;
        }
    }
}
