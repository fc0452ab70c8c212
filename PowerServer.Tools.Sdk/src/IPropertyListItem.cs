using System.Collections;
using System.Collections.Generic;

namespace PowerServer.Tools.Sdk;

/// <summary>
/// 属性列表条目
/// </summary>
public interface IPropertyListItem : IPropertyValueItem
{
    /// <summary>
    /// 列表显示的文本对应的字段
    /// </summary>
    string DisplayMemberPath { get; }

    /// <summary>
    /// 列表对应的值对应的字段字段
    /// </summary>
    string SelectedValuePath { get; }

    /// <summary>
    /// 数据源
    /// </summary>
    IEnumerable ItemsSource { get; }
}
