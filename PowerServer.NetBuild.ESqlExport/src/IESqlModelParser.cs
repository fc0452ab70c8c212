namespace PowerServer.NetBuild.ESqlExport;

/// <summary>
/// 导出sql代码语句的模型解析
/// </summary>
public interface IESqlModelParser
{
    /// <summary>
    /// Builds the class metadata, with one field for each statement.
    /// </summary>
    Task<ESqlT4Metadata> ParseAsync(ESqlParameter parameter, CancellationToken cancellationToken);

    /// <summary>
    /// Builds the fields only, for appending to an existing file.
    /// </summary>
    Task<IReadOnlyList<ESqlT4Field>> ParseFieldsAsync(ESqlParameter parameter, CancellationToken cancellationToken);
}
