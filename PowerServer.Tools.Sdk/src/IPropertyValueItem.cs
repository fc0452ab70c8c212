using System;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 属性值条目
/// </summary>
public interface IPropertyValueItem
{
    /// <summary>
    /// 数据类型
    /// </summary>
    Type Type { get; }

    /// <summary>
    /// 大类
    /// </summary>
    string Category { get; }

    /// <summary>
    /// 显示名字
    /// </summary>
    string DisplayName { get; }

    /// <summary>
    /// 值
    /// </summary>
    object Value { get; set; }

    /// <summary>
    /// 描述
    /// </summary>
    string Description { get; }

    /// <summary>
    /// 排序
    /// </summary>
    int Order { get; }

    /// <summary>
    /// 只读
    /// </summary>
    bool IsReadOnly { get; }

    /// <summary>
    /// 是否启用
    /// </summary>
    bool Enabled { get; }

    /// <summary>
    /// 是否加密
    /// </summary>
    bool IsEncrypt { get; }

    /// <summary>
    /// 只用于建立项目或解决方案
    /// </summary>
    bool NotBuild { get; }

    /// <summary>
    /// id
    /// </summary>
    string Id { get; }
}
