/*
 * Declares the fluent WHERE stage of a SQL builder. Each Where overload pairs a left operand with
 * a right side, and every adding method returns an ISqlWhereAndOr for chaining. The right side can
 * be a literal value, an ISqlParameter, a string, a nested ISqlBuilder, a condition object or raw
 * text. It extends ISqlGroupBuilder, so grouping stays reachable from this stage.
 */
namespace RalmeLia.Data
{
    public interface ISqlWhereBuilder : ISqlGroupBuilder
    {
        /// <summary>
        /// A call such as Where("a", "b") binds to Where(string, string), the more specific
        /// overload; WhereValue has its own name and takes any object as the value, strings
        /// included.
        /// </summary>
        ISqlWhereAndOr WhereValue(string left, object value);
        ISqlWhereAndOr WhereValue(string left, SqlBinaryOperator sqlOperator, object value);

        ISqlWhereAndOr Where(string left, ISqlParameter parameter);
        ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, ISqlParameter parameter);

        ISqlWhereAndOr Where(string left, string right);
        ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, string right);

        ISqlWhereAndOr Where(string left, ISqlBuilder sqlBuilder);
        ISqlWhereAndOr Where(string left, SqlBinaryOperator sqlOperator, ISqlBuilder sqlBuilder);

        ISqlWhereAndOr Where(ISqlWhereCondition condition);
        /// <summary>
        /// The whereName overloads attach a name to the condition; RemoveWhere(string whereName)
        /// also takes a name.
        /// </summary>
        ISqlWhereAndOr Where(ISqlWhereCondition condition, string whereName);

        ISqlWhereAndOr WhereRaw(string whereClause, params ISqlParameter[] parameters);
        ISqlWhereAndOr WhereRaw(string whereClause, string whereName, params ISqlParameter[] parameters);

        ISqlWhereAndOr WhereIsNull(string left);
        ISqlWhereAndOr WhereIsNotNull(string left);

        ISqlWhereAndOr WhereExists(ISqlBuilder sqlBuilder);
        ISqlWhereAndOr WhereNotExists(ISqlBuilder sqlBuilder);

        bool HasWhere { get; }
        /// <summary>
        /// Both RemoveWhere overloads report their outcome as a bool, and HasWhere can be checked
        /// first.
        /// </summary>
        bool RemoveWhere();
        bool RemoveWhere(string whereName);

        /// <summary>
        /// AsGroupBy returns this builder typed as its ISqlGroupBuilder base.
        /// </summary>
        ISqlGroupBuilder AsGroupBy();
    }
}
