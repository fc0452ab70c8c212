namespace PowerServer.NetBuild.ESqlExport;

/// <summary>
/// 代码生成器
/// </summary>
public interface IESqlCodeGenerator
{
    /// <summary>
    /// Runs the template with the given parameters and returns the generated text.
    /// </summary>
    Task<string> CompileAsync(string template, IDictionary<string, object> metadata, CancellationToken cancellationToken);
}
