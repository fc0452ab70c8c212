namespace RalmeLia.Data;

/// <summary>
/// A having condition declared on a model (SqlHavingAttribute and its And/Or forms).
/// </summary>
public interface ISqlHaving : IModelSqlCondition
{
}
