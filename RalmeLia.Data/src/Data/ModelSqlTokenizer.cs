/*
 * Rewrites placeholder markers in SQL source at token level: $name property references,
 * $Param(name) and :name parameters, and $SubQuery(name) sub-queries. The token list comes from
 * the base class once, in the constructor. Every Replace method changes that list in place and
 * GetSql joins it, so replacements must be made before GetSql is called. Replaced markers keep
 * their slots: the first token takes the replacement and the rest become empty strings, which add
 * nothing to the output.
 */
using System.Collections.Generic;
using System.Text;

namespace RalmeLia.Data;

public class ModelSqlTokenizer : SqlTokenizerBase
{
    private readonly IList<string> _tokens;

    public ModelSqlTokenizer(string source) : base(source)
    {
        _tokens = GetTokens();
    }

    public string GetSql()
    {
        var builder = new StringBuilder();
        foreach (var token in _tokens)
        {
            builder.Append(token);
        }

        return builder.ToString();
    }

    /// <summary>
    /// Both the $Param(name) form and the :name form are replaced, each compared
    /// case-insensitively.
    /// </summary>
    public void ReplaceParameter(string paramName, string replacement)
    {
        ReplaceFunction("Param", paramName, replacement);
        for (int i = 0; i < _tokens.Count; i++)
        {
            if (_tokens[i].Equals(":" + paramName, System.StringComparison.OrdinalIgnoreCase))
            {
                _tokens[i] = replacement;
            }
        }
    }

    public void ReplaceSubQuery(string sbName, string replacement)
    {
        ReplaceFunction("SubQuery", sbName, replacement);
    }

    /// <summary>
    /// Replaces a $ token that is directly followed by the property name. The name token is blanked
    /// so that only the replacement remains.
    /// </summary>
    public void ReplaceProperty(string propertyName, string replacement)
    {
        for (int i = 0; i < _tokens.Count; i++)
        {
            if (_tokens[i].Equals("$") && i + 1 < _tokens.Count && string.Equals(_tokens[i + 1], propertyName, System.StringComparison.OrdinalIgnoreCase))
            {
                _tokens[i] = replacement;
                ResetToken(i + 1, 1);
            }
        }
    }

    /// <summary>
    /// A $ followed by a name counts as a property reference unless the token after the name is an
    /// opening parenthesis, which marks a function form. Example: tokens $, Price, + yield Price,
    /// while tokens $, Param, ( yield nothing. A name that is referenced twice appears twice.
    /// </summary>
    public IReadOnlyList<string> GetPropertyRefs()
    {
        var result = new List<string>();
        for (int i = 0; i < _tokens.Count; i++)
        {
            if (_tokens[i].Equals("$") && i + 1 < _tokens.Count)
            {
                if (i + 2 == _tokens.Count || (i + 2 < _tokens.Count && !string.Equals(_tokens[i + 2], "(", System.StringComparison.OrdinalIgnoreCase)))
                    result.Add(_tokens[i + 1]);
            }
        }

        return result;
    }

    /// <summary>
    /// Matches $, funcType, (, an optional whitespace token, funcName, another optional whitespace
    /// token and ), with case-insensitive comparison. Example: tokens $, SubQuery, (, space, q1,
    /// space, ) put the replacement in the $ slot and blank the six tokens after it, which is the 6
    /// passed to ResetToken.
    /// </summary>
    private void ReplaceFunction(string funcType, string funcName, string replacement)
    {
        for (int i = 0; i < _tokens.Count; i++)
        {
            if (_tokens[i].Equals("$") && i + 4 < _tokens.Count && string.Equals(_tokens[i + 1], funcType, System.StringComparison.OrdinalIgnoreCase) && string.Equals(_tokens[i + 2], "(", System.StringComparison.OrdinalIgnoreCase))
            {
                // A blank token after the parenthesis means the name sits one slot later, so every
                // offset in this branch is shifted by one.
                if (string.IsNullOrWhiteSpace(_tokens[i + 3]))
                {
                    if (string.Equals(_tokens[i + 4], funcName, System.StringComparison.OrdinalIgnoreCase))
                    {
                        if (i + 5 < _tokens.Count && string.Equals(_tokens[i + 5], ")", System.StringComparison.OrdinalIgnoreCase))
                        {
                            _tokens[i] = replacement;
                            ResetToken(i + 1, 5);
                        }
                        else if (string.IsNullOrWhiteSpace(_tokens[i + 5]) && i + 6 < _tokens.Count && string.Equals(_tokens[i + 6], ")", System.StringComparison.OrdinalIgnoreCase))
                        {
                            _tokens[i] = replacement;
                            ResetToken(i + 1, 6);
                        }
                    }
                }
                else if (string.Equals(_tokens[i + 3], funcName, System.StringComparison.OrdinalIgnoreCase))
                {
                    if (i + 4 < _tokens.Count && string.Equals(_tokens[i + 4], ")", System.StringComparison.OrdinalIgnoreCase))
                    {
                        _tokens[i] = replacement;
                        ResetToken(i + 1, 4);
                    }
                    else if (string.IsNullOrWhiteSpace(_tokens[i + 4]) && i + 5 < _tokens.Count && string.Equals(_tokens[i + 5], ")", System.StringComparison.OrdinalIgnoreCase))
                    {
                        _tokens[i] = replacement;
                        ResetToken(i + 1, 5);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Blanks tokens instead of removing them, so the index-based loops in the callers keep valid
    /// positions.
    /// </summary>
    private void ResetToken(int start, int count)
    {
        for (int i = 0; i < count; i++)
        {
            _tokens[start + i] = string.Empty;
        }
    }
}
