using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 数据库链接页面操作接口
/// </summary>
public interface IDbConnectionPage
{
    /// <summary>
    /// 名称
    /// </summary>
    string Name { get; }

    /// <summary>
    /// 视图
    /// </summary>
    /// <returns></returns>
    Task<object> GetViewAsync(string connectionString,
        IDictionary<string, string> extraParameter,
        Action changeNotify, CancellationToken cancellationToken);

    /// <summary>
    /// 获取链接模型
    /// </summary>
    /// <returns></returns>
    ConnectionModel GetConnectionModel();

    /// <summary>
    /// 获取链接模型
    /// </summary>
    /// <returns></returns>
    Task<ConnectionModel> GetConnectionModelAsync(CancellationToken cancellationToken);

    /// <summary>
    /// 测试链接
    /// </summary>
    void TestConnection();

    /// <summary>
    /// 测试链接
    /// </summary>
    Task TestConnectionAsync(CancellationToken cancellationToken);

    /// <summary>
    /// 获取属性集合
    /// </summary>
    /// <returns></returns>
    IReadOnlyList<IPropertyValueItem> GetProperties();

    /// <summary>
    /// 更新属性集合
    /// </summary>
    /// <param name="properties"></param>
    void UpdateProperties(IEnumerable<IPropertyValueItem> properties);

    /// <summary>
    /// 设置LicenseCheck 属性
    /// </summary>
    /// <param name="agreeLicense"></param>
    void SetLicenseCheckValue(bool agreeLicense);

    /// <summary>
    /// 关闭页面
    /// </summary>
    void Close();
}
