/*
 * Builds a DELETE statement. Target tables are written straight into its own statement object.
 * Every FROM, JOIN, WHERE, GROUP BY, HAVING and ORDER BY call is forwarded to one inner
 * SqlFromBuilder. That inner builder is built over the statement's From, Join and Where
 * collections, so clauses it adds there belong to the same statement this builder exposes. Clone
 * copies the statement and builds a fresh inner builder around the copy.
 */
using System.Linq;

namespace RalmeLia.Data
{
    public class SqlDeleteBuilder : SqlBuilderBase,
        ISqlDeleteBuilder,
        ISqlFromBuilder,
        ISqlJoinBuilder,
        ISqlWhereBuilder,
        ISqlGroupBuilder,
        ISqlHavingBuilder,
        ISqlOrderBuilder
    {
        /// <summary>
        /// This is the one statement shared with _from. Delete fills its Table collection directly,
        /// while the forwarded calls reach its From, Join and Where collections through _from.
        /// </summary>
        private readonly DeleteBuildStatement _statement;

        /// <summary>
        /// Created once in the constructor and never replaced. It receives this builder as its
        /// first argument, and all clause methods below go through it.
        /// </summary>
        private readonly ISqlFromBuilder _from;

        public SqlDeleteBuilder(string name = "")
            : this(name, new DeleteBuildStatement())
        {
        }

        /// <summary>
        /// The constructor is private so Clone can inject a copied statement. The public
        /// constructor always supplies a new, empty statement.
        /// </summary>
        private SqlDeleteBuilder(string name, DeleteBuildStatement statement)
             : base(name)
        {
            this._statement = statement;
            // Only the statement's From, Join and Where collections are handed to the inner
            // builder; its last three arguments are null.
            this._from = new SqlFromBuilder(this, _statement.From, _statement.Join, _statement.Where, null, null, null);
        }

        public override SqlStatementType SqlType => SqlStatementType.Delete;

        /// <summary>
        /// Returns the same object the inner builder writes into, so tables added by Delete and
        /// clauses added through _from end up in one statement.
        /// </summary>
        internal override SqlBuildStatement Statement => _statement;

        #region Delete

        /// <summary>
        /// Uses an empty schema.
        /// </summary>
        public ISqlDeleteBuilder Delete(string table)
        {
            return Delete(table, "");
        }

        /// <summary>
        /// Each call appends another TableElement with an empty alias, and nothing checks for an
        /// existing table, so repeated calls accumulate targets. It returns this builder so the
        /// chain can continue into From or Where.
        /// </summary>
        public ISqlDeleteBuilder Delete(string table, string schema)
        {
            _statement.Table.Add(new TableElement(schema, table, ""));
            return this;
        }

        #endregion

        #region From

        /// <summary>
        /// Answered by the inner builder, which was given the From collection but not the Table
        /// collection that Delete fills.
        /// </summary>
        public bool HasTable => _from.HasTable;

        /// <summary>
        /// Every From overload returns whatever the inner builder returns. After a From call, the
        /// chain continues on that returned object, not on this delete builder.
        /// </summary>
        public ISqlFromBuilder From(string table)
        {
            return _from.From(table);
        }

        public ISqlFromBuilder From(string table, string alias)
        {
            return _from.From(table, alias);
        }

        public ISqlFromBuilder From(string table, string alias, string schema)
        {
            return _from.From(table, alias, schema);
        }

        /// <summary>
        /// The nested builder and alias are passed through unchanged; this class does not inspect
        /// or copy the nested builder.
        /// </summary>
        public ISqlFromBuilder From(ISqlBuilder sqlBuilder, string alias)
        {
            return _from.From(sqlBuilder, alias);
        }

        public ISqlFromBuilder FromRaw(string fromClause)
        {
            return _from.FromRaw(fromClause);
        }

        /// <summary>
        /// The alias lookup is done entirely by the inner builder over the tables it holds.
        /// </summary>
        public string GetTableAlias(string tableName) => _from.GetTableAlias(tableName);

        public ISqlFromBuilder FromRaw(string fromClause, string builderAlias)
        {
            return _from.FromRaw(fromClause, builderAlias);
        }
        #endregion

        #region Join

        /// <summary>
        /// _from is declared as ISqlFromBuilder, so each join call casts it to ISqlJoinBuilder.
        /// That cast throws InvalidCastException if the inner builder does not implement that
        /// interface.
        /// </summary>
        public ISqlJoinOnBuilder Join(string table)
        {
            return ((ISqlJoinBuilder)_from).Join(table);
        }

        public ISqlJoinOnBuilder Join(string table, string alias)
        {
            return ((ISqlJoinBuilder)_from).Join(table, alias);
        }

        public ISqlJoinOnBuilder Join(string table, string alias, string schema)
        {
            return ((ISqlJoinBuilder)_from).Join(table, alias, schema);
        }

        public ISqlJoinOnBuilder JoinRaw(string joinClause)
        {
            return ((ISqlJoinBuilder)_from).JoinRaw(joinClause);
        }

        public ISqlJoinOnBuilder Join(ISqlBuilder sqlBuilder, string alias)
        {
            return ((ISqlJoinBuilder)_from).Join(sqlBuilder, alias);
        }

        /// <summary>
        /// The InnerJoin, LeftJoin, RightJoin and FullJoin groups mirror the Join overloads one for
        /// one. Each differs only in which inner builder method it calls.
        /// </summary>
        public ISqlJoinOnBuilder InnerJoin(string table)
        {
            return ((ISqlJoinBuilder)_from).InnerJoin(table);
        }

        public ISqlJoinOnBuilder InnerJoin(string table, string alias)
        {
            return ((ISqlJoinBuilder)_from).InnerJoin(table, alias);
        }

        public ISqlJoinOnBuilder InnerJoin(string table, string alias, string schema)
        {
            return ((ISqlJoinBuilder)_from).InnerJoin(table, alias, schema);
        }

        public ISqlJoinOnBuilder InnerJoinRaw(string joinClause)
        {
            return ((ISqlJoinBuilder)_from).InnerJoinRaw(joinClause);
        }

        public ISqlJoinOnBuilder InnerJoin(ISqlBuilder sqlBuilder, string alias)
        {
            return ((ISqlJoinBuilder)_from).InnerJoin(sqlBuilder, alias);
        }

        /// <summary>
        /// Same pattern: table, alias, schema, raw clause and nested builder forms, all returning
        /// the inner builder's ISqlJoinOnBuilder.
        /// </summary>
        public ISqlJoinOnBuilder LeftJoin(string table)
        {
            return ((ISqlJoinBuilder)_from).LeftJoin(table);
        }

        public ISqlJoinOnBuilder LeftJoin(string table, string alias)
        {
            return ((ISqlJoinBuilder)_from).LeftJoin(table, alias);
        }

        public ISqlJoinOnBuilder LeftJoin(string table, string alias, string schema)
        {
            return ((ISqlJoinBuilder)_from).LeftJoin(table, alias, schema);
        }

        public ISqlJoinOnBuilder LeftJoinRaw(string joinClause)
        {
            return ((ISqlJoinBuilder)_from).LeftJoinRaw(joinClause);
        }

        public ISqlJoinOnBuilder LeftJoin(ISqlBuilder sqlBuilder, string alias)
        {
            return ((ISqlJoinBuilder)_from).LeftJoin(sqlBuilder, alias);
        }

        /// <summary>
        /// Same pattern for right joins.
        /// </summary>
        public ISqlJoinOnBuilder RightJoin(string table)
        {
            return ((ISqlJoinBuilder)_from).RightJoin(table);
        }

        public ISqlJoinOnBuilder RightJoin(string table, string alias)
        {
            return ((ISqlJoinBuilder)_from).RightJoin(table, alias);
        }

        public ISqlJoinOnBuilder RightJoin(string table, string alias, string schema)
        {
            return ((ISqlJoinBuilder)_from).RightJoin(table, alias, schema);
        }

        public ISqlJoinOnBuilder RightJoinRaw(string joinClause)
        {
            return ((ISqlJoinBuilder)_from).RightJoinRaw(joinClause);
        }

        public ISqlJoinOnBuilder RightJoin(ISqlBuilder sqlBuilder, string alias)
        {
            return ((ISqlJoinBuilder)_from).RightJoin(sqlBuilder, alias);
        }

        /// <summary>
        /// Same pattern for full joins.
        /// </summary>
        public ISqlJoinOnBuilder FullJoin(string table)
        {
            return ((ISqlJoinBuilder)_from).FullJoin(table);
        }

        public ISqlJoinOnBuilder FullJoin(string table, string alias)
        {
            return ((ISqlJoinBuilder)_from).FullJoin(table, alias);
        }

        public ISqlJoinOnBuilder FullJoin(string table, string alias, string schema)
        {
            return ((ISqlJoinBuilder)_from).FullJoin(table, alias, schema);
        }

        public ISqlJoinOnBuilder FullJoinRaw(string joinClause)
        {
            return ((ISqlJoinBuilder)_from).FullJoinRaw(joinClause);
        }

        public ISqlJoinOnBuilder FullJoin(ISqlBuilder sqlBuilder, string alias)
        {
            return ((ISqlJoinBuilder)_from).FullJoin(sqlBuilder, alias);
        }

        /// <summary>
        /// Returns null when the inner builder has no join type for that table name. The nullable
        /// result comes straight from _from.
        /// </summary>
        public SqlJoinType? GetJoinType(string tableName) => _from.GetJoinType(tableName);

        /// <summary>
        /// These raw overloads also forward builderAlias, unlike the single-argument raw forms
        /// above.
        /// </summary>
        public ISqlJoinOnBuilder JoinRaw(string joinClause, string builderAlias)
        {
            return ((ISqlJoinBuilder)_from).JoinRaw(joinClause, builderAlias);
        }

        public ISqlJoinOnBuilder InnerJoinRaw(string joinClause, string builderAlias)
        {
            return ((ISqlJoinBuilder)_from).InnerJoinRaw(joinClause, builderAlias);
        }

        public ISqlJoinOnBuilder LeftJoinRaw(string joinClause, string builderAlias)
        {
            return ((ISqlJoinBuilder)_from).LeftJoinRaw(joinClause, builderAlias);
        }

        public ISqlJoinOnBuilder RightJoinRaw(string joinClause, string builderAlias)
        {
            return ((ISqlJoinBuilder)_from).RightJoinRaw(joinClause, builderAlias);
        }

        public ISqlJoinOnBuilder FullJoinRaw(string joinClause, string builderAlias)
        {
            return ((ISqlJoinBuilder)_from).FullJoinRaw(joinClause, builderAlias);
        }

        /// <summary>
        /// Called on the ISqlFromBuilder reference without a cast, because that interface itself
        /// declares AsJoin.
        /// </summary>
        public ISqlJoinOnAndOr AsJoin() => _from.AsJoin();

        #endregion

        #region Where;
        /// <summary>
        /// HasWhere, HasJoin and HasOn are all answered by the inner builder, which holds the Join
        /// and Where collections.
        /// </summary>
        public bool HasWhere => _from.HasWhere;

        public bool HasJoin => _from.HasJoin;

        public bool HasOn => _from.HasOn;

        /// <summary>
        /// The Where overloads cast to ISqlWhereBuilder and differ in the right-hand side: a
        /// parameter, a raw string, a nested builder or a prepared condition. The operator-less
        /// forms leave the operator choice to the inner builder.
        /// </summary>
        public ISqlWhereAndOr Where(string left, ISqlParameter parameter)
        {
            return ((ISqlWhereBuilder)_from).Where(left, parameter);
        }

        public ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            return ((ISqlWhereBuilder)_from).Where(left, sqlOperator, parameter);
        }

        public ISqlWhereAndOr Where(string left, string right)
        {
            return ((ISqlWhereBuilder)_from).Where(left, right);
        }

        public ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, string right)
        {
            return ((ISqlWhereBuilder)_from).Where(left, sqlOperator, right);
        }

        public ISqlWhereAndOr Where(string left, ISqlBuilder sqlBuilder)
        {
            return ((ISqlWhereBuilder)_from).Where(left, sqlBuilder);
        }

        public ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            return ((ISqlWhereBuilder)_from).Where(left, sqlOperator, sqlBuilder);
        }

        public ISqlWhereAndOr Where(ISqlWhereCondition condition)
        {
            return ((ISqlWhereBuilder)_from).Where(condition);
        }

        /// <summary>
        /// The params array is passed on as-is. A call with no parameters forwards an empty array,
        /// not null.
        /// </summary>
        public ISqlWhereAndOr WhereRaw(string whereClause, params ISqlParameter[] parameters)
        {
            return ((ISqlWhereBuilder)_from).WhereRaw(whereClause, parameters);
        }

        /// <summary>
        /// WhereValue takes a plain object value instead of an ISqlParameter, and the inner builder
        /// decides how that value is bound.
        /// </summary>
        public ISqlWhereAndOr WhereValue(string left, object value)
        {
            return ((ISqlWhereBuilder)_from).WhereValue(left, value);
        }

        public ISqlWhereAndOr WhereValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            return ((ISqlWhereBuilder)_from).WhereValue(left, sqlOperator, value);
        }


        /// <summary>
        /// whereName labels the condition. RemoveWhere(string) takes a name of the same kind, so
        /// named conditions can later be targeted individually.
        /// </summary>
        public ISqlWhereAndOr Where(ISqlWhereCondition condition, string whereName)
        {
            return ((ISqlWhereBuilder)_from).Where(condition, whereName);
        }

        public ISqlWhereAndOr WhereRaw(string whereClause, string whereName, params ISqlParameter[] parameters)
        {
            return ((ISqlWhereBuilder)_from).WhereRaw(whereClause, whereName, parameters);
        }

        public ISqlWhereAndOr AsWhere() => _from.AsWhere();

        /// <summary>
        /// These expression-bodied forwards need no cast because ISqlFromBuilder declares them
        /// directly.
        /// </summary>
        public ISqlWhereAndOr WhereIsNull(string left) => _from.WhereIsNull(left);

        public ISqlWhereAndOr WhereIsNotNull(string left) => _from.WhereIsNotNull(left);

        public ISqlWhereAndOr WhereExists(ISqlBuilder sqlBuilder) => _from.WhereExists(sqlBuilder);

        public ISqlWhereAndOr WhereNotExists(ISqlBuilder sqlBuilder) => _from.WhereNotExists(sqlBuilder);

        /// <summary>
        /// The boolean result is the inner builder's answer; this class adds no check of its own.
        /// </summary>
        public bool RemoveWhere()
        {
            return ((ISqlWhereBuilder)_from).RemoveWhere();
        }

        public bool RemoveWhere(string whereName)
        {
            return ((ISqlWhereBuilder)_from).RemoveWhere(whereName);
        }

        #endregion

        #region Group By;
        /// <summary>
        /// A call with exactly one string binds to GroupBy(string), because C# prefers the
        /// non-params overload. For example, GroupBy("a") takes the clause form, while GroupBy("a",
        /// "b") takes this array form.
        /// </summary>
        public ISqlGroupBuilder GroupBy(params string[] groupExpressions)
        {
            return ((ISqlGroupBuilder)_from).GroupBy(groupExpressions);
        }

        public ISqlGroupBuilder GroupBy(string groupClause)
        {
            return ((ISqlGroupBuilder)_from).GroupBy(groupClause);
        }

        public ISqlGroupBuilder AsGroupBy() => _from.AsGroupBy();
        #endregion

        #region Having
        /// <summary>
        /// The Having overloads mirror the Where overloads one for one, casting to
        /// ISqlHavingBuilder instead.
        /// </summary>
        public ISqlHavingAndOr HavingValue(string left, object value)
        {
            return ((ISqlHavingBuilder)_from).HavingValue(left, value);
        }

        public ISqlHavingAndOr HavingValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            return ((ISqlHavingBuilder)_from).HavingValue(left, sqlOperator, value);
        }

        public ISqlHavingAndOr Having(string left, ISqlParameter parameter)
        {
            return ((ISqlHavingBuilder)_from).Having(left, parameter);
        }

        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            return ((ISqlHavingBuilder)_from).Having(left, sqlOperator, parameter);
        }

        public ISqlHavingAndOr Having(string left, string right)
        {
            return ((ISqlHavingBuilder)_from).Having(left, right);
        }

        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, string right)
        {
            return ((ISqlHavingBuilder)_from).Having(left, sqlOperator, right);
        }

        public ISqlHavingAndOr Having(string left, ISqlBuilder sqlBuilder)
        {
            return ((ISqlHavingBuilder)_from).Having(left, sqlBuilder);
        }

        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            return ((ISqlHavingBuilder)_from).Having(left, sqlOperator, sqlBuilder);
        }

        public ISqlHavingAndOr Having(ISqlHavingCondition condition)
        {
            return ((ISqlHavingBuilder)_from).Having(condition);
        }

        /// <summary>
        /// As with WhereRaw, an empty parameter list arrives as an empty array.
        /// </summary>
        public ISqlHavingAndOr HavingRaw(string havingClause, params ISqlParameter[] parameters)
        {
            return ((ISqlHavingBuilder)_from).HavingRaw(havingClause, parameters);
        }

        /// <summary>
        /// havingName labels the condition the same way whereName does for Where.
        /// </summary>
        public ISqlHavingAndOr Having(ISqlHavingCondition condition, string havingName)
        {
            return ((ISqlHavingBuilder)_from).Having(condition, havingName);
        }

        public ISqlHavingAndOr HavingRaw(string havingClause, string havingName, params ISqlParameter[] parameters)
        {
            return ((ISqlHavingBuilder)_from).HavingRaw(havingClause, havingName, parameters);
        }

        public ISqlHavingAndOr AsHaving() => _from.AsHaving();
        #endregion

        #region OrderBy;
        /// <summary>
        /// Any number of expressions is accepted. Calling with none forwards an empty array, and
        /// the inner builder decides what that produces.
        /// </summary>
        public ISqlOrderThenBuilder OrderByAscending(params string[] orderExpressions)
        {
            return ((ISqlOrderBuilder)_from).OrderByAscending(orderExpressions);
        }

        public ISqlOrderThenBuilder OrderByDescending(params string[] orderExpressions)
        {
            return ((ISqlOrderBuilder)_from).OrderByDescending(orderExpressions);
        }

        public ISqlOrderThenBuilder OrderByRaw(string orderClause)
        {
            return ((ISqlOrderBuilder)_from).OrderByRaw(orderClause);
        }

        /// <summary>
        /// This overload forwards an alias alongside the raw order clause.
        /// </summary>
        public ISqlOrderThenBuilder OrderByRaw(string orderClause, string alias)
        {
            return ((ISqlOrderBuilder)_from).OrderByRaw(orderClause, alias);
        }

        public ISqlOrderThenBuilder AsOrderBy() => _from.AsOrderBy();

        #endregion

        /// <summary>
        /// The statement's own Clone result goes to the private constructor, which builds a new
        /// inner builder over the copy, so the two builders never share an inner builder. Name is
        /// reused as it is.
        /// </summary>
        public override ISqlBuilder Clone()
        {
            return new SqlDeleteBuilder(Name, (DeleteBuildStatement)_statement.Clone());
        }
    }
}
