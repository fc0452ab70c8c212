namespace PowerServer.Core;

/// <summary>
/// 表示事务函数支持的选项。
/// </summary>
public class TransactionOptions
{
   /// <summary>
   /// 事务超时时间。
   /// </summary>
   private int timeout = 120;

   /// <summary>
   /// 事务异常。
   /// </summary>
   private bool transactionException = true;

   /// <summary>
   /// 获取或设置事务超时时间。
   /// </summary>
   public int Timeout { get => timeout; set => timeout = value; }

   /// <summary>
   /// 获取或设置事务异常。
   /// </summary>
   public bool TransactionException { get => transactionException; set => transactionException = value; }
}
