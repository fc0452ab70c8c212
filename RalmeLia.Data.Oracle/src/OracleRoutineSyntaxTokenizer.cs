/*
 * Adjusts routine-call tokenizing to Oracle syntax: parentheses, ">" and the CALL keyword are
 * reduced to empty standard tokens. Parameter names lose one leading ParameterIdentifier or '@'.
 * Raw parameters get a ">" appended after "=", matching Oracle's "=>" named-argument arrow.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data.Oracle
{
    internal class OracleRoutineSyntaxTokenizer : RoutineSyntaxTokenizer
    {
        public OracleRoutineSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
            : base(sqlText, helper)
        {

        }

        protected override string ToStandardToken(string token)
        {
            // "call" is compared case-insensitively; the punctuation tokens must match exactly.
            if ("(".Equals(token) || ")".Equals(token) || ">".Equals(token)
                || "call".Equals(token, StringComparison.OrdinalIgnoreCase))
            {
                return String.Empty;
            }

            return base.ToStandardToken(token);
        }

        protected override string GetParameterNameWithoutIdentifier(string token)
        {
            // An empty token is returned unchanged; only the first character is stripped, never
            // more than one.
            if (token.Length > 0)
            {
                if (token[0] == this._helper.ParameterIdentifier || token[0] == '@')
                {
                    return token.Substring(1);
                }
            }

            return token;
        }

        protected override string JoinRawParameter(string rawParameter, IList<string> tokens, int index)
        {
            // The index > 0 check keeps tokens[index - 1] in range; when the current token already
            // is ">", nothing is appended.
            if (index > 0
                && "=".Equals(tokens[index - 1])
                && !">".Equals(tokens[index]))
            {
                rawParameter += ">";
            }

            return base.JoinRawParameter(rawParameter, tokens, index);
        }
    }
}
