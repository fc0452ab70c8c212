/*
 * Specializes the shared SQL tokenizer for MySQL by checking words and symbols against the MySQL
 * keyword and character tables; every MySQL statement parser here tokenizes with it.
 */
namespace RalmeLia.Data.MySql
{
    public class MySqlTokenizer : SqlTokenizer
    {
        public MySqlTokenizer(string sqlText, ISqlGenerationHelper helper)
            : base(sqlText, helper)
        {
        }

        /// <summary>
        /// A recognized word becomes a keyword token; otherwise keyword is null and the result is
        /// false.
        /// </summary>
        protected override bool IsKeyword(string text, out SqlKeywordToken keyword)
        {
            if (MySqlKeywords.IsKeyword(text))
            {
                keyword = new SqlKeywordToken(MySqlKeywords.Parse(text));
                return true;
            }

            keyword = null;
            return false;
        }

        protected override bool IsCharacter(string text, out SqlCharacterToken character)
        {
            if (MySqlCharacters.IsCharacter(text))
            {
                character = new SqlCharacterToken(MySqlCharacters.Parse(text));
                return true;
            }

            character = null;
            return false;
        }
    }
}
