/*
 * Tokenizes SQL text through the base SqlTokenizer, but decides what counts as a keyword or a
 * single character by checking the OdbcAseSqlKeywords and OdbcAseSqlCharacters tables.
 */
namespace RalmeLia.Data.Odbc
{
    internal class OdbcAseSqlTokenizer: SqlTokenizer
    {
        public OdbcAseSqlTokenizer(string sqlText, ISqlGenerationHelper helper): base(sqlText, helper)
        {
        }

        /// <summary>
        /// On a match the text is parsed into a keyword token; on a miss the method returns false
        /// with a null token, and IsCharacter follows the same pattern.
        /// </summary>
        protected override bool IsKeyword(string text, out SqlKeywordToken keyword)
        {
            if(OdbcAseSqlKeywords.IsKeyword(text))
            {
                keyword = new SqlKeywordToken(OdbcAseSqlKeywords.Parse(text));
                return true;
            }
            else
            {
                keyword = null;
                return false;
            }
        }

        protected override bool IsCharacter(string text, out SqlCharacterToken character)
        {
            if(OdbcAseSqlCharacters.IsCharacter(text))
            {
                character = new SqlCharacterToken(OdbcAseSqlCharacters.Parse(text));
                return true;
            }
            else
            {
                character = null;
                return false;
            }
        }
    }
}
