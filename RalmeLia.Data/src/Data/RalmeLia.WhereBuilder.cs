/*
 * Provides the WHERE stage of a fluent SQL builder and forwards GROUP BY, HAVING and ORDER BY
 * calls to a group builder that owns those three clauses. A clause holds at most one root
 * WhereElement. A Where call creates it, and the inherited AndWhere and OrWhere methods extend its
 * condition tree. Names given to wheres or conditions are kept as ElementName, so RemoveWhere can
 * later drop a named part. It does this by rebuilding the tree without the named nodes. All state
 * lives in the SqlBuildClause objects passed in, which the caller shares with the rest of the
 * query builder.
 */
using System;
using System.Collections.Generic;

namespace RalmeLia.Data
{
#pragma warning disable CS8619
    internal class SqlWhereBuilder :
        SqlWhereAndOr<ISqlWhereAndOr>,
        ISqlWhereAndOr,
        ISqlWhereBuilder
    {
        /// <summary>
        /// Always a SqlGroupBuilder created in the constructor, which is why AsGroupBy can cast it.
        /// </summary>
        protected ISqlGroupBuilder _group;

        public SqlWhereBuilder(
            ISqlBuilder builder,
            SqlBuildClause where,
            SqlBuildClause group,
            SqlBuildClause having,
            SqlBuildClause order) :
            base(builder, where)
        {
            _group = new SqlGroupBuilder(builder, @group, having, order);
        }

        protected override ISqlWhereAndOr BuilderResult()
        {
            return this;
        }

        /// <summary>
        /// Enforces the single-root rule: a second Where, WhereRaw or WhereValue throws instead of
        /// replacing or merging. Use AndWhere or OrWhere to add more conditions.
        /// </summary>
        private ISqlWhereAndOr AddWhere(WhereElement element)
        {
            if (!_clause.TryGet(out WhereElement _))
            {
                _clause.Add(element);
            }
            else
            {
                throw new InvalidOperationException("Repeatedly calling 'Where'.");
            }

            return BuilderResult();
        }

        #region Where

        public bool HasWhere => _clause.Has<WhereElement>();

        public ISqlWhereAndOr Where(string left, ISqlParameter parameter)
        {
            return Where(left, SqlBinaryOperator.Equals, parameter);
        }

        public ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            _clause.AddParameter(parameter);
            return AddWhere(new WhereElement(left, sqlOperator.ToSqlOperator(), parameter, SqlRightType.Parameter, ""));
        }

        public ISqlWhereAndOr Where(string left, string right)
        {
            return Where(left, SqlBinaryOperator.Equals, right);
        }

        public ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, string right)
        {
            return AddWhere(new WhereElement(left, sqlOperator.ToSqlOperator(), right, SqlRightType.Clause, ""));
        }

        public ISqlWhereAndOr Where(string left, ISqlBuilder sqlBuilder)
        {
            return Where(left, SqlBinaryOperator.Equals, sqlBuilder);
        }

        public ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            return Where(left, sqlOperator.ToSqlOperator(), sqlBuilder);
        }

        private ISqlWhereAndOr Where(string left, SqlOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            var innerObject = sqlBuilder as SqlBuilderBase;
            _clause.AddParameters(innerObject!.Statement.Parameters);
            return AddWhere(new WhereElement(left, sqlOperator, innerObject.Statement, SqlRightType.Statement, ""));
        }

        public ISqlWhereAndOr Where(ISqlWhereCondition condition)
        {
            return Where(condition, "");
        }

        /// <summary>
        /// The WhereElement instance from the condition object is adopted, not copied. Later
        /// AndWhere or OrWhere calls therefore extend the tree that the condition object also
        /// holds.
        /// </summary>
        public ISqlWhereAndOr Where(ISqlWhereCondition condition, string whereName)
        {
            var innerObject = condition as SqlWhereCondition;
            if (innerObject!.Clause.TryGet(out WhereElement where))
            {
                // Parameters are copied before AddWhere, so they are already registered if
                // AddWhere throws for a repeated Where.
                _clause.AddParameters(innerObject.BuilderParameters);
                // A name already on the inner condition is kept. The outer WhereElement always
                // takes whereName, which is empty for the unnamed overload.
                if (string.IsNullOrWhiteSpace(where.Condition.ElementName))
                {
                    where.Condition.ElementName = whereName;
                }

                where.ElementName = whereName;
                return AddWhere(where);
            }

            // Thrown when the condition object holds no WhereElement, for example when no Create
            // call has added one.
            throw new ArgumentException("Invalid 'Where' condition.");
        }

        public ISqlWhereAndOr WhereRaw(string whereClause, params ISqlParameter[] parameters)
        {
            return WhereRaw(whereClause, "", parameters);
        }

        public ISqlWhereAndOr WhereRaw(string whereClause, string whereName, params ISqlParameter[] parameters)
        {
            // The name is passed to the WhereElement so RemoveWhere(string) can find this raw
            // clause later.
            var where = new WhereElement(null, SqlOperator.Equals, whereClause, SqlRightType.Clause, whereName);
            _clause.AddParameters(parameters);
            return AddWhere(where);
        }

        public ISqlWhereAndOr WhereValue(string left, object value)
        {
            return AddWhere(new WhereElement(left, SqlOperator.Equals, value, SqlRightType.Value, ""));
        }

        public ISqlWhereAndOr WhereValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            return AddWhere(new WhereElement(left, sqlOperator.ToSqlOperator(), value, SqlRightType.Value, ""));
        }

        public ISqlWhereAndOr WhereIsNull(string left)
        {
            return Where(left, SqlBinaryOperator.Is, "null");
        }

        public ISqlWhereAndOr WhereIsNotNull(string left)
        {
            return Where(left, SqlBinaryOperator.IsNot, "null");
        }

        public ISqlWhereAndOr WhereExists(ISqlBuilder sqlBuilder)
        {
            return Where("", SqlOperator.Exists, sqlBuilder);
        }

        public ISqlWhereAndOr WhereNotExists(ISqlBuilder sqlBuilder)
        {
            return Where("", SqlOperator.NotExists, sqlBuilder);
        }

        #endregion

        #region GroupBy

        public ISqlGroupBuilder GroupBy(params string[] groupExpressions)
        {
            return _group.GroupBy(groupExpressions);
        }

        public ISqlGroupBuilder GroupBy(string groupClause)
        {
            return _group.GroupBy(groupClause);
        }

        /// <summary>
        /// Returns the same group builder that the forwarding methods below use, so GROUP BY,
        /// HAVING and ORDER BY state is shared.
        /// </summary>
        public ISqlGroupBuilder AsGroupBy()
        {
            return (SqlGroupBuilder)_group;
        }

        #endregion

        #region Having

        /// <summary>
        /// The HAVING and ORDER BY members only forward to the group builder, which writes to the
        /// having and order clauses passed to the constructor.
        /// </summary>
        public ISqlHavingAndOr HavingValue(string left, object value)
        {
            return _group.HavingValue(left, value);
        }

        public ISqlHavingAndOr HavingValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            return _group.HavingValue(left, sqlOperator, value);
        }

        public ISqlHavingAndOr Having(string left, ISqlParameter parameter)
        {
            return _group.Having(left, parameter);
        }

        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            return _group.Having(left, sqlOperator, parameter);
        }

        public ISqlHavingAndOr Having(string left, string right)
        {
            return _group.Having(left, right);
        }

        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, string right)
        {
            return _group.Having(left, sqlOperator, right);
        }

        public ISqlHavingAndOr Having(string left, ISqlBuilder sqlBuilder)
        {
            return _group.Having(left, sqlBuilder);
        }

        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            return _group.Having(left, sqlOperator, sqlBuilder);
        }

        public ISqlHavingAndOr Having(ISqlHavingCondition condition)
        {
            return _group.Having(condition);
        }

        public ISqlHavingAndOr HavingRaw(string havingClause, params ISqlParameter[] parameters)
        {
            return _group.HavingRaw(havingClause, parameters);
        }

        public ISqlHavingAndOr Having(ISqlHavingCondition condition, string alias)
        {
            return _group.Having(condition, alias);
        }

        public ISqlHavingAndOr HavingRaw(string havingClause, string alias, params ISqlParameter[] parameters)
        {
            return _group.HavingRaw(havingClause, alias, parameters);
        }

        public ISqlHavingAndOr AsHaving()
        {
            return _group.AsHaving();
        }

        #endregion

        #region OrderBy

        public ISqlOrderThenBuilder OrderByAscending(params string[] orderExpressions)
        {
            return _group.OrderByAscending(orderExpressions);
        }

        public ISqlOrderThenBuilder OrderByDescending(params string[] orderExpressions)
        {
            return _group.OrderByDescending(orderExpressions);
        }

        public ISqlOrderThenBuilder OrderByRaw(string orderClause)
        {
            return _group.OrderByRaw(orderClause);
        }

        public ISqlOrderThenBuilder AsOrderBy()
        {
            return _group.AsOrderBy();
        }

        public ISqlOrderThenBuilder OrderByRaw(string orderClause, string alias)
        {
            return _group.OrderByRaw(orderClause, alias);
        }

        #endregion

        /// <summary>
        /// Removes the whole root WhereElement, including every And and Or child.
        /// </summary>
        public bool RemoveWhere()
        {
            if (_clause.TryGet(out WhereElement where))
            {
                var removed = _clause.Remove(where);
                if (removed)
                {
                    //清理参数
                    if (_builder is SqlBuilderBase builderBase)
                    {
                        // Calls the statement's RemoveAllParameters only if removal succeeded and
                        // the owning builder is a SqlBuilderBase.
                        builderBase.Statement.RemoveAllParameters();
                    }
                }

                return removed;
            }

            return false;
        }

        /// <summary>
        /// Removes only the parts whose ElementName matches, ignoring case, and keeps the rest of
        /// the tree. Parameters are not touched here.
        /// </summary>
        public bool RemoveWhere(string whereName)
        {
            if (!_clause.TryGet(out WhereElement where))
            {
                return false;
            }

            // Fast path: the named root has no children, so the whole WhereElement goes.
            if (where.ElementName.Equals(whereName, StringComparison.OrdinalIgnoreCase) && where.Condition.AndOr.Count == 0)
            {
                return _clause.Remove(where);
            }

            // If the rebuilt tree is null, every node was removed, so the WhereElement is dropped.
            var found = ReBuildWhereCondition(where.Condition, whereName, out var rebuiltCondition);
            if (found)
            {
                if (rebuiltCondition == null)
                {
                    return _clause.Remove(where);
                }

                // Removing and re-adding the element triggers the clause callback for the new tree
                // and places the element last in the clause list.
                _clause.Remove(where);
                where.Condition = rebuiltCondition;
                _clause.Add(where);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a copy of the tree without nodes named whereName and returns whether any such
        /// node was seen. A removed parent's first surviving child becomes the new root and loses
        /// its stitching operator. For example, A(name a) with children B And, C Or, removing a,
        /// gives B Or C. Removing c instead gives A And B. Copies reuse Left and Right values.
        /// </summary>
        private bool ReBuildWhereCondition(ConditionElement condition, string whereName,out ConditionElement newCondition)
        {
            bool found = false;
            newCondition = null;
            // A non-matching root is copied without its children, which the loop re-adds one by
            // one. A matching root leaves newCondition null.
            if (!condition.ElementName.Equals(whereName, StringComparison.OrdinalIgnoreCase))
            {
                newCondition = new ConditionElement(condition.Left, condition.Operator, condition.Right, condition.RightType, condition.IsUnaided)
                {
                    ElementName = condition.ElementName
                };
            }
            else
            {
                found = true;
            }

            // Each child must be a ConditionElement. The children added by AddCondition and by the
            // condition-merging overloads are all of that type.
            foreach (var andOr in condition.AndOr)
            {
                var opr = andOr.Value;
                var nestedCondition = andOr.Key as ConditionElement;
                var nestedCopy = null as ConditionElement;
                if (nestedCondition!.ElementName.Equals(whereName, StringComparison.OrdinalIgnoreCase))
                {
                    found = true;
                }

                // Matching leaves are skipped entirely. A matching node with children is still
                // recursed into, so the node itself is removed and its children survive.
                if (!nestedCondition.ElementName.Equals(whereName, StringComparison.OrdinalIgnoreCase) || nestedCondition.AndOr.Count != 0)
                {
                    if (nestedCondition.AndOr.Count > 0)
                    {
                        if (found)
                        {
                            // found is already true, so only the rebuilt copy matters and the
                            // recursion's flag is ignored.
                            ReBuildWhereCondition(nestedCondition, whereName, out nestedCopy);
                        }
                        else
                        {
                            found = ReBuildWhereCondition(nestedCondition, whereName, out nestedCopy);
                        }
                    }
                    else if (!nestedCondition.ElementName.Equals(whereName, StringComparison.OrdinalIgnoreCase))
                    {
                        nestedCopy = new ConditionElement(nestedCondition.Left, nestedCondition.Operator, nestedCondition.Right, nestedCondition.RightType, nestedCondition.IsUnaided)
                        {
                            ElementName = nestedCondition.ElementName
                        };
                    }

                    // No root exists yet when the original root was removed, so this child becomes
                    // the root and its operator is dropped.
                    if (newCondition == null)
                    {
                        newCondition = nestedCopy;
                    }
                    else if (nestedCopy != null)
                    {
                        newCondition?.AndOr.Add(nestedCopy, opr);
                    }
                }
            }

            return found;
        }
    }
}
