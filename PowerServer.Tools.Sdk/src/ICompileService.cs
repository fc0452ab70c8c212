using System.Threading;
using System.Threading.Tasks;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 编译项目服务
/// </summary>
public interface ICompileService
{
    /// <summary>
    /// 编译项目
    /// </summary>
    /// <returns></returns>
    Task<bool> CompileAsync(CompileOptions options, CancellationToken cancellationToken);
}
