/*
 * Tokenizes Informix SQL with Informix keyword and character tables, and keeps names declared as
 * local variables from being treated as parameters. Declared names are recorded in per-instance
 * state as tokens are examined, so the result for a name depends on whether its DECLARE came
 * earlier in the text.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.Informix
{
    internal class InformixSqlTokenizer : SqlTokenizer
    {
        /// <summary>
        /// Names seen right after DECLARE; lookups ignore case.
        /// </summary>
        private readonly IList<string> _sqlVariables;

        public InformixSqlTokenizer(string sqlText, ISqlGenerationHelper helper) : base(sqlText, helper)
        {
            _sqlVariables = new List<string>();
        }

        protected override bool IsKeyword(string text, out SqlKeywordToken keyword)
        {
            if (InformixSqlKeywords.IsKeyword(text))
            {
                keyword = new SqlKeywordToken(InformixSqlKeywords.Parse(text));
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
            if (InformixSqlCharacters.IsCharacter(text))
            {
                character = new SqlCharacterToken(InformixSqlCharacters.Parse(text));
                return true;
            }

            character = null;
            return false;
        }

        protected override bool IsParameter(string text)
        {
            // A name already recorded as a variable, in any case, is never a parameter.
            if (base.IsParameter(text) && !_sqlVariables.Contains(text, System.StringComparer.OrdinalIgnoreCase))
            {
                int index = _index - 1;
                string lastValidText = string.Empty;

                // Walks back from the previous token past blank tokens to the last non-blank one.
                while (index >= 0)
                {
                    if (!string.IsNullOrWhiteSpace(_tokens[index]))
                    {
                        lastValidText = _tokens[index];
                        break;
                    }

                    index--;
                }

                // If that token is DECLARE, the name is recorded as a variable and reported as not
                // a parameter, so later uses are rejected too.
                if (!string.IsNullOrWhiteSpace(lastValidText) && lastValidText.Equals(SqlKeywords.DECLARE.ToString(), System.StringComparison.OrdinalIgnoreCase))
                {
                    _sqlVariables.Add(text);
                    return false;
                }

                return true;
            }

            return false;
        }
    }
}
