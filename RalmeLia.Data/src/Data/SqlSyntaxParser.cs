/*
 * Rewrites parameter tokens in a SQL text into provider-formatted parameter names and collects one
 * provider parameter per distinct name. The text is split by the tokenizer, each parameter token
 * is replaced in place, and the tokens are joined back into SqlStatement. One public overload only
 * declares parameters without values; the other binds values by name or by order of first
 * appearance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data;

internal class SqlSyntaxParser
{
    public SqlSyntaxParser(ISqlGenerationHelper helper, ITypeMapper typeMapper)
    {
        _helper = helper;
        _typeMapper = typeMapper;
    }

    protected readonly ISqlGenerationHelper _helper;
    protected readonly ITypeMapper _typeMapper;

    public string SqlStatement { get; private set; }
    public IReadOnlyDictionary<string, IAdoDbParameter> SqlParameters { get; private set; }

    public void Parse(string sqlText, Func<bool, string> nameGenerator = null)
    {
        Parse(sqlText, new object[0], true, nameGenerator);
    }

    public void Parse(string sqlText, Func<bool, string> nameGenerator, object[] values)
    {
        Parse(sqlText, values, false, nameGenerator);
    }

    private void Parse(string sqlText, object[] values, bool ignoreSetParamValue, Func<bool, string> nameGenerator)
    {
        // Parameter names are compared without regard to case, so @Id and @id share one parameter
        // and one value.
        var cache = new Dictionary<string, IAdoDbParameter>(StringComparer.OrdinalIgnoreCase);

        var tokenizer = new SqlSyntaxTokenizer(sqlText);
        var tokens = tokenizer.Tokens;

        for (var i = 0; i < tokens.Count; i++)
        {
            var isSqlParameter = false;
            var parameterName = string.Empty;
            var token = tokens[i];

            if (IsParameter(token))
            {
                isSqlParameter = true;
                // A bare placeholder such as ? gets a positional name built from the count of
                // distinct parameters so far: the first is P0, the next P1.
                parameterName = token.Length > 1
                    ? token.Substring(1)
                    : "P" + cache.Count;
            }

            if (isSqlParameter)
            {
                if (!cache.TryGetValue(parameterName, out var p))
                {
                    // The index is the number of distinct parameters seen so far, so positional
                    // values are matched by order of first appearance and a repeated name takes no
                    // extra value.
                    p = CreateParameter(cache.Count, values, parameterName, nameGenerator, ignoreSetParamValue);

                    if (p != null)
                    {
                        cache.Add(parameterName, p);
                    }
                }

                tokens[i] = p.ParameterName;
            }
        }

        SqlParameters = cache;
        // Tokens are joined with no separator, so the statement is rebuilt exactly as split, with
        // only the parameter tokens replaced.
        SqlStatement = string.Join("", tokens);
    }

    private bool IsParameter(string token)
    {
        if (token.Length > 1)
        {
            var c1 = token[0];
            var c2 = token[1];

            if (Equals(c1, '@') || Equals(c1, ':') || Equals(c1, _helper.ParameterIdentifier))
            {
                return c1 != c2;
            }
        }
        else if (token.Length == 1)
        {
            if ('?'.Equals(token[0]) || _helper.IsParameterPlaceholder(token[0]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Spawns a SQL Parameter using Type inferencing if needed.
    /// </summary>
    private IAdoDbParameter CreateParameter(int index, object[] values, string name, Func<bool, string> nameGenerator,
        bool ignoreSetParamValue)
    {
        // When a name generator is given, its result, called with false, replaces the token's own
        // name as the base of the provider name.
        var p = nameGenerator == null
            ? _helper.GenerateParameterName(name)
            : _helper.GenerateParameterName(nameGenerator(false));

        if (ignoreSetParamValue)
        {
            return new AdoDbParameter(p, null, null, System.Data.ParameterDirection.Input);
        }

        // The count check comes before the named lookup, so even with named values the array must
        // be longer than the number of distinct parameters found so far.
        if (values == null || index >= values.Length)
        {
            throw new ArgumentException("The number of parameters does not match.");
        }

        var namedValues = values.OfType<ParamValue>().ToDictionary(
            m => m.Name,
            m => m,
            StringComparer.OrdinalIgnoreCase);

        if (namedValues.Count > 0)
        {
            if (namedValues.TryGetValue(name, out var v))
            {
                return new AdoDbParameter(p, v.Value, v.DataType, v.Direction);
            }

            throw new ArgumentException($"No parameter '{name}' found.");
        }

        // A positional value takes its runtime type; a null value is typed as object.
        var type = values[index] != null ? values[index].GetType() : typeof(object);

        return new AdoDbParameter(p, values[index], type, System.Data.ParameterDirection.Input);
    }
}
