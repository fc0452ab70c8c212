/*
 * Turns the model's declared WHERE and HAVING conditions into calls on a SQL from-builder. Each
 * condition's left and right sides, and any raw condition text, go through the shared expression
 * builder first. Conditions are applied in list order, so the And and Or variants attach to the
 * chain that earlier entries started through AsWhere or AsHaving. Entries whose condition type
 * matches none of a method's branches add nothing.
 */
using System.Linq;

namespace RalmeLia.Data;

internal class ModelConditionBuilder
{
    public ModelConditionBuilder(ModelSqlHelper modelSqlHelper, SqlExpressionBuilder sqlExpressionBuilder)
    {
        _modelSqlHelper = modelSqlHelper;
        _sqlExpressionBuilder = sqlExpressionBuilder;
    }

    private readonly ModelSqlHelper _modelSqlHelper;
    private readonly SqlExpressionBuilder _sqlExpressionBuilder;

    /// <summary>
    /// Reads the conditions from the model metadata of the shared helper, so the same list is
    /// applied to whichever query or delete builder is passed in.
    /// </summary>
    public virtual void BuildWhere(ISqlFromBuilder sqlFromBuilder)
    {
        var sqlWheres = _modelSqlHelper.ModelMeta.SqlWheres;

        foreach (var c in sqlWheres)
        {
            // A raw condition carries its whole text, so no left side is built for it and the left
            // stays an empty string.
            var left = c.RawConditionDefined ? string.Empty : this.BuildConditionLeft(c);

            // Operators
            SqlBinaryOperator op = c.Operator;
            switch (op)
            {
                // These operators compare the left side with a null value and never build the
                // right side; a raw condition with one of them is still sent this way, with an
                // empty left.
                case SqlBinaryOperator.Is:
                case SqlBinaryOperator.IsNot:
                    if (c.ConditionType == ModelConditionType.Where)
                    {
                        sqlFromBuilder.WhereValue(left, op, null);
                    }
                    else if (c.ConditionType == ModelConditionType.AndWhere)
                    {
                        ((ISqlWhereAndOr)sqlFromBuilder.AsWhere()).AndWhereValue(left, op, null);
                    }
                    else if (c.ConditionType == ModelConditionType.OrWhere)
                    {
                        ((ISqlWhereAndOr)sqlFromBuilder.AsWhere()).OrWhereValue(left, op, null);
                    }

                    break;
                default:

                    // Raw text wins over a right side; a condition with neither a raw text nor a
                    // right side adds no clause.
                    if (c.RawConditionDefined)
                    {
                        var expr = _sqlExpressionBuilder.BuildSqlExpression(c.RawCondition);

                        if (c.ConditionType == ModelConditionType.Where)
                        {
                            sqlFromBuilder.WhereRaw(expr);
                        }
                        else if (c.ConditionType == ModelConditionType.AndWhere)
                        {
                            ((ISqlWhereAndOr)sqlFromBuilder.AsWhere()).AndWhereRaw(expr);
                        }
                        else if (c.ConditionType == ModelConditionType.OrWhere)
                        {
                            ((ISqlWhereAndOr)sqlFromBuilder.AsWhere()).OrWhereRaw(expr);
                        }
                    }
                    else if (c.RightDefined)
                    {
                        var right = BuildConditionRight(c);

                        if (c.ConditionType == ModelConditionType.Where)
                        {
                            sqlFromBuilder.Where(left, op, right);
                        }
                        else if (c.ConditionType == ModelConditionType.AndWhere)
                        {
                            ((ISqlWhereAndOr)sqlFromBuilder.AsWhere()).AndWhere(left, op, right);
                        }
                        else if (c.ConditionType == ModelConditionType.OrWhere)
                        {
                            ((ISqlWhereAndOr)sqlFromBuilder.AsWhere()).OrWhere(left, op, right);
                        }
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Branches on the condition type first and has no special case for Is or IsNot, so every
    /// operator goes through with a built right side or raw text.
    /// </summary>
    public virtual void BuildHaving(ISqlFromBuilder sqlFromBuilder)
    {
        var sqlHavings = _modelSqlHelper.ModelMeta.SqlHavings;

        foreach (var c in sqlHavings)
        {
            var left = c.RawConditionDefined ? string.Empty : this.BuildConditionLeft(c);

            // Conditions
            if (c.ConditionType == ModelConditionType.Having)
            {
                if (c.RawConditionDefined)
                {
                    var expr = _sqlExpressionBuilder.BuildSqlExpression(c.RawCondition);
                    sqlFromBuilder.HavingRaw(expr);
                }
                else if (c.RightDefined)
                {
                    var right = BuildConditionRight(c);
                    sqlFromBuilder.Having(left, c.Operator, right);
                }
            }
            else if (c.ConditionType == ModelConditionType.AndHaving)
            {
                if (c.RawConditionDefined)
                {
                    var expr = _sqlExpressionBuilder.BuildSqlExpression(c.RawCondition);
                    ((ISqlHavingAndOr)sqlFromBuilder.AsHaving()).AndHavingRaw(expr);
                }
                else if (c.RightDefined)
                {
                    var right = BuildConditionRight(c);
                    ((ISqlHavingAndOr)sqlFromBuilder.AsHaving()).AndHaving(left, c.Operator, right);
                }
            }
            else if (c.ConditionType == ModelConditionType.OrHaving)
            {
                if (c.RawConditionDefined)
                {
                    var expr = _sqlExpressionBuilder.BuildSqlExpression(c.RawCondition);
                    ((ISqlHavingAndOr)sqlFromBuilder.AsHaving()).OrHavingRaw(expr);
                }
                else if (c.RightDefined)
                {
                    var right = BuildConditionRight(c);
                    ((ISqlHavingAndOr)sqlFromBuilder.AsHaving()).OrHaving(left, c.Operator, right);
                }
            }
        }
    }

    /// <summary>
    /// Virtual hooks through which a subclass can change how each side becomes SQL; by default both
    /// go through the expression builder.
    /// </summary>
    protected virtual string BuildConditionLeft(IModelSqlCondition sqlCondition)
    {
        return _sqlExpressionBuilder.BuildSqlExpression(sqlCondition.Left);
    }

    protected virtual string BuildConditionRight(IModelSqlCondition sqlCondition)
    {
        return _sqlExpressionBuilder.BuildSqlExpression(sqlCondition.Right);
    }
}
