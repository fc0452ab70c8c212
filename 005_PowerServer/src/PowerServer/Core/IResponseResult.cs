namespace PowerServer.Core;

/// <summary>
/// The reply body a server API returns to its client.
/// </summary>
public interface IResponseResult
{
}
