/*
 * Specialises the shared tokenizer so that keywords and single-character tokens are recognised
 * against the SQL Anywhere tables.
 */
namespace RalmeLia.Data.Odbc
{
    internal class OdbcSqlAnywhereSqlTokenizer : SqlTokenizer
    {
        public OdbcSqlAnywhereSqlTokenizer(string sqlText, ISqlGenerationHelper helper)
            : base(sqlText, helper)
        { }

        protected override bool IsKeyword(string text, out SqlKeywordToken keyword)
        {
            // Parse runs only after IsKeyword accepts the text, so it never sees unknown words; on
            // failure the out value stays null.
            var canParse = OdbcSqlAnywhereSqlKeywords.IsKeyword(text);
            keyword = null;
            if(canParse)
                keyword = new SqlKeywordToken(OdbcSqlAnywhereSqlKeywords.Parse(text));

            return canParse;
        }
        protected override bool IsCharacter(string text, out SqlCharacterToken character)
        {
            // Same pattern for characters: a null token is returned with false whenever the text
            // is not a listed character.
            var canParse = OdbcSqlAnywhereSqlCharacters.IsCharacter(text);
            character = null;
            if (canParse)
                character = new SqlCharacterToken(OdbcSqlAnywhereSqlCharacters.Parse(text));

            return canParse;
        }
    }
}
