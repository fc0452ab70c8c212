/*
 * Splits SQL text into tokens, overriding the base tokenizer's keyword and character recognition
 * hooks so that both consult the PostgreSQL keyword and character tables.
 */
using System;

namespace RalmeLia.Data.PostgreSql
{
    class PostgreSqlSqlTokenizer : SqlTokenizer
    {
        public PostgreSqlSqlTokenizer(String sqlText, ISqlGenerationHelper helper) : base(sqlText, helper)
        {
        }

        /// <summary>
        /// On a match, the text is parsed into a keyword token. Otherwise the out value is null and
        /// false is returned.
        /// </summary>
        protected override bool IsKeyword(String text, out SqlKeywordToken keyword)
        {
            if (!PostgreSqlSqlKeywords.IsKeyword(text))
            {
                keyword = null;
                return false;
            }

            keyword = new SqlKeywordToken(PostgreSqlSqlKeywords.Parse(text));
            return true;
        }

        /// <summary>
        /// Follows the same pattern as IsKeyword, checking the PostgreSQL character set before
        /// parsing the text into a character token.
        /// </summary>
        protected override bool IsCharacter(String text, out SqlCharacterToken character)
        {
            if (!PostgreSqlSqlCharacters.IsCharacter(text))
            {
                character = null;
                return false;
            }

            character = new SqlCharacterToken(PostgreSqlSqlCharacters.Parse(text));
            return true;
        }
    }
}
