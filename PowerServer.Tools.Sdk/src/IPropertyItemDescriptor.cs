namespace PowerServer.Tools.Sdk;

/// <summary>
/// 属性条目说明
/// </summary>
public interface IPropertyItemDescriptor
{
    /// <summary>
    /// 获取属性
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    IPropertyValueItem GetPropertyItem(string name);
}
