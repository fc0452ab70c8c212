namespace PowerServer.Core;

/// <summary>
/// 应用程序会话状态函数支持的选项。
/// </summary>
public class SessionOptions
{
   /// <summary>
   /// 应用程序会话超时时间。
   /// </summary>
   private int timeout = 3600;

   /// <summary>
   /// 获取或设置应用程序会话超时时间。
   /// </summary>
   public int Timeout { get => timeout; set => timeout = value; }
}
