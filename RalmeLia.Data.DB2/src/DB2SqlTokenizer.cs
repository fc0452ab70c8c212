using System;

namespace RalmeLia.Data.DB2
{
    class DB2SqlTokenizer : SqlTokenizer
    {
        public DB2SqlTokenizer(String sqlText, ISqlGenerationHelper helper) : base(sqlText, helper)
        {
        }

        /// <summary>
        /// The lookup is checked before Parse, so Parse only ever sees text the DB2 keyword
        /// list accepts. On a miss the out value is null.
        /// </summary>
        protected override bool IsKeyword(String text, out SqlKeywordToken keyword)
        {
            if (!DB2SqlKeywords.IsKeyword(text))
            {
                keyword = null;
                return false;
            }

            keyword = new SqlKeywordToken(DB2SqlKeywords.Parse(text));
            return true;
        }

        /// <summary>
        /// Special characters follow the same rule: false and a null token when the text is not a
        /// DB2 character.
        /// </summary>
        protected override bool IsCharacter(String text, out SqlCharacterToken character)
        {
            if (!DB2SqlCharacters.IsCharacter(text))
            {
                character = null;
                return false;
            }

            character = new SqlCharacterToken(DB2SqlCharacters.Parse(text));
            return true;
        }
    }
}
