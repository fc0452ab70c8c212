/*
 * Tokenizes a SQL select and rewrites its parameters for blob retrieval. On construction,
 * BuildSqlParameter renames parameter tokens to the helper's format and records distinct parameter
 * names in order of first use. TryReplaceParameterWithColumnInSql builds a variant with a fixed
 * alias inserted before WHERE. In that variant, parameters after WHERE become column references
 * and qualified names are re-qualified with the alias. GetSqlSelect joins the current tokens back
 * into text.
 */
namespace DallaVo.Data;

internal class PbBlobSelectBuilderTokenizer : SqlTokenizer
{
    private const char PBPARAMETERIDENTIFIER = ':';
    private readonly List<string> _parameters;
    private const string TABLE_ALIAS = "P_H_TABLE_BLOB_ALIAS_P_H";

    public PbBlobSelectBuilderTokenizer(string sqlText, ISqlGenerationHelper helper)
        : base(sqlText, helper)
    {
        _parameters = new List<string>();

        BuildSqlParameter();
    }

    public IReadOnlyList<string> Parameters => _parameters;

    public string GetSqlSelect()
    {
        return string.Join(string.Empty, _tokens);
    }

    /// <summary>
    /// Returns false with an empty sql when a parameter has no matching column, a period follows no
    /// name, or a statement token appears after WHERE.
    /// </summary>
    public bool TryReplaceParameterWithColumnInSql(IReadOnlyList<IDwColumn> columns, out string sql)
    {
        var containsAll = true;
        var tokens = new List<string>();
        var dotTokens = new List<string>();

        bool hasWhere = false;

        for (int i = 0; i < _tokens.Count; i++)
        {
            var tokenValue = _tokens[i];
            SqlToken? token = ParseToken(tokenValue);
            // Each WHERE keyword gets the alias placed before it, and tokens before the first
            // WHERE are copied unchanged.
            if (token is SqlKeywordToken keywordToken
                && keywordToken.Keyword == SqlKeywords.WHERE)
            {
                tokens.Add(TABLE_ALIAS);
                tokens.Add(SqlWhitespaceToken.Whitespace.Text);
                tokens.Add(_tokens[i]);

                hasWhere = true;
            }
            else if(!hasWhere)
            {
                tokens.Add(_tokens[i]);
            }
            else
            {
                if (token is SqlParameterToken parameterToken)
                {
                    // Parameter names match column Name ignoring case, and the whole rewrite stops
                    // at the first miss.
                    if (!TryGetMappingColumn(columns, parameterToken.Name, out var mapping))
                    {
                        containsAll = false;
                        break;
                    }

                    tokens.Add(mapping);
                }
                else if (token is SqlIdentifierToken)
                {
                    // Identifier parts are buffered until a token that is neither a name nor a
                    // period; only the last part is kept, prefixed with the alias, e.g. "t.col"
                    // becomes "P_H_TABLE_BLOB_ALIAS_P_H.col".
                    dotTokens.Add(_tokens[i]);
                }
                else if (token.IsCharacter(SqlCharacters.Period))
                {
                    // A period is buffered only when it follows a name part.
                    if (dotTokens.Count > 0)
                    {
                        dotTokens.Add(_tokens[i]);
                        continue;
                    }
                    else
                    {
                        containsAll = false;
                        break;
                    }
                }
                else if (token.Type == SqlTokenType.Statement)
                {
                    containsAll = false;
                    break;
                }
                else
                {
                    // Any other token ends a buffered name, which is written with the alias before
                    // the token itself.
                    if (dotTokens.Count > 0)
                    {
                        tokens.Add($"{TABLE_ALIAS}.{dotTokens.LastOrDefault()}");
                        dotTokens.Clear();
                    }

                    tokens.Add(_tokens[i]);
                }
            }
        }

        // Writes out a name that runs to the end of the SQL, such as a trailing "a.id".
        if (dotTokens.Count > 0)
        {
            var s = $"{TABLE_ALIAS}.{dotTokens.LastOrDefault()}";
            tokens.Add(s);
        }

        sql = containsAll ? string.Join(string.Empty, tokens) : string.Empty;

        return containsAll;
    }

    /// <summary>
    /// Picks the replacement text: the column alias if set, otherwise the column name qualified by
    /// its table alias, then by its table name, else left bare. For example, column "id" with table
    /// alias "o" gives "o.id".
    /// </summary>
    private bool TryGetMappingColumn(IReadOnlyList<IDwColumn> columns, string parameterName, out string columnName)
    {
        columnName = string.Empty;

        var column = columns.FirstOrDefault(m => m.Name.Equals(parameterName, StringComparison.OrdinalIgnoreCase));

        if (column is null)
        {
            return false;
        }

        if (!string.IsNullOrWhiteSpace(column.ColumnAlias))
        {
            columnName = column.ColumnAlias;
        }
        else
        {
            string columnNm = column.ColumnName;
            if (!string.IsNullOrWhiteSpace(column.TableAlias))
            {
                columnNm = $"{column.TableAlias}.{columnNm}";
            }
            else if (!string.IsNullOrWhiteSpace(column.TableName))
            {
                columnNm = $"{column.TableName}.{columnNm}";
            }

            columnName = columnNm;
        }

        return true;
    }

    /// <summary>
    /// Rewrites _tokens in place. A token of two or more characters is a named parameter when it
    /// starts with the helper's identifier or ':' and its second character differs from the first.
    /// For example, ":id" is stored as "id" and the token is replaced by the helper's name for it;
    /// repeats add no new entry.
    /// </summary>
    private void BuildSqlParameter()
    {
        for (int i = 0; i < _tokens.Count; i++)
        {
            var item = _tokens[i];

            if (item.Length > 1 && item[0] != item[1])
            {
                if (item[0].Equals(_helper.ParameterIdentifier) || item[0].Equals(PBPARAMETERIDENTIFIER))
                {
                    var parameterName = item.Substring(1);
                    var mappedName = _helper.GenerateParameterName(parameterName);
                    _tokens[i] = mappedName;

                    if (_parameters.Contains(parameterName))
                    {
                        continue;
                    }

                    _parameters.Add(parameterName);
                }
            }
            else if (item.Length == 1 && _helper.IsParameterPlaceholder(item[0]))
            {
                var parameterName = $"P{_parameters.Count}";
                _parameters.Add(parameterName);
                _tokens[i] = string.Concat(_helper.ParameterIdentifier, parameterName);
            }
        }
    }
}
