namespace PowerServer.Core;

/// <summary>
/// 交换管理查询的交换项视图。
/// </summary>
public class TransactionQueryResult
{
   /// <summary>
   /// 持续时间，持续交换的毫秒数。
   /// </summary>
   private long duration;

   /// <summary>
   /// 交换状态。
   /// </summary>
   private string status = string.Empty;

   /// <summary>
   /// 缓存名称。
   /// </summary>
   private string cacheName = string.Empty;

   /// <summary>
   /// 会话 Id。
   /// </summary>
   private string sessionId = string.Empty;

   /// <summary>
   /// 应用名称。
   /// </summary>
   private string application = string.Empty;

   /// <summary>
   /// 交换 Id。
   /// </summary>
   private string transactionId = string.Empty;

   /// <summary>
   /// 开始时间。
   /// </summary>
   private DateTime? beginTime;

   /// <summary>
   /// 上次访问时间。
   /// </summary>
   private DateTime lastVisitTime;

   /// <summary>
   /// 获取或设置持续时间，持续交换的毫秒数。
   /// </summary>
   public long Duration { get => duration; set => duration = value; }

   /// <summary>
   /// 获取或设置交换状态。
   /// </summary>
   public string Status { get => status; set => status = value; }

   /// <summary>
   /// 获取或设置缓存名称。
   /// </summary>
   public string CacheName { get => cacheName; set => cacheName = value; }

   /// <summary>
   /// 获取或设置会话 Id。
   /// </summary>
   public string SessionId { get => sessionId; set => sessionId = value; }

   /// <summary>
   /// 获取或设置应用名称。
   /// </summary>
   public string Application { get => application; set => application = value; }

   /// <summary>
   /// 获取或设置交换 Id。
   /// </summary>
   public string TransactionId { get => transactionId; set => transactionId = value; }

   /// <summary>
   /// 获取或设置开始时间。
   /// </summary>
   public DateTime? BeginTime { get => beginTime; set => beginTime = value; }

   /// <summary>
   /// 获取或设置上次访问时间。
   /// </summary>
   public DateTime LastVisitTime { get => lastVisitTime; set => lastVisitTime = value; }
}
