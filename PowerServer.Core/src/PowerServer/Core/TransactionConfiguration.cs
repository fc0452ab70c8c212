namespace PowerServer.Core;

/// <summary>
/// 表示一个事务的关键配置信息。
/// </summary>
public class TransactionConfiguration
{
   /// <summary>
   /// 缓存名称。
   /// </summary>
   private string cacheName = string.Empty;

   /// <summary>
   /// 获取或设置缓存名称。
   /// </summary>
   public string CacheName { get => cacheName; set => cacheName = value; }
}
