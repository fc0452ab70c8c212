/*
 * Makes the base SQL tokenizer recognize Oracle keywords and special characters through the
 * OracleSqlKeywords and OracleSqlCharacters tables. No text is ever treated as a global variable.
 */
namespace RalmeLia.Data.Oracle
{
    internal class OracleSqlTokenizer : SqlTokenizer
    {
        public OracleSqlTokenizer(string sqlText, ISqlGenerationHelper helper)
            : base(sqlText, helper)
        {

        }

        protected override bool IsKeyword(string text, out SqlKeywordToken keyword)
        {
            // On a match the text is parsed into a keyword token; otherwise the out value is null
            // and false is returned.
            if (OracleSqlKeywords.IsKeyword(text))
            {
                keyword = new SqlKeywordToken(OracleSqlKeywords.Parse(text));
                return true;
            }

            keyword = null;
            return false;
        }

        protected override bool IsCharacter(string text, out SqlCharacterToken character)
        {
            // Same pattern as IsKeyword: parse on a match, null and false otherwise.
            if (OracleSqlCharacters.IsCharacter(text))
            {
                character = new SqlCharacterToken(OracleSqlCharacters.Parse(text));
                return true;
            }

            character = null;
            return false;
        }

        /// <summary>
        /// Always false, so the base tokenizer never produces a global-variable token for Oracle
        /// SQL.
        /// </summary>
        protected override bool IsGlobalVariable(string text)
        {
            return false;
        }

    }
}
