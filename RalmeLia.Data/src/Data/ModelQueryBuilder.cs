/*
 * Builds SELECT statements for a model type from its metadata: column list or named select,
 * tables, conditions, grouping, ordering and unions. It acts as the expression context of its own
 * expression builder, so property references, placeholders and embedded model selects inside
 * expression text resolve against the query now being built. Each Build method replaces
 * SqlQueryBuilder with a new builder, and embedded models and unions use child builders whose
 * parameters are merged into the current query.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text;

namespace RalmeLia.Data;

internal class ModelQueryBuilder : ISqlExpressionContext
{
    public ModelQueryBuilder(DataContext dataContext, Type modelType)
    {
        _dataContext = dataContext;
        _modelSqlHelper = new ModelSqlHelper(modelType);
        _sqlExpressionBuilder = new SqlExpressionBuilder(this);
        _conditionBuilder = new ModelConditionBuilder(_modelSqlHelper, _sqlExpressionBuilder);
        _tableBuilder = new ModelTableBuilder(_modelSqlHelper, _sqlExpressionBuilder);
        _embeddedBuilders = new Dictionary<Type, ModelQueryBuilder>();
    }

    private readonly DataContext _dataContext;
    private readonly ModelSqlHelper _modelSqlHelper;
    private readonly SqlExpressionBuilder _sqlExpressionBuilder;
    private readonly ModelConditionBuilder _conditionBuilder;
    private readonly ModelTableBuilder _tableBuilder;
    private readonly IDictionary<Type, ModelQueryBuilder> _embeddedBuilders;

    public PocoModelMeta ModelMeta => _modelSqlHelper.ModelMeta;

    /// <summary>
    /// Null until a Build method or GetFetchOneExpression runs, so GetParameterPlacehold and
    /// BuildEmbeddedModel need one of them to have run first.
    /// </summary>
    public ISqlQueryBuilder SqlQueryBuilder { get; private set; }

    public IReadOnlyList<ISqlParameter> GetSqlParameters()
    {
        return ((SqlBuilderBase)SqlQueryBuilder).BuilderParameters;
    }

    /// <summary>
    /// On first use the embedded builder is created; every call rebuilds it with the selectName
    /// and merges its parameters into this query.
    /// </summary>
    public string BuildEmbeddedModel(Type modelType, string selectName)
    {
        if (!_embeddedBuilders.TryGetValue(modelType, out var builder))
        {
            builder = new ModelQueryBuilder(_dataContext, modelType);
            builder.BuildModelSelect(selectName);

            _embeddedBuilders.Add(modelType, builder);
        }
        else
        {
            builder.BuildModelSelect(selectName);
        }

        // Merges the embedded query's parameters into this query so the placeholders in the
        // returned SQL can be bound.
        SqlQueryBuilder.AddParameters(((SqlBuilderBase)builder.SqlQueryBuilder).BuilderParameters);

        return builder.SqlQueryBuilder.ToSqlString(_dataContext);
    }

    public string BuildPropertyRef(string expression)
    {
        return _modelSqlHelper.BuildPropertyRef(expression);
    }

    public virtual string GetParameterPlacehold(string parameterId)
    {
        return SqlQueryBuilder.GetParameterPlacehold(parameterId);
    }

    /// <summary>
    /// A null selectName builds the column list from the model's properties; any other name must
    /// match a declared raw select, or this throws.
    /// </summary>
    public void BuildModelSelect(string selectName)
    {
        SqlQueryBuilder = SqlBuilderFactory.Create<ISqlQueryBuilder>("");

        BuildParameters();

        if (selectName == null)
        {
            BuildSelect();
        }
        else
        {
            if (ModelMeta.SqlSelects.TryGetValue(selectName, out var expr))
            {
                expr = _sqlExpressionBuilder.BuildSqlExpression(expr);
                SqlQueryBuilder.SelectRaw(expr);
            }
            else
            {
                throw new InvalidOperationException("SqlSelect not exists, selectName: " + selectName);
            }
        }

        // Every clause after the select comes from the metadata in a fixed order: from and join,
        // where, group by, having, order by, then unions.
        BuildOtherThanSelect();
    }

    public ISqlQueryBuilder BuildFetchOne(string expression)
    {
        SqlQueryBuilder = SqlBuilderFactory.Create<ISqlQueryBuilder>("");

        BuildParameters();

        SqlQueryBuilder.SelectRaw(expression);

        BuildOtherThanSelect();

        return SqlQueryBuilder;
    }

    /// <summary>
    /// Starts a fresh builder and registers the parameters so placeholders in the expression
    /// resolve, but returns only the expanded expression text.
    /// </summary>
    public string GetFetchOneExpression(string expression)
    {
        SqlQueryBuilder = SqlBuilderFactory.Create<ISqlQueryBuilder>("");

        BuildParameters();

        var expr = _sqlExpressionBuilder.BuildSqlExpression(expression);

        return expr;
    }

    private void BuildParameters()
    {
        // One new GUID string becomes the value of every declared parameter on each call.
        var value = Guid.NewGuid();

        foreach (var sqlParameter in _modelSqlHelper.ModelMeta.SqlParameters)
        {
            SqlQueryBuilder.AddParameters(
                new[] { SqlBuilder.Parameter(sqlParameter.DataType, sqlParameter.Name, value.ToString()) });
        }
    }

    private void BuildOtherThanSelect()
    {
        BuildFromAndJoin();

        BuildWhere();

        BuildGroupBy();

        BuildHaving();

        BuildOrderBy();

        BuildUnion();
    }

    private void BuildUnion()
    {
        foreach (var c in ModelMeta.SqlUnions)
        {
            var sql = c.RawSql;

            // Raw union text is expanded as an expression; otherwise the union is another model's
            // select, rendered to SQL with its parameters merged here.
            if (c.IsRawSql)
            {
                sql = _sqlExpressionBuilder.BuildSqlExpression(sql);
            }
            else
            {
                sql = BuildEmbeddedModel(c.ModelType, c.SelectName);
            }

            if (c.UnionAll)
            {
                SqlQueryBuilder.UnionAll(sql);
            }
            else
            {
                SqlQueryBuilder.Union(sql);
            }
        }
    }

    /// <summary>
    /// Selects the given raw expression from the main table only, with no joins, declared
    /// parameters or model conditions, and filters on the key columns.
    /// </summary>
    public ISqlQueryBuilder BuildFetchOneByKey(string expression)
    {
        SqlQueryBuilder = SqlBuilderFactory.Create<ISqlQueryBuilder>("");

        var properties = ModelMeta.UpdatableProperties;

        SqlQueryBuilder.SelectRaw(expression);

        var tableName = ModelMeta.GetFullTableName(PocoModelMeta.TABLE_ID);
        SqlQueryBuilder.From(tableName);

        _modelSqlHelper.BuildWhereForKeys(SqlQueryBuilder, properties);

        return SqlQueryBuilder;
    }

    public ISqlQueryBuilder BuildSelectIgnoreWhere()
    {
        SqlQueryBuilder = SqlBuilderFactory.Create<ISqlQueryBuilder>("");

        foreach (var p in ModelMeta.UpdatableProperties)
        {
            this.SelectColumn(p);
        }

        var tableName = ModelMeta.GetFullTableName(PocoModelMeta.TABLE_ID);

        if (!string.IsNullOrWhiteSpace(ModelMeta.MappedTableAlias))
        {
            SqlQueryBuilder.From(tableName, ModelMeta.MappedTableAlias);
        }
        else
        {
            SqlQueryBuilder.From(tableName);
        }

        return SqlQueryBuilder;
    }

    /// <summary>
    /// BuildSelectIgnoreWhere replaces SqlQueryBuilder, so the builder given key filters here is
    /// the same one returned.
    /// </summary>
    public ISqlQueryBuilder BuildSelectByKey()
    {
        _modelSqlHelper.BuildWhereForKeys(
            this.BuildSelectIgnoreWhere(),
            ModelMeta.UpdatableProperties);

        return SqlQueryBuilder;
    }

    private void BuildSelect()
    {
        // Only bindable properties are selected, ordered by their Index value.
        var properties = ModelMeta.PropertyMap
            .Where(o => o.Value.IsBindable)
            .OrderBy(o => o.Value.Index)
            .Select(p => p.Value)
            .ToList();

        if (ModelMeta.Distinct)
        {
            this.SqlQueryBuilder.Distinct();
        }

        // Distinct and Top are set before any column is added to the select.
        if (ModelMeta.TopDefinded)
        {
            this.SqlQueryBuilder.Top(ModelMeta.TopRows);
        }

        foreach (var p in properties)
        {
            this.SelectColumn(p);
        }
    }

    private void BuildFromAndJoin()
    {
        _tableBuilder.BuildFromAndJoin(SqlQueryBuilder, ModelMeta.Tables);
    }

    private void BuildWhere()
    {
        _conditionBuilder.BuildWhere(SqlQueryBuilder);
    }

    private void BuildHaving()
    {
        _conditionBuilder.BuildHaving(SqlQueryBuilder);
    }

    private void BuildGroupBy()
    {
        if (ModelMeta.SqlGroupBy == null)
        {
            return;
        }

        var li = new List<string>();

        foreach (var v in ModelMeta.SqlGroupBy.GroupByExpressions)
        {
            // Group-by expressions are passed as separate items, whereas order-by expressions
            // below are joined into one comma-separated raw clause.
            li.Add(_sqlExpressionBuilder.BuildSqlExpression(v, false, false));
        }

        SqlQueryBuilder.GroupBy(li.ToArray());
    }

    private void BuildOrderBy()
    {
        if (ModelMeta.SqlOrderBy == null)
        {
            return;
        }

        var li = new List<string>();

        foreach (var v in ModelMeta.SqlOrderBy.OrderByExpressions)
        {
            li.Add(_sqlExpressionBuilder.BuildSqlExpression(v, false, false));
        }

        var sb = new StringBuilder();
        sb.AppendValues(li, ",");

        SqlQueryBuilder.OrderByRaw(sb.ToString());
    }

    /// <summary>
    /// Computed columns are written as raw text with an inline AS; plain columns go through Select
    /// with the alias passed separately.
    /// </summary>
    private void SelectColumn(IPocoProperty property)
    {
        (var column, var columnAlias, var isComputed) = BuildColumn(property);

        if (isComputed)
        {
            if (columnAlias != null)
            {
                SqlQueryBuilder.SelectRaw($"{column} AS {columnAlias}");
            }
            else
            {
                SqlQueryBuilder.SelectRaw(column);
            }
        }
        else
        {
            if (columnAlias != null)
            {
                SqlQueryBuilder.Select(column, columnAlias);
            }
            else
            {
                SqlQueryBuilder.Select(column);
            }
        }
    }

    /// <summary>
    /// Chooses in order: a foreign property reads its own table alias and column; a computed
    /// property uses its expanded expression, aliased by its declared alias or else its property
    /// name; with joins, the column is qualified by the main table's alias or name; otherwise a
    /// declared table alias qualifies it. Otherwise the bare mapped column is used.
    /// </summary>
    private (string column, string columnAlias, bool isComputed) BuildColumn(IPocoProperty property)
    {
        string column = property.MappedColumn;
        string columnAlias = null;
        bool isComputed = false;

        if (property.IsForeign || property.SqlCompute != null)
        {
            if (property.IsForeign)
            {
                column = $"{property.SqlColumn.TableAlias}.{property.SqlColumn.Column}";

                if (property.SqlColumn.ColumnAliasDefined)
                {
                    columnAlias = property.SqlColumn.ColumnAlias;
                }
            }
            else if (property.SqlCompute != null)
            {
                isComputed = true;

                column = property.SqlCompute.Expression;
                column = _sqlExpressionBuilder.BuildSqlExpression(column);

                // Property Name as Alias, when no alias is defined
                if (property.SqlCompute.AliasDefined)
                {
                    columnAlias = property.SqlCompute.Alias;
                }
                else
                {
                    columnAlias = property.Name;
                }
            }
        }
        else if (ModelMeta.HasJoinTable)
        {
            // from TableAlias
            column = $"{_modelSqlHelper.GetMappedTableAliasOrName()}.{column}";

            if (property.SqlColumn != null)
            {
                // A SqlColumn without a declared alias leaves the alias null, even when the
                // property name differs from the column.
                columnAlias = property.SqlColumn.ColumnAliasDefined ? property.SqlColumn.ColumnAlias : columnAlias;
            }
            else if (property.Attribute.ColumnDefined)
            {
                columnAlias = property.Attribute.Column.Name;
            }
            else if (!property.MappedColumn.Equals(property.Name, StringComparison.OrdinalIgnoreCase))
            {
                columnAlias = property.Name;
            }
        }
        else if (property.SqlColumn != null && property.SqlColumn.TableAliasDefined)
        {
            column = $"{property.SqlColumn.TableAlias}.{property.SqlColumn.Column}";
        }

        return (column, columnAlias, isComputed);
    }
}
