/*
 * Turns MySQL routine-call text into parameter entries for the shared routine tokenizer.
 * ToStandardToken blanks out the call keyword and parentheses so the base sees a name followed by
 * arguments, and BuildParamValue sorts each argument into a placeholder, a quoted literal or a raw
 * value.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace RalmeLia.Data.MySql
{
    internal class MySqlRoutineSyntaxTokenizer : RoutineSyntaxTokenizer
    {
        public MySqlRoutineSyntaxTokenizer(string sqlText, ISqlGenerationHelper helper)
            : base(sqlText, helper)
        {
        }

        protected override string ToStandardToken(string token)
        {
            /*
             * call USP_NAME(@paramA,:paramB,'ccccc')
             *  -->
             * USP_NAME @paramA,:paramB,'ccccc'
             */

            if ("(".Equals(token) || ")".Equals(token) || "call".Equals(token, StringComparison.OrdinalIgnoreCase))
                return string.Empty;

            return base.ToStandardToken(token);
        }

        /// <summary>
        /// A token counts as a placeholder when the helper accepts its first character; the rest of
        /// the token is not checked, and an empty token is never one.
        /// </summary>
        protected override bool IsParameterPlaceholder(string token)
        {
            if (token.Length > 0)
                return _helper.IsParameterPlaceholder(token[0]);

            return false;
        }

        protected override KeyValuePair<ParameterType, ParamValue> BuildParamValue(string token)
        {
            object paramValue = null;
            string paramName = string.Empty;
            var direction = ParameterDirection.Input;
            var paramType = ParameterType.Parameter;
            ParamValue result;

            if (IsParameterPlaceholder(token))
            {
                // A lone placeholder character keeps Input direction, an empty name and a null
                // value; a longer token becomes an Output parameter named by
                // GetParameterNameWithoutIdentifier.
                if (token.Length > 1) // :INA or :INA=
                {
                    direction = ParameterDirection.Output;
                    paramName = GetParameterNameWithoutIdentifier(token);
                }

                paramType = ParameterType.Parameter;
                result = ParamValue.New(paramName, paramValue, direction);
            }
            else
            {
                // Literals stay Input with an empty name: a quoted one is stored without its
                // quotes, anything else as the raw token string.
                if (TryTrimQuoteCharacter(token, out var text))
                {
                    result = ParamValue.New(paramName, text, direction);
                }
                else
                {
                    result = ParamValue.New<object>(paramName, token, direction);
                }
            }

            return new KeyValuePair<ParameterType, ParamValue>(paramType, result);
        }
    }
}
