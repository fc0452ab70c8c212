using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data
{
    /// <summary>
    /// SqlQueryBuilder for SELECT queries. This class allows for creation of a Select sql statement.
    /// </summary>
    public class SqlQueryBuilder : SqlBuilderBase, ISqlQueryBuilder
    {
        /// <summary>
        /// Every clause except the select list and unions lives in this statement, and the builder
        /// exposes it through Statement.
        /// </summary>
        private readonly SelectBuildStatement _statement;
        /// <summary>
        /// Every From, Join, Where, GroupBy, Having and OrderBy call below is forwarded to this
        /// helper, so it is the one place where those clauses are built.
        /// </summary>
        private readonly ISqlFromBuilder _from;

        /// <summary>
        /// A public builder gets a fresh, empty statement; the name defaults to an empty string.
        /// </summary>
        public SqlQueryBuilder(string name = "") : this(name, new SelectBuildStatement())
        { }

        /// <summary>
        /// Forwards the identifier-delimiting choice to the statement; only code in this assembly
        /// can pick it.
        /// </summary>
        internal SqlQueryBuilder(string name, bool ignoreDelimitIdentifier) : this(name, new SelectBuildStatement(ignoreDelimitIdentifier))
        { }
        
        /// <summary>
        /// Both public paths and Clone come through here, so the helper is always wired to
        /// whichever statement this builder owns.
        /// </summary>
        private SqlQueryBuilder(string name, SelectBuildStatement statement) : base(name)
        {
            _statement = statement;
            // The helper is given this builder and the statement's own From, Where, GroupBy,
            // Having and OrderBy collections, so its edits land directly in _statement. From is
            // passed twice, once in each of the first two collection slots. A builder created with
            // a cloned statement therefore gets a helper bound to the copy, not to the source.
            _from = new SqlFromBuilder(this, _statement.From, _statement.From,
                _statement.Where, _statement.GroupBy, _statement.Having, _statement.OrderBy);
        }

        public override SqlStatementType SqlType => SqlStatementType.Select;

        internal override SqlBuildStatement Statement => _statement;

        /// <summary>
        /// Appends in call order, so select items render in the order they were added. Duplicates
        /// are not checked.
        /// </summary>
        private ISqlQueryBuilder AddColumn(params SqlElement[] elements)
        {
            // An empty array adds nothing and still returns the builder.
            _statement.Select.AddRange(elements);
            return this;
        }

        /// <summary>
        /// Shared by every Union and UnionAll overload; only the union type passed in differs.
        /// </summary>
        private ISqlQueryBuilder AddUnion(string builderAlias, SqlBuildStatement statement, SqlUnionType unionType)
        {
            // The other statement's parameters are copied into this statement when the union is
            // added. Parameters the other builder gains after this call are not merged here.
            _statement.AddParameters(statement.Parameters);
            // The other statement is stored as given, not cloned, so later changes to that builder
            // can show up in this union.
            _statement.Unions.Add(new UnionElement(builderAlias, statement, unionType));
            return this;
        }

        #region Primary clauses
        /// <summary>
        /// Adds an element to select clause. 
        /// After this method is called, the SqlBuilder is in sql NotEnumerated or NotDefined state.
        /// In this state one can call methods in From, Where, GroupBy or OrderBy to continue building the query.
        /// </summary>
        /// <param name="column">The name of the column</param>
        /// <returns></returns>
        public ISqlQueryBuilder Select(string column)
        {
            // An empty alias is passed here, while the array overload passes null; the element
            // receives whichever value is given.
            return Select(column, "");
        }

        /// <summary>
        /// Adds an element to select clause with alias.
        /// After this method is called, the SqlBuilder is in sql NotEnumerated or NotDefined state.
        /// In this state one can call methods in From, Where, GroupBy or OrderBy to continue building the query.
        /// </summary>
        /// <param name="column">The name of the column</param>
        /// <param name="alias">The alias for the column</param>
        /// <returns></returns>
        public ISqlQueryBuilder Select(string column, string alias)
        {
            // Each call adds one more item, even if the same column or alias is already in the
            // list.
            return AddColumn(new ColumnElement(column, alias));
        }

        /// <summary>
        /// Adds multiple element to select clause from array expressions.
        /// After this method is called, the SqlBuilder is in sql NotEnumerated or NotDefined state.
        /// In this state one can call methods in From, Where, GroupBy or OrderBy to continue building the query.
        /// </summary>
        /// <param name="columns">The column expressions to be added to select</param>
        /// <returns></returns>
        public ISqlQueryBuilder Select(string[] columns)
        {
            // Each string becomes an unaliased column, in array order. A null array throws from
            // Select before anything is added.
            return AddColumn(columns.Select(m => new ColumnElement(m, null as string)).ToArray());
        }

        /// <summary>
        /// Adds raw sql text in select clause with or without alias.
        /// After this method is called, the SqlBuilder is in sql NotEnumerated or NotDefined state.
        /// In this state one can call methods in From, Where, GroupBy or OrderBy to continue building the query.
        /// </summary>
        /// <param name="selectRaw">The raw sql text for select clause</param>
        /// <param name="parameters">The parameters passed</param>
        /// <returns></returns>
        public ISqlQueryBuilder SelectRaw(string selectRaw, params ISqlParameter[] parameters)
        {
            // Forwards with an empty alias and the same parameters.
            return SelectRaw(selectRaw, "", parameters);
        }

        /// <summary>
        /// Adds raw sql text in select clause with or without alias.
        /// After this method is called, the SqlBuilder is in sql NotEnumerated or NotDefined state.
        /// In this state one can call methods in From, Where, GroupBy or OrderBy to continue building the query.
        /// </summary>
        /// <param name="selectRaw">The raw sql text for select clause</param>
        /// <param name="builderAlias">The alias for the raw sql text</param>
        /// <param name="parameters">The parameters passed</param>
        /// <returns></returns>
        public ISqlQueryBuilder SelectRaw(string selectRaw, string builderAlias, params ISqlParameter[] parameters)
        {
            // Parameters are added before the element, so they stay on the statement even if this
            // select item is later removed by RemoveSelect or ReplaceSelect.
            _statement.AddParameters(parameters);

            // The raw text is stored as given; this method does not parse it or match it against
            // the parameters.
            return AddColumn(new RawElement(selectRaw, builderAlias));
        }

        /// <summary>
        /// Adds element to select clause from another sql query.
        /// After this method is called, the SqlBuilder is in sql NotEnumerated or NotDefined state.
        /// In this state one can call methods in From, Where, GroupBy or OrderBy to continue building the query.
        /// </summary>
        /// <param name="sqlBuilder">The query builder to be used for select clause.</param>
        /// <returns></returns>
        public ISqlQueryBuilder Select(ISqlBuilder sqlBuilder)
        {
            // The alias defaults to the subquery builder's own Name, which is an empty string when
            // the builder was created without one.
            return Select(sqlBuilder, sqlBuilder.Name);
        }

        /// <summary>
        /// Adds element to select clause from another sql query with alias
        /// After this method is called, the SqlBuilder is in sql NotEnumerated or NotDefined state.
        /// In this state one can call methods in From, Where, GroupBy or OrderBy to continue building the query.
        /// </summary>
        /// <param name="sqlBuilder">The query builder to be used for select clause.</param>
        /// <param name="alias">The alias for the query</param>
        /// <returns></returns>
        public ISqlQueryBuilder Select(ISqlBuilder sqlBuilder, string alias)
        {
            // The argument must derive from SqlBuilderBase, because only that type exposes
            // Statement. Any other ISqlBuilder implementation throws InvalidCastException here.
            SqlBuilderBase builder = (SqlBuilderBase) sqlBuilder;

            // The subquery's parameters are copied now, so ones it gains later are not carried
            // over. The statement itself is then referenced, not cloned.
            _statement.AddParameters(builder.Statement.Parameters);
            return AddColumn(new StatementElement(builder.Statement, alias));
        }

        /// <summary>
        /// Clears the select query statements and adds the raw sql statement.
        /// After this method is called, the SqlBuilder is in sql NotEnumerated or NotDefined state.
        /// In this state one can call methods in From, Where, GroupBy or OrderBy to continue building the query.
        /// </summary>
        /// <param name="selectRaw">The raw sql text for select clause</param>
        /// <returns></returns>
        public ISqlQueryBuilder ReplaceSelect(string selectRaw)
        {
            // All earlier select items go, including subquery and raw ones. Parameters that were
            // merged for them stay on the statement.
            _statement.Select.Clear();

            // The replacement is a single raw item with an empty alias.
            return AddColumn(new RawElement(selectRaw, ""));
        }

        /// <summary>
        /// Remove a select items with alias.
        /// </summary>
        /// <param name="alias">The alias of the select item.</param>
        /// <returns></returns>
        public ISqlQueryBuilder RemoveSelect(string alias)
        {
            // Matching is on ElementName. Every matching item is removed, and no match leaves the
            // list unchanged. Parameters the removed items brought in stay on the statement.
            _statement.Select.RemoveAll(m => m.ElementName == alias);

            // No result tells whether anything was removed; the builder is returned either way.
            return this;
        }
        #endregion

        #region Union Clauses

        /// <summary>
        /// Union two query builders
        /// </summary>
        /// <param name="queryBuilder">The second query builder</param>
        /// <returns></returns>
        public ISqlQueryBuilder Union(ISqlQueryBuilder queryBuilder)
        {
            // The alias defaults to the other builder's Name.
            return Union(queryBuilder, queryBuilder.Name);
        }

        /// <summary>
        /// Union two query builders with alias
        /// </summary>
        /// <param name="queryBuilder">The second query builder</param>
        /// <param name="builderAlias">The alias</param>
        /// <returns></returns>
        public ISqlQueryBuilder Union(ISqlQueryBuilder queryBuilder, string builderAlias)
        {
            // The argument must derive from SqlBuilderBase, or InvalidCastException is thrown.
            SqlBuilderBase builder = (SqlBuilderBase) queryBuilder;

            // Plain Union; see AddUnion for how parameters are merged and the statement is shared.
            return AddUnion(builderAlias, builder.Statement, SqlUnionType.Union);
        }

        /// <summary>
        /// Union All two query builders
        /// </summary>
        /// <param name="queryBuilder">The second query builder</param>
        /// <returns></returns>
        public ISqlQueryBuilder UnionAll(ISqlQueryBuilder queryBuilder)
        {
            // The alias defaults to the other builder's Name.
            return UnionAll(queryBuilder, queryBuilder.Name);
        }

        /// <summary>
        /// Union All two query builders with alias
        /// </summary>
        /// <param name="queryBuilder">The second query builder</param>
        /// <param name="builderAlias">The alias</param>
        /// <returns></returns>
        public ISqlQueryBuilder UnionAll(ISqlQueryBuilder queryBuilder, string builderAlias)
        {
            // The argument must derive from SqlBuilderBase, or InvalidCastException is thrown.
            SqlBuilderBase builder = (SqlBuilderBase) queryBuilder;

            // UnionAll differs from Union here only in the union type passed.
            return AddUnion(builderAlias, builder.Statement, SqlUnionType.UnionAll);
        }

        /// <summary>
        /// Union with a raw SQL statement
        /// </summary>
        /// <param name="sqlRaw">A raw SQL string</param>
        /// <returns></returns>
        public ISqlQueryBuilder Union(string sqlRaw)
        {
            // Forwards with an empty alias.
            return Union(sqlRaw, "");
        }

        /// <summary>
        /// Union with a raw SQL statement with alias
        /// </summary>
        /// <param name="sqlRaw">A raw SQL string</param>
        /// <param name="builderAlias">The alias</param>
        /// <returns></returns>
        public ISqlQueryBuilder Union(string sqlRaw, string builderAlias)
        {
            // The raw text is wrapped in a new statement with no parameters, so the merge step in
            // AddUnion adds nothing.
            return AddUnion(builderAlias, new RawBuildStatement(sqlRaw, SqlStatementType.SqlRaw), SqlUnionType.Union);
        }

        /// <summary>
        /// Union All with a raw SQL statement
        /// </summary>
        /// <param name="sqlRaw">A raw SQL string</param>
        /// <returns></returns>
        public ISqlQueryBuilder UnionAll(string sqlRaw)
        {
            // Forwards with an empty alias.
            return UnionAll(sqlRaw, "");
        }

        /// <summary>
        /// Union All with a raw SQL statement with alias
        /// </summary>
        /// <param name="sqlRaw">A raw SQL string</param>
        /// <param name="builderAlias">The alias</param>
        /// <returns></returns>
        public ISqlQueryBuilder UnionAll(string sqlRaw, string builderAlias)
        {
            // The raw text is wrapped in a new statement with no parameters, so the merge step
            // adds nothing.
            return AddUnion(builderAlias, new RawBuildStatement(sqlRaw, SqlStatementType.SqlRaw), SqlUnionType.UnionAll);
        }
        #endregion

        #region From clauses

        /// <summary>
        /// Gets the indicator whether the query builder has a table.
        /// </summary>
        public bool HasTable => _from.HasTable;

        /// <summary>
        /// Sets the table to be used to the query. 
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// </summary>
        /// <param name="table">The name of the table</param>
        /// <returns></returns>
        public ISqlFromBuilder From(string table)
         {
            // From returns the helper, not this builder, so chained calls continue on the helper.
            // It still writes into this statement.
            return _from.From(table);
        }

        /// <summary>
        /// Sets the table with the alias to be used to the query. 
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// </summary>
        /// <param name="table">The name of the table</param>
        /// <param name="alias">The alias used for the table</param>
        /// <returns></returns>
        public ISqlFromBuilder From(string table, string alias)
        {
            return _from.From(table, alias);
        }

        /// <summary>
        /// Sets the table with the alias and schema to be used to the query. 
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// </summary>
        /// <param name="table">The name of the table</param>
        /// <param name="alias">The alias used for the table</param>
        /// <param name="schema">The schema used for the table</param>
        /// <returns></returns>
        public ISqlFromBuilder From(string table, string alias, string schema)
        {
            return _from.From(table, alias, schema);
        }

        /// <summary>
        /// Sets a builder as a table to be used to the query. 
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// </summary>
        /// <param name="sqlBuilder">The builder used for from clause</param>
        /// <param name="alias">The alias used for the builder</param>
        /// <returns></returns>
        public ISqlFromBuilder From(ISqlBuilder sqlBuilder, string alias)
        {
            return _from.From(sqlBuilder, alias);
        }

        /// <summary>
        /// Sets the raw Sql text in the from clause. 
        /// <para>After this method is called, the SqlBuilder is in sql Define state.</para>
        /// <para>In this state one can call basic Join methods to get the second table or the Where methods the get the condition.</para>
        /// </summary>
        /// <param name="fromClause">The raw sql text to be used in the From statement</param>
        /// <returns></returns>
        public ISqlFromBuilder FromRaw(string fromClause)
        {
            // The raw from text is forwarded unchanged.
            return _from.FromRaw(fromClause);
        }

        /// <summary>
        /// Gets the table alias and retrieves the alias used to refer to the table 
        /// </summary>
        /// <param name="tableName">The table name</param>
        /// <returns></returns>
        public string GetTableAlias(string tableName)
        {
            // Resolved entirely by the helper from the collections it shares with this statement.
            return _from.GetTableAlias(tableName);
        }

        /// <summary>
        /// Sets the raw Sql text in the from clause with alias for the built statement. 
        /// <para>After this method is called, the SqlBuilder is in sql Define state.</para>
        /// <para>In this state one can call basic Join methods to get the second table or the Where methods the get the condition.</para>
        /// </summary>
        /// <param name="fromClause">The raw sql text to be used in the From statement</param>
        /// <param name="builderAlias">The alias for the built statement</param>
        /// <returns></returns>
        public ISqlFromBuilder FromRaw(string fromClause, string builderAlias)
        {
            return _from.FromRaw(fromClause, builderAlias);
        }
        #endregion
        #region Join clauses

        /// <summary>
        /// Sets the first table for preparing joins.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="table">The second table</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder Join(string table)
        {
            // Join calls return an ISqlJoinOnBuilder from the helper; the join element is stored
            // in the shared statement.
            return _from.Join(table);
        }

        /// <summary>
        /// Sets the first table for preparing joins with alias.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="table">The second table</param>
        /// <param name="alias">The alias for the second table</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder Join(string table, string alias)
        {
            return _from.Join(table, alias);
        }

        /// <summary>
        /// Sets the first table for preparing joins with alias and schema.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="table">The second table</param>
        /// <param name="alias">The alias for the second table</param>
        /// <param name="schema">The schema for the second table</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder Join(string table, string alias, string schema)
        {
            return _from.Join(table, alias, schema);
        }

        /// <summary>
        /// Sets the first table for preparing joins with raw sql text statement.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="joinClause">The raw sql text to be used in the Join statement</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder JoinRaw(string joinClause)
        {
            return _from.JoinRaw(joinClause);
        }

        /// <summary>
        /// Sets the a builder for preparing joins with alias.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="sqlBuilder">The second sqlbuilder</param>
        /// <param name="alias">The alias for the second sqlbuilder</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder Join(ISqlBuilder sqlBuilder, string alias)
        {
            return _from.Join(sqlBuilder, alias);
        }

        /// <summary>
        /// Sets the first table for preparing inner joins.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="table">The second table</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder InnerJoin(string table)
        {
            return _from.InnerJoin(table);
        }

        /// <summary>
        /// Sets the first table for preparing inner joins with alias.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="table">The second table</param>
        /// <param name="alias">The alias for the second table</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder InnerJoin(string table, string alias)
        {
            return _from.InnerJoin(table, alias);
        }

        /// <summary>
        /// Sets the first table for preparing inner joins with alias and schema.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="table">The second table</param>
        /// <param name="alias">The alias for the second table</param>
        /// <param name="schema">The schema for the second table</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder InnerJoin(string table, string alias, string schema)
        {
            return _from.InnerJoin(table, alias, schema);
        }

        /// <summary>
        /// Sets the first table for preparing inner joins with raw sql text statement.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="joinClause">The raw sql text to be used in the Join statement</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder InnerJoinRaw(string joinClause)
        {
            return _from.InnerJoinRaw(joinClause);
        }

        /// <summary>
        /// Sets the a builder for preparing inner joins.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="sqlBuilder">The second sqlbuilder</param>
        /// <param name="alias">The alias for the second sqlbuilder</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder InnerJoin(ISqlBuilder sqlBuilder, string alias)
        {
            return _from.InnerJoin(sqlBuilder, alias);
        }

        /// <summary>
        /// Sets the first table for preparing a left outer join.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="table">The second table</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder LeftJoin(string table)
        {
            return _from.LeftJoin(table);
        }

        /// <summary>
        /// Sets the first table for preparing a left outer join with alias.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="table">The second table</param>
        /// <param name="alias">The alias for the second table</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder LeftJoin(string table, string alias)
        {
            return _from.LeftJoin(table, alias);
        }

        /// <summary>
        /// Sets the first table for preparing a left outer join with alias and schema.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="table">The second table</param>
        /// <param name="alias">The alias for the second table</param>
        /// <param name="schema">The schema for the second table</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder LeftJoin(string table, string alias, string schema)
        {
            return _from.LeftJoin(table, alias, schema);
        }

        /// <summary>
        /// Sets the first table for preparing a left outer join with raw sql text statement.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="joinClause">The raw sql text to be used in the Join statement</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder LeftJoinRaw(string joinClause)
        {
            return _from.LeftJoinRaw(joinClause);
        }

        /// <summary>
        /// Sets the a builder for preparing left outer join.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="sqlBuilder">The second sqlbuilder</param>
        /// <param name="alias">The alias for the second sqlbuilder</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder LeftJoin(ISqlBuilder sqlBuilder, string alias)
        {
            return _from.LeftJoin(sqlBuilder, alias);
        }

        /// <summary>
        /// Sets the first table for preparing a right outer join.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="table">The second table</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder RightJoin(string table)
        {
            return _from.RightJoin(table);
        }

        /// <summary>
        /// Sets the first table for preparing a right outer join with alias.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="table">The second table</param>
        /// <param name="alias">The alias for the second table</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder RightJoin(string table, string alias)
        {
            return _from.RightJoin(table, alias);
        }

        /// <summary>
        /// Sets the first table for preparing a right outer join with alias and schema.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="table">The second table</param>
        /// <param name="alias">The alias for the second table</param>
        /// <param name="schema">The schema for the second table</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder RightJoin(string table, string alias, string schema)
        {
            return _from.RightJoin(table, alias, schema);
        }

        /// <summary>
        /// Sets the first table for preparing a right outer join with raw sql text statement.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="joinClause">The raw sql text to be used in the Join statement</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder RightJoinRaw(string joinClause)
        {
            return _from.RightJoinRaw(joinClause);
        }

        /// <summary>
        /// Sets the a builder for preparing right outer join.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="sqlBuilder">The second sqlbuilder</param>
        /// <param name="alias">The alias for the second sqlbuilder</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder RightJoin(ISqlBuilder sqlBuilder, string alias)
        {
            return _from.RightJoin(sqlBuilder, alias);
        }

        /// <summary>
        /// Sets the first table for preparing a full outer join.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="table">The second table</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder FullJoin(string table)
        {
            return _from.FullJoin(table);
        }

        /// <summary>
        /// Sets the first table for preparing a full outer join with alias.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="table">The second table</param>
        /// <param name="alias">The alias for the second table</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder FullJoin(string table, string alias)
        {
            return _from.FullJoin(table, alias);
        }

        /// <summary>
        /// Sets the first table for preparing a full outer join with alias and schema.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="table">The second table</param>
        /// <param name="alias">The alias for the second table</param>
        /// <param name="schema">The schema for the second table</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder FullJoin(string table, string alias, string schema)
        {
            return _from.FullJoin(table, alias, schema);
        }

        /// <summary>
        /// Sets the first table for preparing a full outer join with raw sql text statement.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="joinClause">The raw sql text to be used in the Join statement</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder FullJoinRaw(string joinClause)
        {
            return _from.FullJoinRaw(joinClause);
        }

        /// <summary>
        /// Sets the a builder for preparing full outer join.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="sqlBuilder">The second sqlbuilder</param>
        /// <param name="alias">The alias for the second sqlbuilder</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder FullJoin(ISqlBuilder sqlBuilder, string alias)
        {
            return _from.FullJoin(sqlBuilder, alias);
        }

        /// <summary>
        /// Returns null when the helper finds no join type for the name.
        /// </summary>
        public SqlJoinType? GetJoinType(string tableName)
        {
            return _from.GetJoinType(tableName);
        }

        /// <summary>
        /// Sets the first table for preparing joins with raw sql text statement.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="joinClause">The raw sql text to be used in the Join statement</param>
        /// <param name="builderAlias">The alias for the built sql string to be used in the later</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder JoinRaw(string joinClause, string builderAlias)
        {
            return _from.JoinRaw(joinClause, builderAlias);
        }

        /// <summary>
        /// Sets the first table for preparing inner joins with raw sql text statement.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="joinClause">The raw sql text to be used in the Join statement</param>
        /// <param name="builderAlias">The alias for the built sql string to be used in the later</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder InnerJoinRaw(string joinClause, string builderAlias)
        {
            return _from.InnerJoinRaw(joinClause, builderAlias);
        }

        /// <summary>
        /// Sets the first table for preparing a left outer join with raw sql text statement.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="joinClause">The raw sql text to be used in the Join statement</param>
        /// <param name="builderAlias">The alias for the built sql string to be used in the later</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder LeftJoinRaw(string joinClause, string builderAlias)
        {
            return _from.LeftJoinRaw(joinClause, builderAlias);
        }

        /// <summary>
        /// Sets the first table for preparing a right outer join with raw sql text statement.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="joinClause">The raw sql text to be used in the Join statement</param>
        /// <param name="builderAlias">The alias for the built sql string to be used in the later</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder RightJoinRaw(string joinClause, string builderAlias)
        {
            return _from.RightJoinRaw(joinClause, builderAlias);
        }

        /// <summary>
        /// Sets the first table for preparing a full outer join with raw sql text statement.
        /// After this method is called, the SqlBuilder is in sql Define state.
        /// In this state one can call basic Join methods to get the second table or the Where methods the get the condition.
        /// After the Join is called, the SqlBuilder is in sql NotDefine state and can be called the On method next with the join condition.
        /// </summary>
        /// <param name="joinClause">The raw sql text to be used in the Join statement</param>
        /// <param name="builderAlias">The alias for the built sql string to be used in the later</param>
        /// <returns></returns>
        public ISqlJoinOnBuilder FullJoinRaw(string joinClause, string builderAlias)
        {
            return _from.FullJoinRaw(joinClause, builderAlias);
        }

        /// <summary>
        /// Sets the existing where clause into a join 
        /// </summary>
        /// <returns></returns>
        public ISqlJoinOnAndOr AsJoin()
        {
            // Converts the existing where clause into a join, using the helper's shared
            // collections.
            return _from.AsJoin();
        }
        #endregion

        #region Where clauses
        /// <summary>
        /// Gets a boolean indicating whether the query builder has a where part.
        /// </summary>
        public bool HasWhere => _from.HasWhere;

        /// <summary>
        /// Gets a boolean indicating whether the query builder has join parts.
        /// </summary>
        public bool HasJoin => _from.HasJoin;

        /// <summary>
        /// Checks whether the builder has on parts
        /// </summary>
        public bool HasOn => _from.HasOn;

        /// <summary>
        /// Sets the where clause using ISqlParameter.
        /// After this method is called, the SqlBuilder is in sql Where state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="left">The column for the left part of the conditions</param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public ISqlWhereAndOr Where(string left, ISqlParameter parameter)
        {
            // Where calls return ISqlWhereAndOr from the helper, so further conditions chain
            // there.
            return _from.Where(left, parameter);
        }

        /// <summary>
        /// Sets the where clause using binary operator between string and ISqlParameter.
        /// After this method is called, the SqlBuilder is in sql Where state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="left">The column for the left part of the conditions</param>
        /// <param name="sqlOperator"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            return _from.Where(left, sqlOperator, parameter);
        }

        /// <summary>
        /// Sets the where clause using binary operator between two strings.
        /// After this method is called, the SqlBuilder is in sql Where state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="left">The column for the left part of the conditions</param>
        /// <param name="right">The column for the right part of the conditions</param>
        /// <returns></returns>
        public ISqlWhereAndOr Where(string left, string right)
        {
            return _from.Where(left, right);
        }

        /// <summary>
        /// Sets the where clause using binary operator between two strings.
        /// After this method is called, the SqlBuilder is in sql Where state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="left">The column for the left part of the conditions</param>
        /// <param name="sqlOperator"></param>
        /// <param name="right">The column for the right part of the conditions</param>
        /// <returns></returns>
        public ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, string right)
        {
            return _from.Where(left, sqlOperator, right);
        }

        /// <summary>
        /// Sets the where clause using in subquery.
        /// After this method is called, the SqlBuilder is in sql Where state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="left">The column for the left part of the conditions</param>
        /// <param name="sqlBuilder">The sqlbuilder to be used as the right part of the condition</param>
        /// <returns></returns>
        public ISqlWhereAndOr Where(string left, ISqlBuilder sqlBuilder)
        {
            return _from.Where(left, sqlBuilder);
        }

        /// <summary>
        /// Sets the where clause using binary operator between column and sqlbuilder.
        /// After this method is called, the SqlBuilder is in sql Where state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="left">The column for the left part of the conditions</param>
        /// <param name="sqlOperator">The binary operator</param>
        /// <param name="sqlBuilder">The sqlbuilder to be used as the right part of the condition</param>
        /// <returns></returns>
        public ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            return _from.Where(left, sqlOperator, sqlBuilder);
        }

        /// <summary>
        /// Sets a new where condition.
        /// After this method is called, the SqlBuilder is in sql Where state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="condition">The where condition</param>
        /// <returns></returns>
        public ISqlWhereAndOr Where(ISqlWhereCondition condition)
        {
            return _from.Where(condition);
        }

        /// <summary>
        /// Sets the raw text in where condition.
        /// After this method is called, the SqlBuilder is in sql Where state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="whereClause">The text to be used in the where condition</param>
        /// <param name="parameters">The parameters used in the raw sql text</param>
        /// <returns></returns>
        public ISqlWhereAndOr WhereRaw(string whereClause, params ISqlParameter[] parameters)
        {
            // Raw where text and its parameters go to the helper, which holds the shared
            // statement.
            return _from.WhereRaw(whereClause, parameters);
        }

        /// <summary>
        /// Sets the where clause using a literal.
        /// After this method is called, the SqlBuilder is in sql Where state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="left">The column for the left part of the condition</param>
        /// <param name="value">The literal value to be used for the right part of the condition</param>
        /// <returns></returns>
        public ISqlWhereAndOr WhereValue(string left, object value)
        {
            return _from.WhereValue(left, value);
        }

        /// <summary>
        /// Sets the where clause using a literal.
        /// After this method is called, the SqlBuilder is in sql Where state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="left">The column for the left part of the conditions</param>
        /// <param name="sqlOperator">The binary operator</param>
        /// <param name="value">The literal value to be used for the right part of the condition</param>
        /// <returns></returns>
        public ISqlWhereAndOr WhereValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            return _from.WhereValue(left, sqlOperator, value);
        }

        /// <summary>
        /// Sets a predefined where condition with name.
        /// After this method is called, the SqlBuilder is in sql Where state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="condition">The where condition</param>
        /// <param name="whereName">The where condition name</param>
        /// <returns></returns>
        public ISqlWhereAndOr Where(ISqlWhereCondition condition, string whereName)
        {
            return _from.Where(condition, whereName);
        }

        /// <summary>
        /// Sets a raw sql statement where condition with name.
        /// After this method is called, the SqlBuilder is in sql Where state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="whereClause">The raw sql text</param>
        /// <param name="whereName">The where condition name</param>
        /// <param name="parameters">The parameters used in the raw sql text</param>
        /// <returns></returns>
        public ISqlWhereAndOr WhereRaw(string whereClause, string whereName, params ISqlParameter[] parameters)
        {
            return _from.WhereRaw(whereClause, whereName, parameters);
        }

        /// <summary>
        /// Sets the where clause to the existing join clause.
        /// After this method is called, the SqlBuilder is in sql Where state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <returns></returns>
        public ISqlWhereAndOr AsWhere()
        {
            return _from.AsWhere();
        }

        /// <summary>
        /// Sets the where clause for column check of null value;
        /// After this method is called, the SqlBuilder is in sql Where state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="left"></param>
        /// <returns></returns>
        public ISqlWhereAndOr WhereIsNull(string left)
        {
            return _from.WhereIsNull(left);
        }

        /// <summary>
        /// Sets the where clause for column check of not null value;
        /// After this method is called, the SqlBuilder is in sql Where state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="left"></param>
        /// <returns></returns>
        public ISqlWhereAndOr WhereIsNotNull(string left)
        {
            return _from.WhereIsNotNull(left);
        }

        /// <summary>
        /// Sets the where clause with condition to check the existence of the subquery.
        /// After this method is called, the SqlBuilder is in sql Where state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="sqlBuilder"></param>
        /// <returns></returns>
        public ISqlWhereAndOr WhereExists(ISqlBuilder sqlBuilder)
        {
            return _from.WhereExists(sqlBuilder);
        }

        /// <summary>
        /// Sets the where clause with condition to check the non-existence of the subquery.
        /// After this method is called, the SqlBuilder is in sql Where state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="sqlBuilder"></param>
        /// <returns></returns>
        public ISqlWhereAndOr WhereNotExists(ISqlBuilder sqlBuilder)
        {
            return _from.WhereNotExists(sqlBuilder);
        }

        /// <summary>
        /// Remove a predified where condition from the where clause.
        /// </summary>
        /// <param name="whereName">The predefined where condition name</param>
        /// <returns></returns>
        public bool RemoveWhere(string whereName)
        {
            // Returns the helper's result, which reports whether the named condition was removed.
            return _from.RemoveWhere(whereName);
        }

        /// <summary>
        /// Remove all the where conditions in the statement.
        /// </summary>
        /// <returns></returns>
        public bool RemoveWhere()
        {
            // Clears every where condition through the helper and returns its result.
            return _from.RemoveWhere();
        }
        #endregion

        #region Group By clauses
        /// <summary>
        /// Sets the group by clause.
        /// After this method is called, the SqlBuilder is in sql NotDefine state.
        /// In this state one can call methods in Having or OrderBy to continue building the query.
        /// </summary>
        /// <param name="groupExpressions">The column expressions to be used in the group by statement</param>
        /// <returns></returns>
        public ISqlGroupBuilder GroupBy(params string[] groupExpressions)
        {
            // With one string argument, the GroupBy(string) overload is chosen, not this params
            // overload.
            return _from.GroupBy(groupExpressions);
        }

        /// <summary>
        /// Sets the raw sql statement as a group clause.
        /// After this method is called, the SqlBuilder is in sql NotDefine state.
        /// In this state one can call methods in Having or OrderBy to continue building the query.
        /// </summary>
        /// <param name="groupClause">The raw statement to be used in the group by clause</param>
        /// <returns></returns>
        public ISqlGroupBuilder GroupBy(string groupClause)
        {
            // The raw group text is forwarded unchanged.
            return _from.GroupBy(groupClause);
        }

        /// <summary>
        /// Sets the condition for the existing where clause.
        /// After this method is called, the SqlBuilder is in sql NotDefine state.
        /// In this state one can call methods in Having or OrderBy to continue building the query.
        /// </summary>
        /// <returns></returns>
        public ISqlGroupBuilder AsGroupBy()
        {
            return _from.AsGroupBy();
        }
        #endregion

        #region Having clauses
        /// <summary>
        /// Sets the having clause using a literal.
        /// After this method is called, the SqlBuilder is in sql Having state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="left">The column for the left part of the conditions</param>
        /// <param name="value">The literal value to be used for the right part of the condition</param>
        /// <returns></returns>
        public ISqlHavingAndOr HavingValue(string left, object value)
        {
            // Having calls return ISqlHavingAndOr from the helper and write to the shared Having
            // collection.
            return _from.HavingValue(left, value);
        }

        /// <summary>
        /// Sets the having clause using a literal.
        /// After this method is called, the SqlBuilder is in sql Having state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="left">The column for the left part of the conditions</param>
        /// <param name="sqlOperator">The binary operator</param>
        /// <param name="value">The literal value to be used for the right part of the condition</param>
        /// <returns></returns>
        public ISqlHavingAndOr HavingValue(string left, SqlBinaryOperator sqlOperator, object value)
        {
            return _from.HavingValue(left, sqlOperator, value);
        }

        /// <summary>
        /// Sets the having clause using a parameter.
        /// After this method is called, the SqlBuilder is in sql Having state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="left">The column for the left part of the conditions</param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public ISqlHavingAndOr Having(string left, ISqlParameter parameter)
        {
            return _from.Having(left, parameter);
        }

        /// <summary>
        /// Sets the having clause using binary operator between string and ISqlParameter.
        /// After this method is called, the SqlBuilder is in sql Having state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="left">The column for the left part of the conditions</param>
        /// <param name="sqlOperator"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
        {
            return _from.Having(left, sqlOperator, parameter);
        }

        /// <summary>
        /// Sets the having clause using binary operator between two strings.
        /// After this method is called, the SqlBuilder is in sql Having state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="left">The column for the left part of the conditions</param>
        /// <param name="right">The column for the right part of the conditions</param>
        /// <returns></returns>
        public ISqlHavingAndOr Having(string left, string right)
        {
            return _from.Having(left, right);
        }

        /// <summary>
        /// Sets the having clause using binary operator between two strings.
        /// After this method is called, the SqlBuilder is in sql Having state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="left">The column for the left part of the conditions</param>
        /// <param name="sqlOperator"></param>
        /// <param name="right">The column for the right part of the conditions</param>
        /// <returns></returns>
        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, string right)
        {
            return _from.Having(left, sqlOperator, right);
        }

        /// <summary>
        /// Sets the having clause using in subquery.
        /// After this method is called, the SqlBuilder is in sql Having state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="left">The column for the left part of the conditions</param>
        /// <param name="sqlBuilder">The sqlbuilder to be used as the right part of the condition</param>
        /// <returns></returns>
        public ISqlHavingAndOr Having(string left, ISqlBuilder sqlBuilder)
        {
            return _from.Having(left, sqlBuilder);
        }

        /// <summary>
        /// Sets the having clause using binary operator between column and sqlbuilder.
        /// After this method is called, the SqlBuilder is in sql Having state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="left">The column for the left part of the conditions</param>
        /// <param name="sqlOperator">The binary operator</param>
        /// <param name="sqlBuilder">The sqlbuilder to be used as the right part of the condition</param>
        /// <returns></returns>
        public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
        {
            return _from.Having(left, sqlOperator, sqlBuilder);
        }

        /// <summary>
        /// Sets a new having condition.
        /// After this method is called, the SqlBuilder is in sql Having state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="condition">The having condition</param>
        /// <returns></returns>
        public ISqlHavingAndOr Having(ISqlHavingCondition condition)
        {
            return _from.Having(condition);
        }

        /// <summary>
        /// Sets the raw text in having condition.
        /// After this method is called, the SqlBuilder is in sql Having state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="havingClause">The text to be used in the having condition</param>
        /// <param name="parameters">The parameters used in the raw sql text</param>
        /// <returns></returns>
        public ISqlHavingAndOr HavingRaw(string havingClause, params ISqlParameter[] parameters)
        {
            return _from.HavingRaw(havingClause, parameters);
        }

        /// <summary>
        /// Sets a predefined having condition with name.
        /// After this method is called, the SqlBuilder is in sql Having state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="condition">The having condition</param>
        /// <param name="havingName">The having condition name</param>
        /// <returns></returns>
        public ISqlHavingAndOr Having(ISqlHavingCondition condition, string havingName)
        {
            return _from.Having(condition, havingName);
        }

        /// <summary>
        /// Sets a raw sql statement having condition with name.
        /// After this method is called, the SqlBuilder is in sql Having state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <param name="havingClause">The raw sql text</param>
        /// <param name="havingName">The having condition name</param>
        /// <param name="parameters">The parameters used in the raw sql text</param>
        /// <returns></returns>
        public ISqlHavingAndOr HavingRaw(string havingClause, string havingName, params ISqlParameter[] parameters)
        {
            return _from.HavingRaw(havingClause, havingName, parameters);
        }

        /// <summary>
        /// Sets condition for the existing having clause.
        /// After this method is called, the SqlBuilder is in sql Having state.
        /// In this state one can call ando or or methods to specify more than one column and or clauses.
        /// </summary>
        /// <returns></returns>
        public ISqlHavingAndOr AsHaving()
        {
            return _from.AsHaving();
        }
        #endregion

        #region Order By clauses

        /// <summary>
        /// Sets the order by clause with ascending condition.
        /// After this method is called, the SqlBuilder is in sql NotDefine state.
        /// In this state one can call methods in ThenBy to continue ordering
        /// </summary>
        /// <param name="orderExpressions">The column expressions to be used in the order by statement</param>
        /// <returns></returns>
        public ISqlOrderThenBuilder OrderByAscending(params string[] orderExpressions)
        {
            // Ordering calls write to the shared OrderBy collection and return a then-builder.
            return _from.OrderByAscending(orderExpressions);
        }

        /// <summary>
        /// Sets the order by clause with descending condition.
        /// After this method is called, the SqlBuilder is in sql NotDefine state.
        /// In this state one can call methods in ThenBy to continue ordering
        /// </summary>
        /// <param name="orderExpressions">The column expressions to be used in the order by statement</param>
        /// <returns></returns>
        public ISqlOrderThenBuilder OrderByDescending(params string[] orderExpressions)
        {
            return _from.OrderByDescending(orderExpressions);
        }

        /// <summary>
        /// Sets the raw sql statement as an order clause.
        /// After this method is called, the SqlBuilder is in sql NotDefine state.
        /// In this state one can call methods in ThenBy to continue ordering
        /// </summary>
        /// <param name="orderClause">The raw statement to be used in the order by clause</param>
        /// <returns></returns>
        public ISqlOrderThenBuilder OrderByRaw(string orderClause)
        {
            return _from.OrderByRaw(orderClause);
        }

        /// <summary>
        /// Sets the raw sql statement as an order clause with alias of the raw statement.
        /// After this method is called, the SqlBuilder is in sql NotDefine state.
        /// In this state one can call methods in ThenBy to continue ordering
        /// </summary>
        /// <param name="orderClause">The raw statement to be used in the order by clause</param>
        /// <param name="alias">The alias of the built order by clause</param>
        /// <returns></returns>
        public ISqlOrderThenBuilder OrderByRaw(string orderClause, string alias)
        {
            return _from.OrderByRaw(orderClause, alias);
        }

        /// <summary>
        /// Sets the condition for the existing where clause.
        /// After this method is called, the SqlBuilder is in sql NotDefine state.
        /// In this state one can call methods in ThenBy to continue ordering
        /// </summary>
        /// <returns></returns>
        public ISqlOrderThenBuilder AsOrderBy()
        {
            return _from.AsOrderBy();
        }
        #endregion

        #region Additional from methods

        /// <summary>
        /// Sets a flag and nothing in this builder clears it, so a builder stays distinct once this
        /// is called (a clone copies the flag with the statement).
        /// </summary>
        public ISqlBuilder Distinct()
        {
            _statement.IsDistinct = true;
            return this;
        }

        /// <summary>
        /// Overwrites any earlier Take, including one set by Page, and leaves Skip unchanged. A Top
        /// call after Page keeps the page offset.
        /// </summary>
        public ISqlBuilder Top(int count)
        {
            _statement.Take = count;
            return this;
        }

        /// <summary>
        /// Page numbers start at 1. For example, page 3 with count 10 gives Take 10 and Skip 20,
        /// and page 1 gives Skip 0.
        /// </summary>
        public ISqlBuilder Page(int page, int count)
        {
            // Take is assigned even when count is negative, so a negative count is stored as-is.
            _statement.Take = count;

            // A negative count sets Skip to -1 instead of computing an offset.
            if (count < 0)
            {
                // -1 is the value this builder uses for the negative-count case. Take still holds
                // the negative count.
                _statement.Skip = -1;
            }
            else
            {
                // Page 0 or below gives a negative offset: page 0 with count 10 gives -10. Count 0
                // always gives 0. In an unchecked context, very large page and count values wrap
                // instead of throwing.
                _statement.Skip = (page - 1)*count;
            }

            return this;
        }
        #endregion

        /// <summary>
        /// The copy keeps this builder's Name and gets its own helper bound to the cloned
        /// statement.
        /// </summary>
        public override ISqlBuilder Clone()
        {
            // How deeply nested elements and parameters are copied depends on the statement's
            // Clone.
            return new SqlQueryBuilder(Name, (SelectBuildStatement) _statement.Clone());
        }
    }
}
