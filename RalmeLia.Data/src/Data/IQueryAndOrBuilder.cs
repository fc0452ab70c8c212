/*
 * Second stage of the fluent WHERE builder. Every AndWhere and OrWhere form returns this same
 * stage, so any number of conditions can be chained, and the inherited ISqlBuilderLoader lets the
 * chain end in a load. A left expression can be compared with a value, an ISqlParameter, a
 * right-hand string or a subquery builder, with an optional SqlBinaryOperator. There are also raw
 * clauses, null tests and EXISTS tests.
 */
namespace RalmeLia.Data
{
    public interface IQueryAndOrBuilder<TModel> : ISqlBuilderLoader<TModel>
    {
        /// <summary>
        /// The Value forms take any object. The forms below take an ISqlParameter, a string or a
        /// builder.
        /// </summary>
        IQueryAndOrBuilder<TModel> AndWhereValue(string left, object value);
        IQueryAndOrBuilder<TModel> AndWhereValue(string left, SqlBinaryOperator sqlOperator, object value);

        IQueryAndOrBuilder<TModel> AndWhere(string left, ISqlParameter parameter); 
        IQueryAndOrBuilder<TModel> AndWhere(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter);
        /// <summary>
        /// A string also fits AndWhereValue's object parameter, so pick the method by name:
        /// AndWhere binds a string right side here, AndWhereValue treats it as a value.
        /// </summary>
        IQueryAndOrBuilder<TModel> AndWhere(string left, string right);
        IQueryAndOrBuilder<TModel> AndWhere(string left, SqlBinaryOperator sqlOperator, string right);

        IQueryAndOrBuilder<TModel> AndWhere(string left, ISqlBuilder sqlBuilder);
        IQueryAndOrBuilder<TModel> AndWhere(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder);
        IQueryAndOrBuilder<TModel> AndWhere(ISqlWhereCondition condition);
        
        /// <summary>
        /// The clause goes in as given, with its parameters passed alongside it.
        /// </summary>
        IQueryAndOrBuilder<TModel> AndWhereRaw(string clause, params ISqlParameter[] parameters);
        IQueryAndOrBuilder<TModel> AndWhereIsNull(string left);
        IQueryAndOrBuilder<TModel> AndWhereIsNotNull(string left);

        /// <summary>
        /// EXISTS tests take only a builder, with no left expression.
        /// </summary>
        IQueryAndOrBuilder<TModel> AndWhereExists(ISqlBuilder sqlBuilder);
        IQueryAndOrBuilder<TModel> AndWhereNotExists(ISqlBuilder sqlBuilder);

        /// <summary>
        /// The OR group mirrors the AND group overload for overload.
        /// </summary>
        IQueryAndOrBuilder<TModel> OrWhereValue(string left, object value);
        IQueryAndOrBuilder<TModel> OrWhereValue(string left, SqlBinaryOperator sqlOperator, object value);

        IQueryAndOrBuilder<TModel> OrWhere(string left, ISqlParameter parameter);
        IQueryAndOrBuilder<TModel> OrWhere(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter);
        /// <summary>
        /// As with AndWhere, a string right side binds here, while OrWhereValue takes it as a
        /// value.
        /// </summary>
        IQueryAndOrBuilder<TModel> OrWhere(string left, string right);
        IQueryAndOrBuilder<TModel> OrWhere(string left, SqlBinaryOperator sqlOperator, string right);

        IQueryAndOrBuilder<TModel> OrWhere(string left, ISqlBuilder sqlBuilder);
        IQueryAndOrBuilder<TModel> OrWhere(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder);        
        IQueryAndOrBuilder<TModel> OrWhere(ISqlWhereCondition condition);

        /// <summary>
        /// The clause goes in as given, with its parameters passed alongside it.
        /// </summary>
        IQueryAndOrBuilder<TModel> OrWhereRaw(string clause, params ISqlParameter[] parameters);
        IQueryAndOrBuilder<TModel> OrWhereIsNull(string left);
        IQueryAndOrBuilder<TModel> OrWhereIsNotNull(string left);

        IQueryAndOrBuilder<TModel> OrWhereExists(ISqlBuilder sqlBuilder);
        IQueryAndOrBuilder<TModel> OrWhereNotExists(ISqlBuilder sqlBuilder);
    }
}
