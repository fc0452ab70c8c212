using System.Threading;
using System.Threading.Tasks;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 导出数据字典
/// </summary>
public interface IDWExportService
{
    /// <summary>
    /// 导出数据库
    /// </summary>
    /// <returns></returns>
    Task<bool> ExportAsync(DWExportOptions options, CancellationToken cancellationToken);
}
