/*
 * Turns a literal node into a typed constant. The kind of literal is chosen by the token type of
 * the node's first token, compared with the virtual Type* numbers. The node's full text is then
 * parsed to the matching CLR value and wrapped by the provider's Constant. An unknown token type
 * throws InternalParseException, and a known type whose text fails to parse throws
 * InvalidCastException.
 */
using Antlr4.Runtime;
using System;
using System.Globalization;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class LiteralExpressionVisitor<T, TContext> : NodeExpressionVisitor<T, TContext>
            where TContext : ParserRuleContext
    {
        public LiteralExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T? Visit(IExpressionVisitor<T> treeVisitor, TContext context, ParserOptions<T> options)
        {
            var node = context.GetText();
            var type = context.Start.Type;

            if (type == TypeInteger)
            {
                // Parsed with the current culture. Text outside the int range, such as 3000000000,
                // fails and falls through to the InvalidCastException.
                if (int.TryParse(node, out int result))
                {
                    return this._provider.Constant(result, typeof(int));
                }
            }
            else if (type == TypeFloat)
            {
                // The suffix letter is trimmed before parsing, so 1.5f parses as "1.5". Parsing
                // uses the invariant culture.
                if (float.TryParse(node.TrimEnd('f'), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float result))
                {
                    return this._provider.Constant(result, typeof(float));
                }
            }
            else if (type == TypeDouble)
            {
                // TrimEnd removes every trailing 'd', so "2.5d" parses as "2.5". With
                // AllowThousands under the invariant culture, "1,000.5" gives 1000.5.
                if (double.TryParse(node.TrimEnd('d'), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double result))
                {
                    return this._provider.Constant(result, typeof(double));
                }
            }
            else if (type == TypeDecimal)
            {
                // The trailing 'm' is trimmed. NumberStyles.Number allows thousands separators and
                // a decimal point but no exponent.
                if (decimal.TryParse(node.TrimEnd('m'), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal result))
                {
                    return this._provider.Constant(result, typeof(decimal));
                }
            }
            else if (type == TypeString)
            {
                var refinedString = string.Empty;
                if ((node.StartsWith("'") && node.EndsWith("'")) ||
                    (node.StartsWith("\"") && node.EndsWith("\"")))
                {
                    // Plain single- or double-quoted text loses one character at each end, so
                    // 'abc' becomes abc.
                    refinedString = node[1..^1];
                }
                else if (node.StartsWith("\\'") && node.EndsWith("\\'"))
                {
                    // Backslash-escaped quotes remove two characters at each end, so \'x\' becomes
                    // x.
                    refinedString = node[2..^2];
                }
                else if (node.StartsWith("\\\"") && node.EndsWith("\\\""))
                {
                    refinedString = node[2..^2];
                }

                // char인 경우
                if (node.StartsWith("'") && node.EndsWith("'") && node.Length == 1)
                {
                    if (char.TryParse(refinedString, out char result))
                    {
                        return this._provider.Constant(result, typeof(char));
                    }
                }
                else
                {
                    // Every non-char string literal becomes a string constant, including the empty
                    // string when no quote form matched.
                    return this._provider.Constant(refinedString, typeof(string));
                }
            }
            else if (type == TypeDate)
            {
                // Date and time text is parsed with the current culture.
                if (DateTime.TryParse(node, out DateTime result))
                {
                    return this._provider.Constant(result, typeof(DateTime));
                }
            }
            else if (type == TypeTime)
            {
                if (TimeSpan.TryParse(node, out TimeSpan result))
                {
                    return this._provider.Constant(result, typeof(TimeSpan));
                }
            }
            else if (type == TypeTrue || type == TypeFalse)
            {
                // Both boolean token types share this branch, and the text decides the value.
                // bool.TryParse ignores case.
                if (bool.TryParse(node, out bool boolean))
                {
                    return this._provider.Constant(boolean, typeof(bool));
                }
            }
            else
            {
                // A token type matching none of the properties is an internal error, not a user
                // error.
                throw new InternalParseException($"literal type: {context.Start.Type}");
            }

            // Reached when a recognised literal kind fails to parse its text.
            throw new InvalidCastException("literal: " + node);
        }

        /// <summary>
        /// These numbers are compared with context.Start.Type. They are virtual so that a subclass
        /// can supply other token type numbers.
        /// </summary>
        protected virtual int TypeInteger => 34;

        protected virtual int TypeFloat => 35;

        protected virtual int TypeDouble => 37;

        protected virtual int TypeDecimal => 36;

        protected virtual int TypeString => 33;

        protected virtual int TypeDate => 38;

        protected virtual int TypeTime => 39;

        protected virtual int TypeTrue => 26;

        protected virtual int TypeFalse => 27;
    }
}
