/*
 * Supplies the AND and OR condition methods shared by the join builder and the standalone join
 * condition. Most overloads build a ConditionElement, register any parameters it carries in the
 * shared clause, and pass the element to JoinOnCondition. JoinOnCondition attaches the element to
 * the join recorded in _current. The concrete class chooses, through BuilderResult, which
 * interface the chain continues with. A join has to be recorded before conditions are added, or
 * InvalidOperationException is thrown.
 */
using System;

namespace RalmeLia.Data
{
    internal abstract class SqlJoinOnAndOr<TCondition> : SqlBuilderComb, ISqlJoinOnAndOr<TCondition>
    {
        /// <summary>
        /// The clause that parameters are registered in; for the join builder it is the join clause
        /// that holds the JoinElements.
        /// </summary>
        protected SqlBuildClause _clause;
        /// <summary>
        /// The join that conditions attach to; it stays null until a subclass records a join.
        /// </summary>
        protected JoinElement _current;

        public SqlJoinOnAndOr(ISqlBuilder builder, SqlBuildClause join) : base(builder)
        {
            _clause = join;
        }

        protected abstract TCondition BuilderResult();

        /// <summary>
        /// Looks at the JoinElement that TryGet returns rather than at _current; it is false when
        /// there is no join at all.
        /// </summary>
        public bool HasOn
        {
            get => this._clause.TryGet<JoinElement>(out JoinElement j) && j.On != null;
        }

        /// <summary>
        /// The first condition on a join becomes its On, and its stitching type is dropped; later
        /// conditions are appended to On.AndOr together with their stitching type. For example, on
        /// a fresh join, AndOn("a.id", "b.id") sets On to a.id = b.id, and a following OrOn("a.k",
        /// "b.k") adds a.k = b.k stitched with Or. The clause is told of the change because an
        /// element already stored in it is modified in place rather than added.
        /// </summary>
        private TCondition JoinOnCondition(ConditionElement condition, SqlStitchingType stitchingType)
        {
            if (this._current != null)
            {
                this._clause.Changed();
                if (this._current.On != null)
                {
                    this._current.On.AndOr.Add(condition, stitchingType);
                }
                else
                {
                    this._current.On = condition;
                }
            }
            else
            {
                throw new InvalidOperationException("Please call 'Join' before adding conditions.");
            }
            return BuilderResult();
        }

        public TCondition AndOn(string left, ISqlParameter parameter)
        {
            return AndOn(left, SqlBinaryOperator.Equals, parameter);
        }

        /// <summary>
        /// The parameter goes into the clause so the statement carries its value; the condition
        /// only refers to it.
        /// </summary>
        public TCondition AndOn(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            _clause.AddParameter(parameter);
            return JoinOnCondition(new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), parameter, SqlRightType.Parameter), SqlStitchingType.And);

        }

        public TCondition AndOn(string left, string right)
        {
            return AndOn(left, SqlBinaryOperator.Equals, right);
        }

        /// <summary>
        /// A string right side is kept as SQL text (SqlRightType.Clause), such as another column,
        /// and is not bound as a value.
        /// </summary>
        public TCondition AndOn(string left, SqlBinaryOperator sqlOperator, string right)
        {
            return JoinOnCondition(new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), right, SqlRightType.Clause), SqlStitchingType.And);
        }

        public TCondition AndOn(string left, ISqlBuilder sqlBuilder)
        {
            return AndOn(left, SqlBinaryOperator.Equals, sqlBuilder);
        }

        public TCondition AndOn(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            var builder = (SqlBuilderBase)sqlBuilder;
            _clause.AddParameters(builder.Statement.Parameters);
            return JoinOnCondition(new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), builder.Statement, SqlRightType.Statement), SqlStitchingType.And);
        }

        /// <summary>
        /// Only the WhereElement that TryGet finds in the condition is used, and its parameters are
        /// copied after it is attached. A condition with no WhereElement is ignored and the chain
        /// continues unchanged, while On throws in that case. A condition of any other class raises
        /// InvalidCastException.
        /// </summary>
        public TCondition AndOn(ISqlJoinCondition condition)
        {

            var joinCondition = (SqlJoinCondition)condition;

            if (joinCondition.Clause.TryGet<WhereElement>(out WhereElement element))
            {
                JoinOnCondition(element.Condition, SqlStitchingType.And);
                _clause.AddParameters(joinCondition.BuilderParameters);
            }
            return BuilderResult();
        }

        /// <summary>
        /// The raw text becomes a Clause-type right side with a null left side.
        /// </summary>
        public TCondition AndOnRaw(string clause, params ISqlParameter[] parameters)
        {
            var element = new ConditionElement(null, SqlOperator.Equals, clause, SqlRightType.Clause);
            _clause.AddParameters(parameters);
            return JoinOnCondition(element, SqlStitchingType.And);
        }

        public TCondition AndOnValue(string left, object value)
        {
            return AndOnValue(left, SqlBinaryOperator.Equals, value);
        }

        /// <summary>
        /// The value is stored in the element as is, with SqlRightType.Value, and no parameter is
        /// registered for it here.
        /// </summary>
        public TCondition AndOnValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            return JoinOnCondition(new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), value, SqlRightType.Value), SqlStitchingType.And);
        }

        public TCondition OrOn(string left, ISqlParameter parameter)
        {
            return OrOn(left, SqlBinaryOperator.Equals, parameter);
        }

        public TCondition OrOn(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            _clause.AddParameter(parameter);
            return JoinOnCondition(new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), parameter, SqlRightType.Parameter), SqlStitchingType.Or);
        }

        public TCondition OrOn(string left, string right)
        {
            return OrOn(left, SqlBinaryOperator.Equals, right);
        }

        public TCondition OrOn(string left, SqlBinaryOperator sqlOperator, string right)
        {
            return JoinOnCondition(new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), right, SqlRightType.Clause), SqlStitchingType.Or);
        }

        public TCondition OrOn(string left, ISqlBuilder sqlBuilder)
        {
            return OrOn(left, SqlBinaryOperator.Equals, sqlBuilder);
        }

        public TCondition OrOn(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            var builder = (SqlBuilderBase)sqlBuilder;
            _clause.AddParameters(builder.Statement.Parameters);
            return JoinOnCondition(new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), builder.Statement, SqlRightType.Statement), SqlStitchingType.Or);
        }

        /// <summary>
        /// Works the same as AndOn with a condition, but stitches with Or; the Or only takes effect
        /// once the join already has an On.
        /// </summary>
        public TCondition OrOn(ISqlJoinCondition condition)
        {
            var joinCondition = (SqlJoinCondition)condition;

            if (joinCondition.Clause.TryGet<WhereElement>(out WhereElement element))
            {
                JoinOnCondition(element.Condition, SqlStitchingType.Or);
                _clause.AddParameters(joinCondition.BuilderParameters);
            }

            return BuilderResult();
        }

        public TCondition OrOnRaw(string clause, params ISqlParameter[] parameters)
        {
            var element = new ConditionElement(null, SqlOperator.Equals, clause, SqlRightType.Clause);
            _clause.AddParameters(parameters);
            return JoinOnCondition(element, SqlStitchingType.Or);
        }

        public TCondition OrOnValue(string left, object value)
        {
            return OrOnValue(left, SqlBinaryOperator.Equals, value);
        }

        public TCondition OrOnValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            return JoinOnCondition(new ConditionElement(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), value, SqlRightType.Value), SqlStitchingType.Or);
        }
    }
}
