using System.Threading;
using System.Threading.Tasks;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 更新配置
/// </summary>
public interface IUpdateConfigurationService
{
    /// <summary>
    /// 更新配置节点
    /// </summary>
    /// <param name="options"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<bool> UpdateConfigAsync(UpdateConfigurationOptions options, CancellationToken cancellationToken);
}
