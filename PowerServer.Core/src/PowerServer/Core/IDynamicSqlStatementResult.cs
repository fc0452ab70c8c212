namespace PowerServer.Core;

/// <summary>
/// The result of a dynamic SQL statement.
/// </summary>
public interface IDynamicSqlStatementResult : IBaseResult
{
}
