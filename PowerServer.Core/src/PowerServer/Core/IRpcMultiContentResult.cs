namespace PowerServer.Core;

/// <summary>
/// The return value and output parameters of a remote procedure call.
/// </summary>
public interface IRpcMultiContentResult
{
}
