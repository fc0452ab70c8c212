using System;

namespace RalmeLia.Data.SqlServer
{
    class SqlServerSqlTokenizer : SqlTokenizer
    {
        public SqlServerSqlTokenizer(String sqlText, ISqlGenerationHelper helper) : base(sqlText, helper)
        {
        }

        /// <summary>
        /// The lookup is checked before Parse, so Parse only ever sees text the SQL Server keyword
        /// list accepts. On a miss the out value is null.
        /// </summary>
        protected override bool IsKeyword(String text, out SqlKeywordToken keyword)
        {
            if (!SqlServerSqlKeywords.IsKeyword(text))
            {
                keyword = null;
                return false;
            }

            keyword = new SqlKeywordToken(SqlServerSqlKeywords.Parse(text));
            return true;
        }

        /// <summary>
        /// Special characters follow the same rule: false and a null token when the text is not a
        /// SQL Server character.
        /// </summary>
        protected override bool IsCharacter(String text, out SqlCharacterToken character)
        {
            if (!SqlServerSqlCharacters.IsCharacter(text))
            {
                character = null;
                return false;
            }

            character = new SqlCharacterToken(SqlServerSqlCharacters.Parse(text));
            return true;
        }
    }
}
