/*
 * Turns a model type plus a query selector into SQL text and the parameter list that goes with it.
 * GetSqlText is the dispatcher: plain selects go through GetModelQueryBuilder, key lookups go
 * through BuildSelectByKey, and every scalar or aggregate selector goes through
 * GetFetchOneBuilder, which wraps the caller's expression in count, Max, Min, Avg or Sum. Each
 * method creates its own ModelQueryBuilder, so the only state kept between calls is the
 * DataContext, which is also handed to ToSqlString to render the final text.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data;

internal class ModelSelectBuilder
{
    private readonly DataContext _dataContext;

    public ModelSelectBuilder(DataContext dataContext)
    {
        _dataContext = dataContext;
    }

    /// <summary>
    /// The caller gets both the SQL string and its matching parameter definitions from one call,
    /// through the return value and the out argument. Only the scalar and aggregate cases read the
    /// expression argument.
    /// </summary>
    public string GetSqlText(Type modelType, QuerySelector querySelector, string expression, out IReadOnlyList<ISqlParameter> defindedParameters)
    {
        string sqlText = string.Empty;
        switch (querySelector)
        {
            // The full model select renders the builder's SqlQueryBuilder, and the parameters are
            // then read from the same ModelQueryBuilder instance that produced it.
            case QuerySelector.Select:
                var modelQueryBuilder = GetModelQueryBuilder(modelType);
                sqlText = modelQueryBuilder.SqlQueryBuilder.ToSqlString(_dataContext);
                defindedParameters = modelQueryBuilder.GetSqlParameters();
                break;
            case QuerySelector.SelectByKey:
                sqlText = BuildSelectByKey(modelType, out defindedParameters);
                break;
            case QuerySelector.Scalar:
            case QuerySelector.ScalarByKey:
            case QuerySelector.SelectCount:
            case QuerySelector.SelectDistinctCount:
            case QuerySelector.SelectMax:
            case QuerySelector.SelectMin:
            case QuerySelector.SelectAvg:
            case QuerySelector.SelectSum:
                var sqlBuilder = GetFetchOneBuilder(modelType, querySelector, expression, out defindedParameters);
                sqlText = sqlBuilder.ToSqlString(_dataContext);
                break;
            // An unlisted selector does not throw; it yields an empty SQL string and an empty
            // parameter list.
            default:
                defindedParameters = new List<ISqlParameter>();
                break;
        }

        return sqlText;
    }

    /// <summary>
    /// selectName is passed to BuildModelSelect unchanged; the default null is what GetSqlText and
    /// ModelSqlBuilder.QueryBuilder use.
    /// </summary>
    public ModelQueryBuilder GetModelQueryBuilder(Type modelType, string selectName = null)
    {
        var modelQueryBuilder = new ModelQueryBuilder(_dataContext, modelType);
        modelQueryBuilder.BuildModelSelect(selectName);
        return modelQueryBuilder;
    }

    /// <summary>
    /// Only the rendered text is returned; unlike the key-based builders, this method offers no
    /// parameter list.
    /// </summary>
    public string BuildSelectIgnoreWhere(Type modelType)
    {
        var modelQueryBuilder = new ModelQueryBuilder(_dataContext, modelType);
        var queryBuilder = modelQueryBuilder.BuildSelectIgnoreWhere();
        return queryBuilder.ToSqlString(_dataContext);
    }

    public string BuildSelectByKey(Type modelType, out IReadOnlyList<ISqlParameter> definedParameters)
    {
        var builder = GetSelectByKeyBuilder(modelType, out IReadOnlyList<ISqlParameter> sqlParameters);
        definedParameters = sqlParameters;
        return builder.ToSqlString(_dataContext);
    }

    /// <summary>
    /// The parameter list is read after BuildSelectByKey has run, on the same instance, so it
    /// belongs to the key conditions that this builder produced.
    /// </summary>
    private ISqlQueryBuilder GetSelectByKeyBuilder(Type modelType, out IReadOnlyList<ISqlParameter> sqlParameters)
    {
        var modelQueryBuilder = new ModelQueryBuilder(_dataContext, modelType);
        var builder = modelQueryBuilder.BuildSelectByKey();
        sqlParameters = modelQueryBuilder.GetSqlParameters();
        return builder;
    }

    public string BuildSelectCountByKey(Type modelType, out IReadOnlyList<ISqlParameter> definedParameters)
    {
        var builder = GetSelectCountByKeyBuilder(modelType, out IReadOnlyList<ISqlParameter> sqlParameters);
        definedParameters = sqlParameters;
        return builder.ToSqlString(_dataContext);
    }

    private ISqlQueryBuilder GetSelectCountByKeyBuilder(Type modelType, out IReadOnlyList<ISqlParameter> sqlParameters)
    {
        var modelQueryBuilder = new ModelQueryBuilder(_dataContext, modelType);
        // count(1) is used as the fetch expression, so the key-filtered query yields how many rows
        // match the key instead of the row data.
        var builder = modelQueryBuilder.BuildFetchOneByKey("count(1)");
        sqlParameters = modelQueryBuilder.GetSqlParameters();
        return builder;
    }

    public string BuildFetchOne(Type modelType, QuerySelector modelSql, string expression, out IReadOnlyList<ISqlParameter> defindedParameters)
    {
        var builder = GetFetchOneBuilder(modelType, modelSql, expression, out IReadOnlyList<ISqlParameter> sqlParameters);
        defindedParameters = sqlParameters;
        return builder.ToSqlString(_dataContext);
    }

    private ISqlQueryBuilder GetFetchOneBuilder(Type modelType, QuerySelector querySelector, string expression, out IReadOnlyList<ISqlParameter> sqlParameters)
    {
        // Every selector except SelectCount needs a non-blank expression, and this check runs
        // before the switch. SelectCount ignores the expression and counts with count(1), so null
        // or blank is accepted only there.
        if (querySelector != QuerySelector.SelectCount && string.IsNullOrWhiteSpace(expression))
            throw new InvalidOperationException("Select expression cannot be null or white space.");

        ISqlQueryBuilder sqlQueryBuilder = null;
        var modelQueryBuilder = new ModelQueryBuilder(_dataContext, modelType);
        switch (querySelector)
        {
            case QuerySelector.SelectCount:
                sqlQueryBuilder = modelQueryBuilder.BuildFetchOne("count(1)");
                sqlParameters = modelQueryBuilder.GetSqlParameters();
                break;
            case QuerySelector.SelectDistinctCount:
                // The caller's string is first converted by GetFetchOneExpression and then
                // wrapped, so DISTINCT applies to the converted SQL text, not to the raw
                // expression.
                sqlQueryBuilder = modelQueryBuilder.BuildFetchOne("count(DISTINCT " + modelQueryBuilder.GetFetchOneExpression(expression) + ")");
                sqlParameters = modelQueryBuilder.GetSqlParameters();
                break;
            case QuerySelector.Scalar:
                sqlQueryBuilder = modelQueryBuilder.BuildFetchOne(modelQueryBuilder.GetFetchOneExpression(expression));
                sqlParameters = modelQueryBuilder.GetSqlParameters();
                break;
            case QuerySelector.ScalarByKey:
                // ScalarByKey is the only selector here that calls BuildFetchOneByKey. It is
                // therefore the only one whose query carries the key conditions and their
                // parameters.
                sqlQueryBuilder = modelQueryBuilder.BuildFetchOneByKey(modelQueryBuilder.GetFetchOneExpression(expression));
                sqlParameters = modelQueryBuilder.GetSqlParameters();
                break;
            case QuerySelector.SelectMax:
                // Example: SelectMax with expression "Price" calls BuildFetchOne("Max(" +
                // converted + ")"), where converted is what GetFetchOneExpression("Price")
                // returns; Min, Avg and Sum follow the same pattern.
                sqlQueryBuilder = modelQueryBuilder.BuildFetchOne("Max(" + modelQueryBuilder.GetFetchOneExpression(expression) + ")");
                sqlParameters = modelQueryBuilder.GetSqlParameters();
                break;
            case QuerySelector.SelectMin:
                sqlQueryBuilder = modelQueryBuilder.BuildFetchOne("Min(" + modelQueryBuilder.GetFetchOneExpression(expression) + ")");
                sqlParameters = modelQueryBuilder.GetSqlParameters();
                break;
            case QuerySelector.SelectAvg:
                sqlQueryBuilder = modelQueryBuilder.BuildFetchOne("Avg(" + modelQueryBuilder.GetFetchOneExpression(expression) + ")");
                sqlParameters = modelQueryBuilder.GetSqlParameters();
                break;
            case QuerySelector.SelectSum:
                sqlQueryBuilder = modelQueryBuilder.BuildFetchOne("Sum(" + modelQueryBuilder.GetFetchOneExpression(expression) + ")");
                sqlParameters = modelQueryBuilder.GetSqlParameters();
                break;
            // Any other selector leaves the builder null and returns an empty parameter list.
            // GetSqlText only passes the selectors listed above.
            default:
                sqlParameters = new List<ISqlParameter>();
                break;
        }

        return sqlQueryBuilder;
    }
}
