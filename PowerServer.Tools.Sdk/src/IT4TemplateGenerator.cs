using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// T4 模板生成器
/// </summary>
public interface IT4TemplateGenerator
{
    /// <summary>
    /// 编译模板
    /// </summary>
    /// <param name="template"></param>
    /// <param name="metadata"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<string> CompileAsync(string template, IDictionary<string, object> metadata,
        CancellationToken cancellationToken);
}
