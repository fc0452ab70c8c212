/*
 * Builds DELETE statements for a model type, either from the model's declared tables and WHERE
 * conditions or from its key columns. It also serves as the expression context for its own
 * expression builder, so property references, embedded model selects and parameter placeholders in
 * condition text resolve against this delete. The helper, condition builder and table builder all
 * share one metadata object and one expression builder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace RalmeLia.Data;

internal class ModelDeleteBuilder : ISqlExpressionContext
{
    public ModelDeleteBuilder(DataContext dataContext, Type modelType)
    {
        _dataContext = dataContext;
        _modelSqlHelper = new ModelSqlHelper(modelType);
        _sqlExpressionBuilder = new SqlExpressionBuilder(this);
        _conditionBuilder = new ModelConditionBuilder(_modelSqlHelper, _sqlExpressionBuilder);
        _tableBuilder = new ModelTableBuilder(_modelSqlHelper, _sqlExpressionBuilder);

        // Created once; each Get method resets and refills this same instance, so a builder
        // returned earlier changes when either method is called again.
        _sqlDeleteBuilder = SqlBuilderFactory.Create<ISqlDeleteBuilder>("");
        _embeddedBuilders = new Dictionary<Type, ModelQueryBuilder>();
    }

    private readonly DataContext _dataContext;
    private readonly ModelSqlHelper _modelSqlHelper;
    private readonly SqlExpressionBuilder _sqlExpressionBuilder;
    private readonly ModelConditionBuilder _conditionBuilder;
    private readonly ModelTableBuilder _tableBuilder;

    private readonly ISqlDeleteBuilder _sqlDeleteBuilder;
    private readonly IDictionary<Type, ModelQueryBuilder> _embeddedBuilders;
    public PocoModelMeta ModelMeta => _modelSqlHelper.ModelMeta;

    public ISqlDeleteBuilder GetDeleteBuilder()
    {
        _sqlDeleteBuilder.Reset();

        BuildParameters();

        // The delete target is named only when the model defines its table explicitly or lists no
        // tables at all; otherwise only the FROM and JOIN entries below are added.
        if (ModelMeta.TableDefined || ModelMeta.Tables.Count == 0)
        {
            _sqlDeleteBuilder.Delete(_modelSqlHelper.GetMappedTableAliasOrName());
        }

        if (ModelMeta.HasFromTable)
        {
            // Only FROM and JOIN entries are handed on, so other table kinds in the list are left
            // out of the statement.
            var sqlFroms = ModelMeta.Tables.Where(o => (o is IFromTable) || (o is IJoinTable)).ToList();
            _tableBuilder.BuildFromAndJoin(_sqlDeleteBuilder, sqlFroms);
        }

        _conditionBuilder.BuildWhere(_sqlDeleteBuilder);

        return _sqlDeleteBuilder;
    }

    public ISqlDeleteBuilder GetDeleteByKeyBuilder()
    {
        _sqlDeleteBuilder.Reset();

        var tableName = _modelSqlHelper.GetMappedTableFullName();
        _sqlDeleteBuilder.Delete(tableName);

        // Key columns come from the updatable properties, and this path registers no declared
        // parameters.
        _modelSqlHelper.BuildWhereForKeys(_sqlDeleteBuilder, _modelSqlHelper.ModelMeta.UpdatableProperties);

        return _sqlDeleteBuilder;
    }

    private void BuildParameters()
    {
        // One new GUID string becomes the value of every declared parameter on each call.
        var value = Guid.NewGuid();

        foreach (var sqlParameter in _modelSqlHelper.ModelMeta.SqlParameters)
        {
            _sqlDeleteBuilder.AddParameters(
                new[] { SqlBuilder.Parameter(sqlParameter.DataType, sqlParameter.Name, value.ToString()) });
        }
    }

    public string BuildEmbeddedModel(Type modelType, string selectName)
    {
        // A cached builder is reused as first built, so a later call for the same type with
        // another select name still returns the first SQL.
        if (!_embeddedBuilders.TryGetValue(modelType, out var builder))
        {
            builder = new ModelQueryBuilder(_dataContext, modelType);
            builder.BuildModelSelect(selectName);

            _embeddedBuilders.Add(modelType, builder);
        }

        // Merges the embedded query's parameters into this delete so the placeholders in the
        // returned SQL can be bound.
        _sqlDeleteBuilder.AddParameters(((SqlBuilderBase)builder.SqlQueryBuilder).BuilderParameters);

        return builder.SqlQueryBuilder.ToSqlString(_dataContext);
    }

    public string BuildPropertyRef(string expression)
    {
        return _modelSqlHelper.BuildPropertyRef(expression);
    }

    public virtual string GetParameterPlacehold(string parameterId)
    {
        return _sqlDeleteBuilder.GetParameterPlacehold(parameterId);
    }
}
