using System.Data;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 数据库链接
/// </summary>
public interface IDbConnectionContext
{
    /// <summary>
    /// 链接键
    /// </summary>
    string ConnectionKey { get; }

    /// <summary>
    /// 链接的字符串
    /// </summary>
    string ConnectionString { get; }

    /// <summary>
    /// 数据库类型
    /// </summary>
    string DatabaseType { get; }

    /// <summary>
    /// 链接
    /// </summary>
    IDbConnection Connection { get; }

    /// <summary>
    /// 模式提供类
    /// </summary>
    IDbSchemaProvider SchemaProvider { get; }

    /// <summary>
    /// 获取链接属性值
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    object GetConnectionPropertyValue(string key);
}
