namespace PowerServer.Core;

/// <summary>
/// The result of a dynamic SQL select.
/// </summary>
public interface IDynamicSqlSelectStatementResult : IDynamicSqlStatementResult
{
}
