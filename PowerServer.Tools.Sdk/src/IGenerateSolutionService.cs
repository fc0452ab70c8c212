using System.Threading;
using System.Threading.Tasks;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 生成Soluion服务
/// </summary>
public interface IGenerateSolutionService
{
    /// <summary>
    /// 生成Soluion
    /// </summary>
    /// <returns></returns>
    Task<bool> GenerateAsync(GenerateSolutionOptions options, CancellationToken cancellationToken);
}
