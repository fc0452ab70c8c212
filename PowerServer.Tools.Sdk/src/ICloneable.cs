namespace PowerServer.Tools.Sdk;

/// <summary>
/// 复制方法
/// </summary>
public interface ICloneable<T> where T : class
{
    /// <summary>
    /// 复制
    /// </summary>
    /// <returns></returns>
    T Clone();
}
