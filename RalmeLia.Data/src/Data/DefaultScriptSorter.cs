/*
 * Turns a sort string into compiled key selectors, each paired with a direction and a string
 * comparer. The parser pulls tokens from DefaultSortTokenizer and gathers them into one sort term.
 * A term ends at a top-level comma, at a comparer name, or at a space that follows a direction
 * word. Each term's expression text is compiled through the supplied ICompilable, and its
 * direction and comparer words are mapped to a bool and a StringComparer.
 * TemplateModelExportProvider applies the returned entries in enumeration order, using the first
 * as the primary sort.
 */
using RalmeLia.Expressions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RalmeLia.Data
{
    /// <summary>
    /// Immutable pair of direction and comparer attached to one compiled sort key.
    /// </summary>
    public sealed class DefaultSortOptions
    {
        public DefaultSortOptions(bool isAscending, StringComparer stringComparer)
        {
            IsAscending = isAscending;
            StringComparer = stringComparer;
        }

        public bool IsAscending { get; }
        public StringComparer StringComparer { get; }
    }
    internal class DefaultSortParser
    {
        /// <summary>
        /// Direction words, matched case-insensitively; in ParseExpression only these two count as
        /// ascending.
        /// </summary>
        private readonly string[] _ascs = new string[]
        {
            "asc",
            "ascending"
        };
        private readonly string[] _descs = new string[]
        {
            "desc",
            "descending"
        };
        /// <summary>
        /// Comparer names are taken from the StringComparer property names, so a term may name, for
        /// example, OrdinalIgnoreCase.
        /// </summary>
        private readonly string[] _ignorecases = new string[]
        {
            nameof(StringComparer.OrdinalIgnoreCase),
            nameof(StringComparer.CurrentCultureIgnoreCase),
            nameof(StringComparer.InvariantCultureIgnoreCase)
        };
        private readonly string[] _casesensitives = new string[]
        {
            nameof(StringComparer.Ordinal),
            nameof(StringComparer.CurrentCulture),
            nameof(StringComparer.InvariantCulture)
        };

        private readonly ICompilable _compiler;
        public DefaultSortParser(ICompilable compiler)
        {
            _compiler = compiler;
        }

        public IDictionary<LambdaDelegate, DefaultSortOptions> Parse(string expression)
        {
            Dictionary<LambdaDelegate, DefaultSortOptions> results = new Dictionary<LambdaDelegate, DefaultSortOptions>();
            var sortTokenizer = new DefaultSortTokenizer(expression);

            // Direction and comparer words are merged into two lookup lists, so one Contains call
            // per token classifies it.
            List<string> ascs = new List<string>();
            ascs.AddRange(_ascs);
            ascs.AddRange(_descs);

            List<string> cases = new List<string>();
            cases.AddRange(_ignorecases);
            cases.AddRange(_casesensitives);

            // Each pass of the outer loop builds one sort term; the inner do-while starts with the
            // token that MoveNext has just read.
            while (sortTokenizer.MoveNext())
            {
                StringBuilder builder = new StringBuilder();

                string order = string.Empty;
                string caseStr = string.Empty;

                int parenDepth = 0;
                do
                {
                    // A direction word is remembered rather than appended, and continue jumps to
                    // the while condition, which reads the next token.
                    if (ascs.Contains(sortTokenizer.Current, StringComparer.OrdinalIgnoreCase))
                    {
                        order = sortTokenizer.Current;
                        continue;
                    }

                    // A comparer name ends the term; the outer MoveNext then starts the next term
                    // with the following token.
                    if (cases.Contains(sortTokenizer.Current, StringComparer.OrdinalIgnoreCase))
                    {
                        caseStr = sortTokenizer.Current;

                        break;
                    }

                    if (sortTokenizer.Current == "(")
                    {
                        // When the remembered word is exactly "asc" and a '(' follows, as in
                        // asc(user.Age), the word is part of a call, so it goes back into the
                        // expression text and stops counting as the direction.
                        if ("asc".Equals(order, StringComparison.OrdinalIgnoreCase))
                        {
                            //asc(user.Age.ToString()).CurrentCultureIgnoreCase()
                            builder.Append(order);
                            order = string.Empty;
                        }

                        builder.Append(sortTokenizer.Current);
                        // Depth tracks nesting, so a comma inside parentheses, such as in an
                        // argument list, does not split terms.
                        parenDepth++;
                    }
                    else if (sortTokenizer.Current == ")")
                    {
                        builder.Append(sortTokenizer.Current);
                        parenDepth--;
                    }
                    else
                    {
                        // A comma at depth zero separates terms. Once a direction word is set, the
                        // space token after it also ends the term, so "user.Age asc user.Name"
                        // yields the terms user.Age (asc) and user.Name.
                        if ((sortTokenizer.Current == "," && parenDepth == 0) ||
                            (!string.IsNullOrWhiteSpace(order) && string.IsNullOrWhiteSpace(sortTokenizer.Current)))
                        {
                            break;
                        }

                        builder.Append(sortTokenizer.Current);
                    }
                }
                while (sortTokenizer.MoveNext());
                //user.Age
                //user.Age asc
                //user.Age ToString()
                //user.Age ToString() asc
                //asc(user.Age ToString())
                //asc(user.Age ToString()).CurrentCultureIgnoreCase()
                var sort = string.IsNullOrWhiteSpace(order) ? builder.ToString().Replace(" ", "") : builder.ToString().Trim();
                // With no direction word every space is stripped; with one, only the ends are
                // trimmed, so "user.Age " becomes user.Age. Terms that come out empty, such as
                // from a trailing comma, are dropped.
                if (sort.Length > 0)
                {
                    // Defaults are ascending and OrdinalIgnoreCase when the term named neither.
                    order = string.IsNullOrWhiteSpace(order) ? "asc" : order;
                    caseStr = string.IsNullOrWhiteSpace(caseStr) ? nameof(StringComparer.OrdinalIgnoreCase) : caseStr;
                    var kv = ParseExpression(sort, order.Trim(), caseStr);
                    results.Add(kv.Key, kv.Value);
                }
            }
            return results;
        }

        private KeyValuePair<LambdaDelegate, DefaultSortOptions> ParseExpression(string expression, string order, string caseStr)
        {
            var selector = _compiler.Compile(expression);
            // Any other word, that is desc or descending, gives a descending sort.
            var isAsc = _ascs.Contains(order, StringComparer.OrdinalIgnoreCase);
            var cmp = GetStringComparer(caseStr);
            return new KeyValuePair<LambdaDelegate, DefaultSortOptions>(selector, new DefaultSortOptions(isAsc, cmp));
        }

        /// <summary>
        /// Each name is compared using its own comparison, so "currentcultureignorecase" matches
        /// CurrentCultureIgnoreCase. A lower-case "ordinal" matches no case-sensitive branch and
        /// falls through to OrdinalIgnoreCase.
        /// </summary>
        private StringComparer GetStringComparer(string caseStr)
        {
            StringComparer cmp = null;
            if (nameof(StringComparer.CurrentCulture).Equals(caseStr, StringComparison.CurrentCulture))
            {
                cmp = StringComparer.CurrentCulture;
            }
            else if (nameof(StringComparer.CurrentCultureIgnoreCase).Equals(caseStr, StringComparison.CurrentCultureIgnoreCase))
            {
                cmp = StringComparer.CurrentCultureIgnoreCase;
            }
            else if (nameof(StringComparer.InvariantCulture).Equals(caseStr, StringComparison.InvariantCulture))
            {
                cmp = StringComparer.InvariantCulture;
            }
            else if (nameof(StringComparer.InvariantCultureIgnoreCase).Equals(caseStr, StringComparison.InvariantCultureIgnoreCase))
            {
                cmp = StringComparer.InvariantCultureIgnoreCase;
            }
            else if (nameof(StringComparer.Ordinal).Equals(caseStr, StringComparison.Ordinal))
            {
                cmp = StringComparer.Ordinal;
            }
            else
            {
                cmp = StringComparer.OrdinalIgnoreCase;
            }

            return cmp;
        }
    }
}
