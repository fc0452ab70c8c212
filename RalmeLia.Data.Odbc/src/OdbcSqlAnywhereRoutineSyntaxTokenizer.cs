using System;

namespace RalmeLia.Data.Odbc
{
    /// <summary>
    /// OdbcSqlAnywhereRoutineSyntaxTokenizer.
    /// </summary>
    internal class OdbcSqlAnywhereRoutineSyntaxTokenizer : RoutineSyntaxTokenizer
    {
		/// <summary>
		/// Initializes a new instance of the OdbcSqlAnywhereRoutineSyntaxTokenizer class.
		/// </summary>
		public OdbcSqlAnywhereRoutineSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
            : base(sqlText, helper)
		{
		}
        
        /// <summary>
        /// Converts the read token to equivalent IPbCrudSqlStatement token.
        /// </summary>
        /// <param name="token">parsed token.</param>
        /// <returns>string value of IPbCrudSqlStatement token.</returns>
        protected override string ToStandardToken(string token)
        {
            // Parentheses and the > sign become an empty standard token and never reach the base
            // mapping. Every other token is converted by the base class.
            if ("(".Equals(token) || ")".Equals(token) || ">".Equals(token))
            {
                return string.Empty;
            }
            
            return base.ToStandardToken(token);
        }
    }
}
