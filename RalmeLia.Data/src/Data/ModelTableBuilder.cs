/*
 * Translates a model's table attributes into the FROM and JOIN clauses of an ISqlFromBuilder. Full
 * table names come from the model metadata and aliases from ModelSqlHelper. Raw WHERE and ON text
 * is expanded by SqlExpressionBuilder, with subqueries and parameters, before it is passed on.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalmeLia.Data;

internal class ModelTableBuilder
{
    private readonly ModelSqlHelper _modelSqlHelper;
    private readonly SqlExpressionBuilder _sqlExpressionBuilder;
    private readonly PocoModelMeta _modelMeta;

    public ModelTableBuilder(ModelSqlHelper modelSqlHelper, SqlExpressionBuilder sqlExpressionBuilder)
    {
        this._modelSqlHelper = modelSqlHelper;
        this._sqlExpressionBuilder = sqlExpressionBuilder;
        this._modelMeta = this._modelSqlHelper.ModelMeta;
    }

    /// <summary>
    /// Build from and join section related to table.
    /// </summary>
    public void BuildFromAndJoin(ISqlFromBuilder sqlFromBuilder, IReadOnlyList<TableAttribute> tables)
    {
        // With no attributes, or for an attribute that is neither a from table nor a join table,
        // the model's default table id becomes a plain FROM.
        if (tables.Count == 0)
        {
            sqlFromBuilder.From(this._modelMeta.GetFullTableName(PocoModelMeta.TABLE_ID));
        }
        else
        {
            foreach (var table in tables)
            {
                if (table is IFromTable fromTable)
                {
                    this.BuildFrom(sqlFromBuilder, fromTable);
                }
                else if (table is IJoinTable joinTable)
                {
                    this.BuildJoin(sqlFromBuilder, joinTable);
                }
                else
                {
                    sqlFromBuilder.From(this._modelMeta.GetFullTableName(PocoModelMeta.TABLE_ID));
                }
            }
        }
    }

    private void BuildFrom(ISqlFromBuilder sqlFromBuilder, IFromTable table)
    {
        // An alias is passed only when the attribute defines one; otherwise the full table name
        // stands alone.
        if (table.AliasDefined)
        {
            var aliasOrTable = this._modelSqlHelper.GetTableAliasOrName(table.Id, true);
            sqlFromBuilder.From(this._modelMeta.GetFullTableName(table.Id), aliasOrTable);
        }
        else
        {
            sqlFromBuilder.From(this._modelMeta.GetFullTableName(table.Id));
        }

        if (!string.IsNullOrWhiteSpace(table.WhereRaw))
        {
            // Both flags are true, so subquery and parameter names in the raw filter are replaced
            // before the filter is added.
            var where = this._sqlExpressionBuilder.BuildSqlExpression(table.WhereRaw, true, true);
            sqlFromBuilder.WhereRaw(where);
        }
    }

    private void BuildJoin(ISqlFromBuilder sqlFromBuilder, IJoinTable joinTable)
    {
        var aliasOrTable = this._modelSqlHelper.GetTableAliasOrName(joinTable.Id, true);
        var table = this._modelMeta.GetFullTableName(joinTable.Id);

        ISqlJoinOnBuilder joinOnBuilder;
        // Join, Left, Right and Inner map to their own builder calls; any other JoinType value
        // falls through to a full join.
        if (joinTable.JoinType == SqlJoinType.Join)
        {
            joinOnBuilder = joinTable.AliasDefined
                ? sqlFromBuilder.Join(table, aliasOrTable)
                : sqlFromBuilder.Join(table);
        }
        else if (joinTable.JoinType == SqlJoinType.Left)
        {
            joinOnBuilder = joinTable.AliasDefined
                ? sqlFromBuilder.LeftJoin(table, aliasOrTable)
                : sqlFromBuilder.LeftJoin(table);
        }
        else if (joinTable.JoinType == SqlJoinType.Right)
        {
            joinOnBuilder = joinTable.AliasDefined
                ? sqlFromBuilder.RightJoin(table, aliasOrTable)
                : sqlFromBuilder.RightJoin(table);
        }
        else if (joinTable.JoinType == SqlJoinType.Inner)
        {
            joinOnBuilder = joinTable.AliasDefined
                ? sqlFromBuilder.InnerJoin(table, aliasOrTable)
                : sqlFromBuilder.InnerJoin(table);
        }
        else
        {
            joinOnBuilder = joinTable.AliasDefined
                ? sqlFromBuilder.FullJoin(table, aliasOrTable)
                : sqlFromBuilder.FullJoin(table);
        }

        // The ON condition is optional; without it no condition is attached to the join.
        if (!string.IsNullOrWhiteSpace(joinTable.OnRaw))
        {
            var onExpression = this._sqlExpressionBuilder.BuildSqlExpression(joinTable.OnRaw, true, true);
            joinOnBuilder.OnRaw(onExpression);
        }
    }
}
