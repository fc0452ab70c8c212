namespace PowerServer.Core;

/// <summary>
/// The result of an embedded SQL blob select.
/// </summary>
public interface ISelectBlobResult : IBaseResult
{
}
