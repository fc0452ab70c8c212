using System.Collections.Generic;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 函数架构对象
/// </summary>
public interface IFunctionSchema
{
    /// <summary>
    /// 数据库名
    /// </summary>
    string Catalog { get; }

    /// <summary>
    /// 架构
    /// </summary>
    string Schema { get; }

    /// <summary>
    /// 函数名
    /// </summary>
    string Name { get; }

    /// <summary>
    /// 参数
    /// </summary>
    IReadOnlyList<IParameterSchema> Parameters { get; }
}
