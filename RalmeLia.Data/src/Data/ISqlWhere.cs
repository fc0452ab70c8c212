namespace RalmeLia.Data;

/// <summary>
/// A where condition declared on a model (SqlWhereAttribute and its And/Or forms).
/// </summary>
public interface ISqlWhere : IModelSqlCondition
{
}
