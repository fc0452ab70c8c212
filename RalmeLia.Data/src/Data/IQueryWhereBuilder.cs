/*
 * First stage of the fluent WHERE builder. Every Where form returns IQueryAndOrBuilder, which
 * offers only AndWhere and OrWhere forms, so the chain continues with AND or OR conditions. Like
 * the second stage, it can also end straight in a load.
 */
namespace RalmeLia.Data
{
    public interface IQueryWhereBuilder<TModel> : ISqlBuilderLoader<TModel>
    {
        /// <summary>
        /// WhereValue takes the right side as any object.
        /// </summary>
        IQueryAndOrBuilder<TModel> WhereValue(string left, object value);
        IQueryAndOrBuilder<TModel> WhereValue(string left, SqlBinaryOperator sqlOperator, object value);

        IQueryAndOrBuilder<TModel> Where(string left, ISqlParameter parameter);
        IQueryAndOrBuilder<TModel> Where(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter);
        /// <summary>
        /// A string also fits WhereValue's object parameter, so pick the method by name: Where
        /// binds a string right side here.
        /// </summary>
        IQueryAndOrBuilder<TModel> Where(string left, string right);
        IQueryAndOrBuilder<TModel> Where(string left, SqlBinaryOperator sqlOperator, string right);
        IQueryAndOrBuilder<TModel> Where(string left, ISqlBuilder sqlBuilder);
        IQueryAndOrBuilder<TModel> Where(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder);

        /// <summary>
        /// Takes a ready-made ISqlWhereCondition instead of a left side and a right side.
        /// </summary>
        IQueryAndOrBuilder<TModel> Where(ISqlWhereCondition condition);

        /// <summary>
        /// The clause goes in as given, with its parameters passed alongside it.
        /// </summary>
        IQueryAndOrBuilder<TModel> WhereRaw(string whereClause, params ISqlParameter[] parameters);
        IQueryAndOrBuilder<TModel> WhereIsNull(string left);
        IQueryAndOrBuilder<TModel> WhereIsNotNull(string left);
        /// <summary>
        /// EXISTS tests take only a builder, with no left expression.
        /// </summary>
        IQueryAndOrBuilder<TModel> WhereExists(ISqlBuilder sqlBuilder);
        IQueryAndOrBuilder<TModel> WhereNotExists(ISqlBuilder sqlBuilder);
    }
}
