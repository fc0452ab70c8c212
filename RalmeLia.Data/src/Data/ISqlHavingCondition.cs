namespace RalmeLia.Data;

/// <summary>
/// A having condition built apart from any query (SqlBuilder.Having and the like), merged in later
/// through Having, AndHaving or OrHaving.
/// </summary>
public interface ISqlHavingCondition : ISqlHavingAndOr<ISqlHavingCondition>
{
}
