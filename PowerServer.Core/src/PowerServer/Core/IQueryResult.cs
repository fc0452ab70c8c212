namespace PowerServer.Core;

/// <summary>
/// The result of an embedded SQL select.
/// </summary>
public interface IQueryResult : IBaseResult
{
}
