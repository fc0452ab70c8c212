/*
 * Expands a model SQL expression by tokenizing it and substituting subqueries, parameter
 * placeholders and property references supplied by ISqlExpressionContext.
 */
namespace RalmeLia.Data;

internal class SqlExpressionBuilder
{
    private readonly ISqlExpressionContext _expressionContext;

    public SqlExpressionBuilder(ISqlExpressionContext expressionContext)
    {
        _expressionContext = expressionContext;
    }

    /// <summary>
    /// The steps run in a fixed order: subqueries, then parameters, then property references. Only
    /// the last step always runs, and the tokenizer's resulting SQL is returned.
    /// </summary>
    public string BuildSqlExpression(string expression, bool buildSubQueris = false, bool buildParameters = false)
    {
        var tokenizer = new ModelSqlTokenizer(expression);
        if (buildSubQueris)
        {
            this.BuildSubQuery(tokenizer);
        }

        if (buildParameters)
        {
            this.BuildSqlParameters(tokenizer);
        }

        this.BuildProertyRef(tokenizer);

        return tokenizer.GetSql();
    }

    private void BuildSqlParameters(ModelSqlTokenizer sqlTokenizer)
    {
        foreach (var sqlParameter in _expressionContext.ModelMeta.SqlParameters)
        {
            var parameterName = _expressionContext.GetParameterPlacehold(sqlParameter.Name);
            sqlTokenizer.ReplaceParameter(sqlParameter.Name, parameterName);
        }
    }

    /// <summary>
    /// Each subquery body, raw or built from its model type and select name, gets its own parameter
    /// and property expansion whatever the caller's flags, and is wrapped in parentheses before it
    /// replaces its name.
    /// </summary>
    private void BuildSubQuery(ModelSqlTokenizer sqlTokenizer)
    {
        foreach (var subQuery in _expressionContext.ModelMeta.SubQueries)
        {
            var parserSql = subQuery.RawSql;
            if (!subQuery.IsRawSql)
            {
                parserSql = _expressionContext.BuildEmbeddedModel(subQuery.ModelType, subQuery.SelectName);
            }

            var parserTokenizer = new ModelSqlTokenizer(parserSql);
            this.BuildSqlParameters(parserTokenizer);
            this.BuildProertyRef(parserTokenizer);

            var replaceSql = "(" + parserTokenizer.GetSql() + ")";
            sqlTokenizer.ReplaceSubQuery(subQuery.Name, replaceSql);
        }
    }

    private void BuildProertyRef(ModelSqlTokenizer sqlTokenizer)
    {
        foreach (var propertyName in sqlTokenizer.GetPropertyRefs())
        {
            // Names missing from the model's property map are left unchanged in the SQL.
            if (_expressionContext.ModelMeta.PropertyMap.TryGetValue(propertyName, out var pocoProperty))
            {
                var replaceSql = _expressionContext.BuildPropertyRef(propertyName);
                sqlTokenizer.ReplaceProperty(propertyName, replaceSql);
            }
        }
    }
}
