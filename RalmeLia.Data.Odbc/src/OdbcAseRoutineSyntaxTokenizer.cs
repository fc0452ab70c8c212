/*
 * Tokenizes routine SQL text, mapping the call keyword, both parentheses and the greater-than sign
 * to empty strings, and passing every other token to the base mapping.
 */
using System;

namespace RalmeLia.Data.Odbc
{
    class OdbcAseRoutineSyntaxTokenizer : RoutineSyntaxTokenizer
    {
        public OdbcAseRoutineSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
            : base(sqlText, helper)
        {
        }

        protected override string ToStandardToken(string token)
        {
            // The call keyword is matched ignoring case, while the three symbols must match
            // exactly.
            if (string.Compare(token, "call", StringComparison.OrdinalIgnoreCase) == 0 || string.Equals(token, "(")
                || string.Equals(token, ")") || string.Equals(token, ">"))
            {
                return string.Empty;
            }
            else
            {
                return base.ToStandardToken(token);
            }
        }
    }
}
