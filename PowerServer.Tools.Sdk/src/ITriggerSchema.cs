namespace PowerServer.Tools.Sdk;

/// <summary>
/// 触发器架构对象
/// </summary>
public interface ITriggerSchema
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
    /// 名称
    /// </summary>
    string Name { get; }
}
