using System;
using System.Collections.Generic;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 数据库架构对象
/// </summary>
public interface IDatabaseSchema
{
    /// <summary>
    /// 数据库id
    /// </summary>
    int Id { get; }

    /// <summary>
    /// 数据库架构名
    /// </summary>
    string Name { get; }

    /// <summary>
    /// 创建时间
    /// </summary>
    DateTime CreateTime { get; }

    /// <summary>
    /// 表集合
    /// </summary>
    IReadOnlyList<ITableSchema> Tables { get; }

    /// <summary>
    /// 视图集合
    /// </summary>
    IReadOnlyList<IViewSchema> Views { get; }

    /// <summary>
    /// 存储过程集合
    /// </summary>
    IReadOnlyList<IProcedureSchema> Procedures { get; }

    /// <summary>
    /// 函数集合
    /// </summary>
    IReadOnlyList<IFunctionSchema> Functions { get; }

    /// <summary>
    /// 触发器集合
    /// </summary>
    IReadOnlyList<ITriggerSchema> Triggers { get; }
}
