namespace PowerServer.Core;

/// <summary>
/// The result of running the statements of a SQL preview.
/// </summary>
public interface ISqlPreviewResult : IBaseResult
{
}
