/*
 * Tokenizes routine syntax for PostgreSQL, changing only how single tokens are standardized.
 */
using RalmeLia.Data;

namespace RalmeLia.Data.PostgreSql
{
    internal class PostgreSqlRoutineSyntaxTokenizer : RoutineSyntaxTokenizer
    {
        public PostgreSqlRoutineSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper) : base(sqlText, helper)
        {
        }

        protected override string ToStandardToken(string token)
        {
            if ("(".Equals(token) ||
            ")".Equals(token) ||
            ">".Equals(token))
            {
                // Opening and closing parentheses and ">" become empty strings, and every other
                // token is standardized by the base class.
                return string.Empty;
            }

            return base.ToStandardToken(token);
        }
    }
}
