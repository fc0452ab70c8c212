namespace PowerServer.NetBuild.ESqlExport;

/// <summary>
/// 导出sql语句
/// </summary>
public interface IESqlExporter
{
    /// <summary>
    /// Writes the statements of the parameter into one C# file in its target directory.
    /// </summary>
    Task<bool> ExportAsync(ESqlParameter parameter, CancellationToken cancellationToken);
}
