namespace RalmeLia.Data;

/// <summary>
/// A join condition built apart from any query (SqlBuilder.On and the like), merged in later
/// through On, AndOn or OrOn.
/// </summary>
public interface ISqlJoinCondition : ISqlJoinOnAndOr<ISqlJoinCondition>
{
}
