namespace PowerServer.Core;

/// <summary>
/// The result of a dynamic SQL statement that is no select.
/// </summary>
public interface IDynamicSqlNonSelectStatementResult : IDynamicSqlStatementResult
{
}
