using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 数据库链接提供器
/// </summary>
public interface IDbConnectorProvider
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    string DatabaseType { get; }

    /// <summary>
    /// 构建数据库链接上下文
    /// </summary>
    /// <param name="connectionKey"></param>
    /// <param name="connectionString"></param>
    /// <param name="extraParameter"></param>
    /// <returns></returns>
    IDbConnectionContext BuildDbConnectionContext(string connectionKey, string connectionString,
        IDictionary<string, object> extraParameter);

    /// <summary>
    /// 构建链接的字符串
    /// </summary>
    /// <param name="connectionProperties"></param>
    /// <returns></returns>
    string BuildConnectionString(IDictionary<string, string> connectionProperties);

    /// <summary>
    /// 获取链接属性
    /// </summary>
    /// <returns></returns>
    IReadOnlyDictionary<string, string> GetConnectionProperties(string connectionString);

    /// <summary>
    /// 获取数据库列表
    /// </summary>
    /// <param name="connectionString"></param>
    /// <param name="extraParameter"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IReadOnlyList<string>> GetDatabasesAsync(string connectionString, IDictionary<string, object> extraParameter,
        CancellationToken cancellationToken);
}
