namespace RalmeLia.Data;

/// <summary>
/// A where condition built apart from any query (SqlBuilder.Where and the like), merged in later
/// through Where, AndWhere or OrWhere.
/// </summary>
public interface ISqlWhereCondition : ISqlWhereAndOr<ISqlWhereCondition>
{
}
