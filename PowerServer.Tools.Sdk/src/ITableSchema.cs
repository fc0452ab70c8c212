using System.Collections.Generic;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 表架构对象
/// </summary>
public interface ITableSchema
{
    /// <summary>
    /// 数据库名
    /// </summary>
    string Catalog { get; }

    /// <summary>
    /// 架构 同Schema
    /// </summary>
    string Schema { get; }

    /// <summary>
    /// 表名
    /// </summary>
    string Name { get; }

    /// <summary>
    /// 表对应的列集合
    /// </summary>
    IReadOnlyList<IColumnSchema> Columns { get; }
}
