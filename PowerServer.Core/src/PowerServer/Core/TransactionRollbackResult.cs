namespace PowerServer.Core;

/// <summary>
/// 表示交换异常回调类。
/// </summary>
public class TransactionRollbackResult
{
   /// <summary>
   /// 会话 Id。
   /// </summary>
   private string sessionId = string.Empty;

   /// <summary>
   /// 数据库提供器故障信息描述。
   /// </summary>
   private string sqlErrText;

   /// <summary>
   /// 事务 Id。
   /// </summary>
   private string transactionId = string.Empty;

   /// <summary>
   /// 数据库提供器故障代码。
   /// </summary>
   private int errorCode;

   /// <summary>
   /// 获取或设置会话 Id。
   /// </summary>
   public string SessionId { get => sessionId; set => sessionId = value; }

   /// <summary>
   /// 获取或设置数据库提供器故障信息描述。
   /// </summary>
   public string SqlErrText { get => sqlErrText; set => sqlErrText = value; }

   /// <summary>
   /// 获取或设置事务 Id。
   /// </summary>
   public string TransactionId { get => transactionId; set => transactionId = value; }

   /// <summary>
   /// 获取或设置数据库提供器故障代码。
   /// </summary>
   public int ErrorCode { get => errorCode; set => errorCode = value; }
}
