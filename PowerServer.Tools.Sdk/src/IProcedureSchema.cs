using System.Collections.Generic;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 存储过程架构对象
/// </summary>
public interface IProcedureSchema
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
    /// 存储过程名
    /// </summary>
    string Name { get; }

    /// <summary>
    /// 参数
    /// </summary>
    IReadOnlyList<IParameterSchema> Parameters { get; }
}
