using System.Reflection;

namespace PowerServer.Tools.Sdk;

public interface IAssemblyResolver
{
    /// <summary>
    /// 尝试自定义解析当前程序集
    /// </summary>
    /// <param name="e"></param>
    /// <param name="assembly"></param>
    /// <returns></returns>
    bool TryGetAssembly(AssemblyResolveEventArgs e, out Assembly assembly);
}
