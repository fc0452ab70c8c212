using System.Threading;
using System.Threading.Tasks;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 导出 ESql
/// </summary>
public interface IESqlExportService
{
    /// <summary>
    /// 导出数据库
    /// </summary>
    /// <returns></returns>
    Task<bool> ExportAsync(ESqlExportOptions options, CancellationToken cancellationToken);
}
