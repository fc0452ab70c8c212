/*
 * Static entry points for building SQL statements and conditions. Each Insert, Delete, Update and
 * Select overload creates a new statement builder named with a fresh GUID string, makes the first
 * call on it and returns it through its interface. Each condition helper creates one WHERE, HAVING
 * or join condition. It converts the public SqlBinaryOperator to SqlOperator through
 * SqlOperatorConverter, or passes a SqlOperator directly, and tags the right side as Value,
 * Parameter, Clause or Statement before handing everything to the condition's Create. Each
 * Embedded helper builds its condition like its plain counterpart, but passes true to the
 * condition constructor where the plain one passes false. The Parameter helpers build
 * SqlBuilderParameter objects whose placeholder text comes from SQL_PLACEHOLD_FORMAT.
 */
using System;
using System.Linq;
using System.Data;

namespace RalmeLia.Data;

public class SqlBuilder
{
    /// <summary>
    /// Format for parameter placeholder text: {0} is the prefix and {1} is the parameter name. With
    /// prefix "" and name "id" it yields __P_P_H_S__prefix___name_id__P_P_H_E__, so two parameters
    /// with the same name and prefix get identical placeholders.
    /// </summary>
    internal const string SQL_PLACEHOLD_FORMAT = "__P_P_H_S__prefix_{0}__name_{1}__P_P_H_E__";

    /// <summary>
    /// The table-only overloads of Insert, Delete and Update pass an empty schema string on
    /// unchanged; any default schema handling happens inside the builder, not here.
    /// </summary>
    public static ISqlInsertBuilder Insert(string table)
    {
        return Insert(table, "");
    }

    public static ISqlInsertBuilder Insert(string table, string schema)
    {
        // The GUID string becomes the builder's Name, so builders created by these helpers do not
        // share names with each other.
        var sqlBuilder = new SqlInsertBuilder(Guid.NewGuid().ToString());
        sqlBuilder.Insert(table, schema);
        return sqlBuilder;
    }

    public static ISqlDeleteBuilder Delete(string table)
    {
        return Delete(table, "");
    }

    /// <summary>
    /// Delete and Update follow the same steps as Insert: create a GUID-named builder, make its
    /// first call with table and schema, and return it.
    /// </summary>
    public static ISqlDeleteBuilder Delete(string table, string schema)
    {
        var sqlBuilder = new SqlDeleteBuilder(Guid.NewGuid().ToString());
        sqlBuilder.Delete(table, schema);
        return sqlBuilder;
    }

    public static ISqlUpdateBuilder Update(string table)
    {
        return Update(table, "");
    }

    public static ISqlUpdateBuilder Update(string table, string schema)
    {
        var sqlBuilder = new SqlUpdateBuilder(Guid.NewGuid().ToString());
        sqlBuilder.Update(table, schema);
        return sqlBuilder;
    }

    /// <summary>
    /// The alias defaults to an empty string and is passed through unchanged along with the single
    /// column.
    /// </summary>
    public static ISqlQueryBuilder Select(string column, string alias = "")
    {
        var sqlBuilder = new SqlQueryBuilder(Guid.NewGuid().ToString());
        sqlBuilder.Select(column, alias);
        return sqlBuilder;
    }

    public static ISqlQueryBuilder Select(string[] columns)
    {
        var sqlBuilder = new SqlQueryBuilder(Guid.NewGuid().ToString());
        sqlBuilder.Select(columns);
        return sqlBuilder;
    }

    /// <summary>
    /// Because parameters is params, a call with no parameters hands an empty array to SelectRaw,
    /// not null; selectRaw itself goes in as given.
    /// </summary>
    public static ISqlQueryBuilder SelectRaw(string selectRaw, params ISqlParameter[] parameters)
    {
        var sqlBuilder = new SqlQueryBuilder(Guid.NewGuid().ToString());
        sqlBuilder.SelectRaw(selectRaw, parameters);
        return sqlBuilder;
    }

    /// <summary>
    /// The given builder object is passed on to the new query builder's Select together with the
    /// alias.
    /// </summary>
    public static ISqlQueryBuilder Select(ISqlBuilder sqlBuilder, string alias = "")
    {
        var sqlQueryBuilder = new SqlQueryBuilder(Guid.NewGuid().ToString());
        sqlQueryBuilder.Select(sqlBuilder, alias);
        return sqlQueryBuilder;
    }

    /// <summary>
    /// Both public overloads reach the internal three-argument overload with an empty prefix, so
    /// outside callers cannot set a prefix. For example, Parameter&lt;int&gt;("id") becomes
    /// Parameter(typeof(int), "id", "").
    /// </summary>
    public static ISqlParameter Parameter<TType>(string name = "")
    {
        return Parameter(typeof(TType), name, "");
    }

    public static ISqlParameter Parameter(Type type, string name = "")
    {
        return Parameter(type, name, "");
    }

    /// <summary>
    /// Inside the assembly, a two-argument call such as Parameter(type, "x") resolves to the public
    /// overload above, because it needs fewer defaulted arguments. Only calls that supply a prefix
    /// land here.
    /// </summary>
    internal static ISqlParameter Parameter(Type type, string name = "", string prefix = "")
    {
        return Parameter(name, type, ParameterDirection.Input, prefix);
    }

    /// <summary>
    /// The direction is Input unless an internal caller passes another one. The name is stored as
    /// the parameter's name and is also embedded in its placeholder.
    /// </summary>
    internal static ISqlParameter Parameter(string name, Type type, ParameterDirection direction, string prefix = "")
    {
        // Braces in the name or prefix cause no format error, because they are arguments to
        // string.Format and not part of the format string.
        var placehold = string.Format(SQL_PLACEHOLD_FORMAT, prefix, name);
        return new SqlBuilderParameter(placehold, name, type, direction);
    }

    #region EmbeddedWhere

    public static ISqlWhereCondition EmbeddedWhereValue(string left, object value)
    {
        return EmbeddedWhereValue(left, SqlBinaryOperator.Equals, value);
    }

    /// <summary>
    /// The value goes to Create tagged SqlRightType.Value, unlike the string overloads, which tag
    /// their right side as Clause. A null value is passed on as it is.
    /// </summary>
    public static ISqlWhereCondition EmbeddedWhereValue(string left, SqlBinaryOperator sqlOperator, object value)
    {
        var condition = new SqlWhereCondition(true);

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), value, SqlRightType.Value);
    }

    public static ISqlWhereCondition EmbeddedWhere(string left, ISqlParameter parameter)
    {
        return EmbeddedWhere(left, SqlBinaryOperator.Equals, parameter);
    }

    /// <summary>
    /// The parameter object itself is handed to Create, tagged SqlRightType.Parameter.
    /// </summary>
    public static ISqlWhereCondition EmbeddedWhere(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
    {
        var condition = new SqlWhereCondition(true);

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), parameter, SqlRightType.Parameter);
    }

    public static ISqlWhereCondition EmbeddedWhere(string left, string right)
    {
        return EmbeddedWhere(left, SqlBinaryOperator.Equals, right);
    }

    /// <summary>
    /// A string argument always selects this overload, so a string meant as a value must go through
    /// EmbeddedWhereValue to be tagged Value instead of Clause.
    /// </summary>
    public static ISqlWhereCondition EmbeddedWhere(string left, SqlBinaryOperator sqlOperator, string right)
    {
        var condition = new SqlWhereCondition(true);

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), right, SqlRightType.Clause);
    }

    public static ISqlWhereCondition EmbeddedWhere(string left, ISqlBuilder sqlBuilder)
    {
        return EmbeddedWhere(left, SqlBinaryOperator.Equals, sqlBuilder);
    }

    public static ISqlWhereCondition EmbeddedWhere(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
    {
        return EmbeddedWhere(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), sqlBuilder);
    }

    /// <summary>
    /// This private overload takes SqlOperator directly, so the Exists helpers can pass
    /// SqlOperator.Exists and NotExists without going through SqlOperatorConverter.
    /// </summary>
    static ISqlWhereCondition EmbeddedWhere(string left, SqlOperator sqlOperator, ISqlBuilder sqlBuilder)
    {
        var condition = new SqlWhereCondition(true);
        // The cast needs an object derived from SqlBuilderBase. Another ISqlBuilder, such as a
        // SqlBuilderComb wrapper, throws InvalidCastException here, and a null argument passes the
        // cast but fails on builder.Statement with NullReferenceException.
        var builder = (SqlBuilderBase)sqlBuilder;

        // The inner builder's Statement becomes the right side, and its parameters, read from
        // Statement.Parameters through BuilderParameters, are handed to Create with it.
        return condition.Create(left, sqlOperator, builder.Statement, SqlRightType.Statement, builder.BuilderParameters);
    }

    public static ISqlWhereCondition EmbeddedWhereRaw(string clause, params ISqlParameter[] parameters)
    {
        return EmbeddedWhereRaw(clause, "", parameters);
    }

    /// <summary>
    /// whereName goes to Create as the last argument; the shorter overload supplies an empty
    /// string.
    /// </summary>
    public static ISqlWhereCondition EmbeddedWhereRaw(string clause, string whereName, params ISqlParameter[] parameters)
    {
        var condition = new SqlWhereCondition(true);

        return condition.Create(clause, parameters, whereName);
    }

    /// <summary>
    /// IS NULL is built as the Is operator with the text "null" tagged Clause, not as a null value;
    /// IsNotNull does the same with IsNot.
    /// </summary>
    public static ISqlWhereCondition EmbeddedWhereIsNull(string left)
    {
        return EmbeddedWhere(left, SqlBinaryOperator.Is, "null");
    }

    public static ISqlWhereCondition EmbeddedWhereIsNotNull(string left)
    {
        return EmbeddedWhere(left, SqlBinaryOperator.IsNot, "null");
    }

    /// <summary>
    /// Exists has no left operand, so an empty string is passed as left; the subquery supplies the
    /// whole right side.
    /// </summary>
    public static ISqlWhereCondition EmbeddedWhereExists(ISqlBuilder sqlBuilder)
    {
        return EmbeddedWhere("", SqlOperator.Exists, sqlBuilder);
    }

    public static ISqlWhereCondition EmbeddedWhereNotExists(ISqlBuilder sqlBuilder)
    {
        return EmbeddedWhere("", SqlOperator.NotExists, sqlBuilder);
    }

    #endregion

    #region Where

    public static ISqlWhereCondition WhereValue(string left, object value)
    {
        return WhereValue(left, SqlBinaryOperator.Equals, value);
    }

    /// <summary>
    /// The plain Where helpers mirror the Embedded ones above, except that they pass false to the
    /// SqlWhereCondition constructor.
    /// </summary>
    public static ISqlWhereCondition WhereValue(string left, SqlBinaryOperator sqlOperator, object value)
    {
        var condition = new SqlWhereCondition(false);

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), value, SqlRightType.Value);
    }

    public static ISqlWhereCondition Where(string left, ISqlParameter parameter)
    {
        return Where(left, SqlBinaryOperator.Equals, parameter);
    }

    public static ISqlWhereCondition Where(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
    {
        var condition = new SqlWhereCondition(false);

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), parameter, SqlRightType.Parameter);
    }

    public static ISqlWhereCondition Where(string left, string right)
    {
        return Where(left, SqlBinaryOperator.Equals, right);
    }

    /// <summary>
    /// As with EmbeddedWhere, use WhereValue when a string should be tagged Value rather than
    /// Clause.
    /// </summary>
    public static ISqlWhereCondition Where(string left, SqlBinaryOperator sqlOperator, string right)
    {
        var condition = new SqlWhereCondition(false);

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), right, SqlRightType.Clause);
    }

    public static ISqlWhereCondition Where(string left, ISqlBuilder sqlBuilder)
    {
        // This overload passes SqlOperator.Equals straight to the private overload, unlike the
        // other Equals defaults, which start from SqlBinaryOperator.Equals and go through
        // SqlOperatorConverter.
        return Where(left, SqlOperator.Equals, sqlBuilder);
    }

    public static ISqlWhereCondition Where(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
    {
        return Where(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), sqlBuilder);
    }

    static ISqlWhereCondition Where(string left, SqlOperator sqlOperator, ISqlBuilder sqlBuilder)
    {
        var condition = new SqlWhereCondition(false);
        // The same cast rule applies here as in the embedded overload: only SqlBuilderBase
        // instances get past it.
        var builder = (SqlBuilderBase)sqlBuilder;

        return condition.Create(left, sqlOperator, builder.Statement, SqlRightType.Statement, builder.BuilderParameters);

    }

    /// <summary>
    /// WhereIsNull and WhereIsNotNull pass the text "null" as a Clause right side with the Is or
    /// IsNot operator.
    /// </summary>
    public static ISqlWhereCondition WhereIsNull(string left)
    {
        return Where(left, SqlBinaryOperator.Is, "null");
    }

    public static ISqlWhereCondition WhereIsNotNull(string left)
    {
        return Where(left, SqlBinaryOperator.IsNot, "null");
    }

    /// <summary>
    /// WhereExists and WhereNotExists leave left empty and pass the operator unconverted through
    /// the private overload.
    /// </summary>
    public static ISqlWhereCondition WhereExists(ISqlBuilder sqlBuilder)
    {
        return Where("", SqlOperator.Exists, sqlBuilder);
    }

    public static ISqlWhereCondition WhereNotExists(ISqlBuilder sqlBuilder)
    {
        return Where("", SqlOperator.NotExists, sqlBuilder);
    }

    public static ISqlWhereCondition WhereRaw(string clause, params ISqlParameter[] parameters)
    {
        return WhereRaw(clause, "", parameters);
    }

    /// <summary>
    /// The raw clause and its parameters go to Create unchanged, with whereName as the condition's
    /// name.
    /// </summary>
    public static ISqlWhereCondition WhereRaw(string clause, string whereName, params ISqlParameter[] parameters)
    {
        var condition = new SqlWhereCondition(false);

        return condition.Create(clause, parameters, whereName);
    }
    #endregion

    #region EmbeddedHaving

    /// <summary>
    /// The Having helpers mirror the Where helpers but build SqlHavingCondition; there are no
    /// IsNull or Exists shortcuts for HAVING here.
    /// </summary>
    public static ISqlHavingCondition EmbeddedHavingValue(string left, object value)
    {
        return EmbeddedHavingValue(left, SqlBinaryOperator.Equals, value);
    }

    public static ISqlHavingCondition EmbeddedHavingValue(string left, SqlBinaryOperator sqlOperator, object value)
    {
        var condition = new SqlHavingCondition(true);

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), value, SqlRightType.Value);
    }

    public static ISqlHavingCondition EmbeddedHaving(string left, ISqlParameter parameter)
    {
        return EmbeddedHaving(left, SqlBinaryOperator.Equals, parameter);
    }

    public static ISqlHavingCondition EmbeddedHaving(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
    {
        var condition = new SqlHavingCondition(true);

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), parameter, SqlRightType.Parameter);
    }

    public static ISqlHavingCondition EmbeddedHaving(string left, string right)
    {
        return EmbeddedHaving(left, SqlBinaryOperator.Equals, right);
    }

    public static ISqlHavingCondition EmbeddedHaving(string left, SqlBinaryOperator sqlOperator, string right)
    {
        var condition = new SqlHavingCondition(true);

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), right, SqlRightType.Clause);
    }

    public static ISqlHavingCondition EmbeddedHaving(string left, ISqlBuilder sqlBuilder)
    {
        return EmbeddedHaving(left, SqlBinaryOperator.Equals, sqlBuilder);
    }

    /// <summary>
    /// Unlike the Where family, this Statement overload converts the operator and builds the
    /// condition inline instead of going through a private SqlOperator overload.
    /// </summary>
    public static ISqlHavingCondition EmbeddedHaving(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
    {
        var condition = new SqlHavingCondition(true);
        // The cast fails with InvalidCastException for any ISqlBuilder not derived from
        // SqlBuilderBase.
        var builder = (SqlBuilderBase)sqlBuilder;

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), builder.Statement, SqlRightType.Statement, builder.BuilderParameters);
    }

    public static ISqlHavingCondition EmbeddedHavingRaw(string clause, params ISqlParameter[] parameters)
    {
        return EmbeddedHavingRaw(clause, "", parameters);
    }

    public static ISqlHavingCondition EmbeddedHavingRaw(string clause, string havingName, params ISqlParameter[] parameters)
    {
        var condition = new SqlHavingCondition(true);

        return condition.Create(clause, parameters, havingName);
    }
    #endregion

    #region Having

    /// <summary>
    /// The plain Having helpers pass false to the SqlHavingCondition constructor where the embedded
    /// ones pass true.
    /// </summary>
    public static ISqlHavingCondition HavingValue(string left, object value)
    {
        return HavingValue(left, SqlBinaryOperator.Equals, value);
    }

    public static ISqlHavingCondition HavingValue(string left, SqlBinaryOperator sqlOperator, object value)
    {
        var condition = new SqlHavingCondition(false);

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), value, SqlRightType.Value);
    }

    public static ISqlHavingCondition Having(string left, ISqlParameter parameter)
    {
        return Having(left, SqlBinaryOperator.Equals, parameter);
    }

    public static ISqlHavingCondition Having(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
    {
        var condition = new SqlHavingCondition(false);

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), parameter, SqlRightType.Parameter);
    }

    public static ISqlHavingCondition Having(string left, string right)
    {
        return Having(left, SqlBinaryOperator.Equals, right);
    }

    public static ISqlHavingCondition Having(string left, SqlBinaryOperator sqlOperator, string right)
    {
        var condition = new SqlHavingCondition(false);

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), right, SqlRightType.Clause);
    }

    public static ISqlHavingCondition Having(string left, ISqlBuilder sqlBuilder)
    {
        return Having(left, SqlBinaryOperator.Equals, sqlBuilder);
    }

    public static ISqlHavingCondition Having(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
    {
        var condition = new SqlHavingCondition(false);
        // The same cast rule applies here: only SqlBuilderBase instances are accepted.
        var builder = (SqlBuilderBase)sqlBuilder;

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), builder.Statement, SqlRightType.Statement, builder.BuilderParameters);
    }

    public static ISqlHavingCondition HavingRaw(string clause, params ISqlParameter[] parameters)
    {
        return HavingRaw(clause, "", parameters);
    }

    public static ISqlHavingCondition HavingRaw(string clause, string havingName, params ISqlParameter[] parameters)
    {
        var condition = new SqlHavingCondition(false);

        return condition.Create(clause, parameters, havingName);
    }

    #endregion

    #region EmbedddedJoin

    /// <summary>
    /// The join helpers cover Value, Clause, Parameter, Statement and Raw right sides only; there
    /// are no IsNull or Exists shortcuts for ON conditions.
    /// </summary>
    public static ISqlJoinCondition EmbeddedOnValue(string left, object value)
    {
        return EmbeddedOnValue(left, SqlBinaryOperator.Equals, value);
    }

    public static ISqlJoinCondition EmbeddedOnValue(string left, SqlBinaryOperator sqlOperator, object value)
    {
        // Like the embedded Where and Having helpers, the embedded join helpers pass true, unlike
        // the plain On helpers.
        var condition = new SqlJoinCondition(true);

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), value, SqlRightType.Value);
    }

    public static ISqlJoinCondition EmbeddedOn(string left, string right)
    {
        return EmbeddedOn(left, SqlBinaryOperator.Equals, right);
    }

    /// <summary>
    /// For example, EmbeddedOn("a.Id", "b.Id") tags "b.Id" as Clause. A string that should be
    /// compared as a value needs EmbeddedOnValue instead.
    /// </summary>
    public static ISqlJoinCondition EmbeddedOn(string left, SqlBinaryOperator sqlOperator, string right)
    {
        var condition = new SqlJoinCondition(true);

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), right, SqlRightType.Clause);
    }

    public static ISqlJoinCondition EmbeddedOn(string left, ISqlParameter parameter)
    {
        return EmbeddedOn(left, SqlBinaryOperator.Equals, parameter);
    }

    public static ISqlJoinCondition EmbeddedOn(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
    {
        var condition = new SqlJoinCondition(true);

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), parameter, SqlRightType.Parameter);
    }

    public static ISqlJoinCondition EmbeddedOn(string left, ISqlBuilder sqlBuilder)
    {
        return EmbeddedOn(left, SqlBinaryOperator.Equals, sqlBuilder);
    }

    public static ISqlJoinCondition EmbeddedOn(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
    {
        var condition = new SqlJoinCondition(true);
        // Passing a SqlBuilderComb or any other non-SqlBuilderBase builder throws
        // InvalidCastException at this cast.
        var builder = (SqlBuilderBase)sqlBuilder;

        // This one passes the builder's Statement as the right side, like the plain On overload.
        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), builder.Statement, SqlRightType.Statement, builder.BuilderParameters);
    }

    public static ISqlJoinCondition EmbeddedOnRaw(string clause, params ISqlParameter[] parameters)
    {
        return EmbeddedOnRaw(clause, "", parameters);
    }

    /// <summary>
    /// conditionName is passed to Create as the condition's name, and the shorter overload uses an
    /// empty string.
    /// </summary>
    public static ISqlJoinCondition EmbeddedOnRaw(string clause, string conditionName, params ISqlParameter[] parameters)
    {
        var condition = new SqlJoinCondition(true);

        return condition.Create(clause, parameters, conditionName);
    }
    #endregion

    #region Join

    /// <summary>
    /// The plain join helpers pass false to the SqlJoinCondition constructor and are otherwise
    /// built like the embedded ones.
    /// </summary>
    public static ISqlJoinCondition OnValue(string left, object value)
    {
        return OnValue(left, SqlBinaryOperator.Equals, value);
    }

    public static ISqlJoinCondition OnValue(string left, SqlBinaryOperator sqlOperator, object value)
    {
        var condition = new SqlJoinCondition(false);

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), value, SqlRightType.Value);
    }

    public static ISqlJoinCondition On(string left, string right)
    {
        return On(left, SqlBinaryOperator.Equals, right);
    }

    /// <summary>
    /// A string right side is tagged Clause here as well; use OnValue to tag it Value instead.
    /// </summary>
    public static ISqlJoinCondition On(string left, SqlBinaryOperator sqlOperator, string right)
    {
        var condition = new SqlJoinCondition(false);

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), right, SqlRightType.Clause);
    }

    public static ISqlJoinCondition On(string left, ISqlParameter parameter)
    {
        return On(left, SqlBinaryOperator.Equals, parameter);
    }

    public static ISqlJoinCondition On(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter)
    {
        var condition = new SqlJoinCondition(false);

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), parameter, SqlRightType.Parameter);
    }

    public static ISqlJoinCondition On(string left, ISqlBuilder sqlBuilder)
    {
        return On(left, SqlBinaryOperator.Equals, sqlBuilder);
    }

    public static ISqlJoinCondition On(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder)
    {
        var condition = new SqlJoinCondition(false);
        // The same cast rule applies: the argument must derive from SqlBuilderBase.
        var builder = (SqlBuilderBase)sqlBuilder;

        return condition.Create(left, SqlOperatorConverter.ToSqlOperator(sqlOperator), builder.Statement, SqlRightType.Statement, builder.BuilderParameters);
    }

    public static ISqlJoinCondition OnRaw(string clause, params ISqlParameter[] parameters)
    {
        return OnRaw(clause, "", parameters);
    }

    /// <summary>
    /// The raw clause and parameters are passed through unchanged, with conditionName as the name.
    /// </summary>
    public static ISqlJoinCondition OnRaw(string clause, string conditionName, params ISqlParameter[] parameters)
    {
        var condition = new SqlJoinCondition(false);

        return condition.Create(clause, parameters, conditionName);
    }
    #endregion
}
