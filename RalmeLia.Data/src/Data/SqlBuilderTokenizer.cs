/*
 * Rewrites parameter references in a piece of builder SQL text. The base tokenizer splits the
 * text, ReplaceParameter swaps matching tokens for generated parameter names and stores the
 * re-joined text, and GetSqlString returns that text. Before ReplaceParameter runs it returns
 * null.
 */
using System;
using System.Linq;

namespace RalmeLia.Data
{
    internal class SqlBuilderTokenizer : SqlTokenizerBase
    {
        protected string _parseSqlText;
        /// <summary>
        /// Either prefix marks a named parameter reference.
        /// </summary>
        protected char[] _parameterIdentifiers = { '@', ':' };

        public SqlBuilderTokenizer(string sqlText)
            : base(sqlText)
        {
        }

        public string GetSqlString()
        {
            return _parseSqlText;
        }

        public bool ReplaceParameter(ISqlBuilderParameter[] parameters)
        {
            bool hasParameter = false;
            var newTokens = GetTokens();
            for (int i = 0; i < newTokens.Count; i++)
            {
                var token = newTokens[i];
                if (token.Length > 1)
                {
                    var idToken = token[0];
                    var nextChar = token[1];
                    // A token such as @id or :id counts as a reference only when its second
                    // character differs from the prefix, so doubled prefixes are left alone. Names
                    // match ignoring case, and an unknown name throws.
                    if (_parameterIdentifiers.Contains(idToken) && idToken != nextChar)
                    {
                        var id = token.Substring(1);
                        var p = parameters.FirstOrDefault(m => m.Name.Equals(id, StringComparison.OrdinalIgnoreCase));
                        if (p != null)
                        {
                            newTokens[i] = p.ParameterName;
                            hasParameter = true;
                        }
                        else
                        {
                            throw new Exception("Parameter '" + id + "' is not defined.");
                        }
                    }
                    else
                    {
                        // Any other token of two or more characters is replaced if it equals a
                        // parameter's PlaceholdName, ignoring case; tokens that match nothing stay
                        // as they are.
                        var p = parameters.FirstOrDefault(m => m.PlaceholdName.Equals(token, StringComparison.OrdinalIgnoreCase));
                        if (p != null)
                        {
                            newTokens[i] = p.ParameterName;
                            hasParameter = true;
                        }
                    }
                }
            }

            // Tokens are joined with no separator, so the text keeps only what the tokens
            // themselves contain.
            _parseSqlText = string.Join("", newTokens);
            return hasParameter;
        }
    }
}
