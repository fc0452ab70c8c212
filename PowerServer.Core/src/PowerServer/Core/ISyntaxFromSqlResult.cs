namespace PowerServer.Core;

/// <summary>
/// The DataWindow syntax made from a SQL select.
/// </summary>
public interface ISyntaxFromSqlResult : IBaseResult
{
}
