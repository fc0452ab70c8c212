namespace PowerServer.Core;

/// <summary>
/// The result of an embedded SQL blob update.
/// </summary>
public interface IUpdateBlobResult : IBaseResult
{
}
