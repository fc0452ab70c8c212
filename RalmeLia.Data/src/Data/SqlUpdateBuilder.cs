/*
 * Builds an UPDATE statement by collecting its parts in one UpdateBuildStatement. Target tables
 * and SET entries go straight into that statement. Each SET entry is tagged with how its right
 * side should be read: a value, a parameter, a clause, a nested statement, or raw text. All FROM,
 * JOIN, WHERE, GROUP BY, HAVING and ORDER BY calls are forwarded to an inner SqlFromBuilder. That
 * builder was created over the statement's own From, Join and Where collections, so it writes into
 * the same object this class exposes through Statement. Most mutators return this for chaining,
 * but the forwarded calls return the inner builder's interfaces instead.
 */
namespace RalmeLia.Data;

/// <summary>
/// Represents a SQL Update statement builder.
/// </summary>
public class SqlUpdateBuilder : SqlBuilderBase, ISqlUpdateBuilder
{
    /// <summary>
    /// Holds every part this builder collects. It is readonly and is never replaced, so the inner
    /// from builder and Statement always refer to this one object.
    /// </summary>
    private readonly UpdateBuildStatement _statement;
    /// <summary>
    /// Receives every forwarded FROM, JOIN, WHERE, GROUP BY, HAVING and ORDER BY call. Its state
    /// determines HasWhere, HasJoin and HasOn, and it contributes to HasTable.
    /// </summary>
    private readonly ISqlFromBuilder _from;
    /// <summary>
    /// Initializes a new instance of the <see cref="SqlUpdateBuilder"/> class.
    /// </summary>
    /// <param name="name"></param>
    public SqlUpdateBuilder(string name = "")
        : this(name, new UpdateBuildStatement())
    {
    }
    /// <summary>
    /// The public constructor passes a new statement here, while Clone passes a cloned one. Either
    /// way, the from builder is wired to whichever statement instance is supplied.
    /// </summary>
    private SqlUpdateBuilder(string name, UpdateBuildStatement statement)
       : base(name)
    {
        _statement = statement;
        // This must follow the assignment above because it reads _statement's collections. The
        // three trailing arguments are passed as null exactly as written.
        _from = new SqlFromBuilder(this, _statement.From,
            _statement.Join, _statement.Where, null, null, null);
    }

    /// <summary>
    /// Gets the type of the sql.
    /// </summary>
    /// <value>The type of the sql.</value>
    public override SqlStatementType SqlType => SqlStatementType.Update;
    /// <summary>
    /// Exposes the collected statement to internal code. Set(column, ISqlBuilder) reads another
    /// builder's parameters and statement through this member.
    /// </summary>
    internal override SqlBuildStatement Statement => _statement;

    /// <summary>
    /// Updates the specified table.
    /// </summary>
    /// <param name="table">The name of table to update.</param>
    /// <returns>
    /// An instance of the <see cref="ISqlUpdateBuilder"/> interface
    /// that can be used to continue creating the sql statement and query.
    /// </returns>
    public ISqlUpdateBuilder Update(string table)
    {
        // Delegates with a null schema, so the table is recorded without one.
        return Update(table, null);
    }

    /// <summary>
    /// Updates the specified table.
    /// </summary>
    /// <param name="table">The name of table to update.</param>
    /// <param name="schema">The name of schema containing <paramref name="table" />.</param>
    /// <returns>
    /// An instance of the <see cref="ISqlUpdateBuilder"/> interface
    /// that can be used to continue creating the sql statement and query.
    /// </returns>
    public ISqlUpdateBuilder Update(string table, string schema)
    {
        // Each call appends another table with a null alias; nothing checks for duplicates. For
        // example, calling Update("a") twice records two entries for "a".
        _statement.Table.Add(new TableElement(schema, table, null));
        return this;
    }

    /// <summary>
    /// Stores the value as given on the SetColumnElement, tagged Value. No parameter is added to
    /// the statement here, unlike the ISqlParameter overload.
    /// </summary>
    public ISqlUpdateBuilder SetValue(string columnName, object? value)
    {
        _statement.Columns.Add(new SetColumnElement(columnName, value, SqlRightType.Value));
        return this;
    }

    public ISqlUpdateBuilder Set(string columnName, ISqlParameter parameter)
    {
        // The parameter is added to the statement's parameter collection before the column entry
        // that refers to it.
        _statement.AddParameters(parameter);
        _statement.Columns.Add(new SetColumnElement(columnName, parameter, SqlRightType.Parameter));
        return this;
    }

    /// <summary>
    /// The clause text is stored unchanged and tagged Clause. No parameters are registered, so any
    /// placeholders inside it are not tracked by this statement.
    /// </summary>
    public ISqlUpdateBuilder Set(string columnName, string clause)
    {
        _statement.Columns.Add(new SetColumnElement(columnName, clause, SqlRightType.Clause));
        return this;
    }

    public ISqlUpdateBuilder Set(string columnName, ISqlBuilder queryBuilder)
    {
        // The cast throws InvalidCastException if queryBuilder is an ISqlBuilder that does not
        // derive from SqlBuilderBase. This happens before anything is added, so a failed call
        // leaves the statement unchanged.
        var builder = (SqlBuilderBase)queryBuilder;
        // The inner builder's statement is stored by reference, so changes made to that builder
        // later still show up in this update. Its parameters are copied into this statement.
        _statement.AddParameters(builder.Statement.Parameters);
        _statement.Columns.Add(new SetColumnElement(columnName, builder.Statement, SqlRightType.Statement));
        return this;
    }

    /// <summary>
    /// Adds the text as a RawElement with an empty second argument. It sits in the same Columns
    /// list as the SetColumnElement entries, so call order is preserved.
    /// </summary>
    public ISqlUpdateBuilder SetRaw(string setRaw)
    {
        _statement.Columns.Add(new RawElement(setRaw, ""));
        return this;
    }

    /// <summary>
    /// True if Update registered a target table or if a FROM table was added through the inner
    /// builder. An update that only has a FROM table therefore also reports true.
    /// </summary>
    public bool HasTable => _statement.Table.Count > 0 || _from.HasTable;

    /// <summary>
    /// Returns the inner builder rather than this one. Chained calls after From continue on
    /// ISqlFromBuilder, but they still modify this update's statement.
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

    public ISqlFromBuilder From(ISqlBuilder sqlBuilder, string alias)
    {
        return _from.From(sqlBuilder, alias);
    }

    public ISqlFromBuilder FromRaw(string fromClause)
    {
        return _from.FromRaw(fromClause);
    }
    /// <summary>
    /// The alias lookup is answered entirely by the inner builder. Target tables added with Update
    /// have a null alias and are not part of its data.
    /// </summary>
    public string GetTableAlias(string tableName)
    {
        return _from.GetTableAlias(tableName);

    }
    public ISqlFromBuilder FromRaw(string fromClause, string? builderAlias)
    {
        return _from.FromRaw(fromClause, builderAlias);
    }

    /// <summary>
    /// Join calls, like the INNER, LEFT, RIGHT and FULL variants below, go to the inner builder,
    /// which records them in the statement's Join collection passed in at construction.
    /// </summary>
    public ISqlJoinOnBuilder Join(string table)
    {
        return _from.Join(table);
    }

    public ISqlJoinOnBuilder Join(string table, string alias)
    {
        return _from.Join(table, alias);
    }

    public ISqlJoinOnBuilder Join(string table, string alias, string schema)
    {
        return _from.Join(table, alias, schema);
    }

    public ISqlJoinOnBuilder JoinRaw(string joinClause)
    {
        return _from.JoinRaw(joinClause);
    }

    public ISqlJoinOnBuilder Join(ISqlBuilder sqlBuilder, string alias)
    {
        return _from.Join(sqlBuilder, alias);
    }

    public ISqlJoinOnBuilder InnerJoin(string table)
    {
        return _from.InnerJoin(table);
    }

    public ISqlJoinOnBuilder InnerJoin(string table, string alias)
    {
        return _from.InnerJoin(table, alias);
    }

    public ISqlJoinOnBuilder InnerJoin(string table, string alias, string schema)
    {
        return _from.InnerJoin(table, alias, schema);
    }

    public ISqlJoinOnBuilder InnerJoinRaw(string joinClause)
    {
        return _from.InnerJoinRaw(joinClause);
    }

    public ISqlJoinOnBuilder InnerJoin(ISqlBuilder sqlBuilder, string alias)
    {
        return _from.InnerJoin(sqlBuilder, alias);
    }

    public ISqlJoinOnBuilder LeftJoin(string table)
    {
        return _from.LeftJoin(table);
    }

    public ISqlJoinOnBuilder LeftJoin(string table, string alias)
    {
        return _from.LeftJoin(table, alias);
    }

    public ISqlJoinOnBuilder LeftJoin(string table, string alias, string schema)
    {
        return _from.LeftJoin(table, alias, schema);
    }

    public ISqlJoinOnBuilder LeftJoinRaw(string joinClause)
    {
        return _from.LeftJoinRaw(joinClause);
    }

    public ISqlJoinOnBuilder LeftJoin(ISqlBuilder sqlBuilder, string alias)
    {
        return _from.LeftJoin(sqlBuilder, alias);
    }

    public ISqlJoinOnBuilder RightJoin(string table)
    {
        return _from.RightJoin(table);
    }

    public ISqlJoinOnBuilder RightJoin(string table, string alias)
    {
        return _from.RightJoin(table, alias);
    }

    public ISqlJoinOnBuilder RightJoin(string table, string alias, string schema)
    {
        return _from.RightJoin(table, alias, schema);
    }

    public ISqlJoinOnBuilder RightJoinRaw(string joinClause)
    {
        return _from.RightJoinRaw(joinClause);
    }

    public ISqlJoinOnBuilder RightJoin(ISqlBuilder sqlBuilder, string alias)
    {
        return _from.RightJoin(sqlBuilder, alias);
    }

    public ISqlJoinOnBuilder FullJoin(string table)
    {
        return _from.FullJoin(table);
    }

    public ISqlJoinOnBuilder FullJoin(string table, string alias)
    {
        return _from.FullJoin(table, alias);
    }

    public ISqlJoinOnBuilder FullJoin(string table, string alias, string schema)
    {
        return _from.FullJoin(table, alias, schema);
    }

    public ISqlJoinOnBuilder FullJoinRaw(string joinClause)
    {
        return _from.FullJoinRaw(joinClause);
    }

    public ISqlJoinOnBuilder FullJoin(ISqlBuilder sqlBuilder, string alias)
    {
        return _from.FullJoin(sqlBuilder, alias);
    }
    /// <summary>
    /// Returns a nullable join type from the inner builder's join data.
    /// </summary>
    public SqlJoinType? GetJoinType(string tableName)
    {
        return _from.GetJoinType( tableName);

    }

    /// <summary>
    /// The builderAlias overloads for raw joins are passed through unchanged to the matching inner
    /// methods.
    /// </summary>
    public ISqlJoinOnBuilder JoinRaw(string joinClause, string builderAlias)
    {
        return _from.JoinRaw(joinClause, builderAlias);
    }

    public ISqlJoinOnBuilder InnerJoinRaw(string joinClause, string builderAlias)
    {
        return _from.InnerJoinRaw(joinClause, builderAlias);
    }

    public ISqlJoinOnBuilder LeftJoinRaw(string joinClause, string builderAlias)
    {
        return _from.LeftJoinRaw(joinClause, builderAlias);
    }

    public ISqlJoinOnBuilder RightJoinRaw(string joinClause, string builderAlias)
    {
        return _from.RightJoinRaw(joinClause, builderAlias);
    }

    public ISqlJoinOnBuilder FullJoinRaw(string joinClause, string builderAlias)
    {
        return _from.FullJoinRaw(joinClause, builderAlias);
    }
    /// <summary>
    /// Forwards to the inner builder and returns its join condition interface.
    /// </summary>
    public ISqlJoinOnAndOr AsJoin()
    {
        return _from.AsJoin();
    }


    /// <summary>
    /// HasWhere, HasJoin and HasOn report only the inner builder's state. This class keeps no
    /// separate flags.
    /// </summary>
    public bool HasWhere => _from.HasWhere;

    public bool HasJoin => _from.HasJoin;

    public bool HasOn => _from.HasOn;

    /// <summary>
    /// Every Where overload goes to the inner builder, which writes into the statement's Where
    /// collection that was handed over at construction.
    /// </summary>
    public ISqlWhereAndOr Where(string left, ISqlParameter parameter)
    {
        return _from.Where(left, parameter);
    }

    public ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
    {
        return _from.Where(left, sqlOperator, parameter);
    }

    public ISqlWhereAndOr Where(string left, string right)
    {
        return _from.Where(left, right);
    }

    public ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, string right)
    {
        return _from.Where(left, sqlOperator, right);
    }

    public ISqlWhereAndOr Where(string left, ISqlBuilder sqlBuilder)
    {
        return _from.Where(left, sqlBuilder);
    }

    public ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
    {
        return _from.Where(left, sqlOperator, sqlBuilder);
    }

    public ISqlWhereAndOr Where(ISqlWhereCondition condition)
    {
        return _from.Where(condition);
    }

    /// <summary>
    /// The raw clause and its parameters go to the inner builder together. Registering those
    /// parameters is left to that call; this class adds nothing itself.
    /// </summary>
    public ISqlWhereAndOr WhereRaw(string? whereClause, params ISqlParameter[] parameters)
    {
        return _from.WhereRaw(whereClause, parameters);
    }

    public ISqlWhereAndOr WhereValue(string left, object value)
    {
        return _from.WhereValue(left, value);
    }

    public ISqlWhereAndOr WhereValue(string left, SqlBinaryOperator sqlOperator, object value)
    {
        return _from.WhereValue(left, sqlOperator, value);
    }

    /// <summary>
    /// Names a condition so that RemoveWhere(whereName) can later target it.
    /// </summary>
    public ISqlWhereAndOr Where(ISqlWhereCondition condition, string whereName)
    {
        return _from.Where(condition, whereName);
    }

    public ISqlWhereAndOr WhereRaw(string? whereClause, string whereName, params ISqlParameter[] parameters)
    {
        return _from.WhereRaw(whereClause, whereName, parameters);
    }

    public ISqlWhereAndOr AsWhere()
    {
        return _from.AsWhere();
    }

    public ISqlWhereAndOr WhereIsNull(string left)
    {
        return _from.WhereIsNull(left);
    }

    public ISqlWhereAndOr WhereIsNotNull(string left)
    {
        return _from.WhereIsNotNull(left);
    }

    public ISqlWhereAndOr WhereExists(ISqlBuilder sqlBuilder)
    {
        return _from.WhereExists(sqlBuilder);
    }

    public ISqlWhereAndOr WhereNotExists(ISqlBuilder sqlBuilder)
    {
        return _from.WhereNotExists(sqlBuilder);
    }

    /// <summary>
    /// The result reports whatever the inner builder returns for the removal.
    /// </summary>
    public bool RemoveWhere()
    {
        return _from.RemoveWhere();
    }

    public bool RemoveWhere(string whereName)
    {
        return _from.RemoveWhere(whereName);
    }

    /// <summary>
    /// GROUP BY calls are handled by the inner builder. Which collection receives them is decided
    /// there, not by anything this constructor passes.
    /// </summary>
    public ISqlGroupBuilder GroupBy(params string[] groupExpressions)
    {
        return _from.GroupBy(groupExpressions);
    }

    public ISqlGroupBuilder GroupBy(string groupClause)
    {
        return _from.GroupBy(groupClause);
    }

    public ISqlGroupBuilder AsGroupBy()
    {
        return _from.AsGroupBy();
    }

    /// <summary>
    /// The Having overloads mirror the Where overloads and are likewise handled entirely by the
    /// inner builder.
    /// </summary>
    public ISqlHavingAndOr HavingValue(string left, object value)
    {
        return _from.HavingValue(left, value);
    }

    public ISqlHavingAndOr HavingValue(string left, SqlBinaryOperator sqlOperator, object value)
    {
        return _from.HavingValue(left, sqlOperator, value);
    }

    public ISqlHavingAndOr Having(string left, ISqlParameter parameter)
    {
        return _from.Having(left, parameter);
    }

    public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
    {
        return _from.Having(left, sqlOperator, parameter);
    }

    public ISqlHavingAndOr Having(string left, string right)
    {
        return _from.Having(left, right);
    }

    public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, string right)
    {
        return _from.Having(left, sqlOperator, right);
    }

    public ISqlHavingAndOr Having(string left, ISqlBuilder sqlBuilder)
    {
        return _from.Having(left, sqlBuilder);
    }

    public ISqlHavingAndOr Having(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
    {
        return _from.Having(left, sqlOperator, sqlBuilder);
    }

    public ISqlHavingAndOr Having(ISqlHavingCondition condition)
    {
        return _from.Having(condition);
    }

    public ISqlHavingAndOr HavingRaw(string? havingClause, params ISqlParameter[] parameters)
    {
        return _from.HavingRaw(havingClause, parameters);
    }

    public ISqlHavingAndOr Having(ISqlHavingCondition condition, string havingName)
    {
        return _from.Having(condition, havingName);
    }

    public ISqlHavingAndOr HavingRaw(string? havingClause, string havingName, params ISqlParameter[] parameters)
    {
        return _from.HavingRaw(havingClause, havingName, parameters);
    }

    public ISqlHavingAndOr AsHaving()
    {
        return _from.AsHaving();
    }
    /// <summary>
    /// The ORDER BY methods return the inner builder's ordering interface.
    /// </summary>
    public ISqlOrderThenBuilder OrderByAscending(params string[] orderExpressions)
    {
        return _from.OrderByAscending(orderExpressions);
    }

    public ISqlOrderThenBuilder OrderByDescending(params string[] orderExpressions)
    {
        return _from.OrderByDescending(orderExpressions);
    }

    public ISqlOrderThenBuilder OrderByRaw(string orderClause)
    {
        return _from.OrderByRaw(orderClause);
    }

    public ISqlOrderThenBuilder OrderByRaw(string orderClause, string alias)
    {
        return _from.OrderByRaw(orderClause, alias);
    }


    public ISqlOrderThenBuilder AsOrderBy()
    {
        return _from.AsOrderBy();
    }

    /// <summary>
    /// Wraps a clone of the statement in a new builder with the same Name. The private constructor
    /// builds a fresh from builder over the clone's collections, so later calls on the copy go to
    /// the cloned statement rather than this one.
    /// </summary>
    public override ISqlBuilder Clone()
    {
        return new SqlUpdateBuilder(Name, (UpdateBuildStatement)_statement.Clone());
    }
}
