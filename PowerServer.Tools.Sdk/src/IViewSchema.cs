using System.Collections.Generic;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 视图架构对象
/// </summary>
public interface IViewSchema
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
    /// 视图名
    /// </summary>
    string Name { get; }

    /// <summary>
    /// 视图对应的列集合
    /// </summary>
    IReadOnlyList<IColumnSchema> Columns { get; }
}
