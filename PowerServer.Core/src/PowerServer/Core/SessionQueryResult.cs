namespace PowerServer.Core;

/// <summary>
/// A flat result row for session queries; string fields default to empty rather than null, and
/// Duration is in milliseconds.
/// </summary>
public class SessionQueryResult
{
   /// <summary>
   /// 会话 Id。
   /// </summary>
   private string sessionId = string.Empty;

   /// <summary>
   /// 应用名称。
   /// </summary>
   private string application = string.Empty;

   /// <summary>
   /// 会话状态。
   /// </summary>
   private string sessionState = string.Empty;

   /// <summary>
   /// IP 地址。
   /// </summary>
   private string ipAddress = string.Empty;

   /// <summary>
   /// 服务器 IP 地址。
   /// </summary>
   private string serverIPAddress = string.Empty;

   /// <summary>
   /// 持续期（毫秒）。
   /// </summary>
   private long duration;

   /// <summary>
   /// 创建时间。
   /// </summary>
   private DateTime createTime;

   /// <summary>
   /// 上次访问时间。
   /// </summary>
   private DateTime lastVisitTime;

   /// <summary>
   /// 获取或设置会话 Id。
   /// </summary>
   public string SessionId { get => sessionId; set => sessionId = value; }

   /// <summary>
   /// 获取或设置应用名称。
   /// </summary>
   public string Application { get => application; set => application = value; }

   /// <summary>
   /// 获取或设置会话状态。
   /// </summary>
   public string SessionState { get => sessionState; set => sessionState = value; }

   /// <summary>
   /// 获取或设置 IP 地址。
   /// </summary>
   public string IPAddress { get => ipAddress; set => ipAddress = value; }

   /// <summary>
   /// 获取或设置服务器 IP 地址。
   /// </summary>
   public string ServerIPAddress { get => serverIPAddress; set => serverIPAddress = value; }

   /// <summary>
   /// 获取或设置持续期（毫秒）。
   /// </summary>
   public long Duration { get => duration; set => duration = value; }

   /// <summary>
   /// 获取或设置创建时间。
   /// </summary>
   public DateTime CreateTime { get => createTime; set => createTime = value; }

   /// <summary>
   /// 获取或设置上次访问时间。
   /// </summary>
   public DateTime LastVisitTime { get => lastVisitTime; set => lastVisitTime = value; }
}
