namespace PowerServer.Core;

/// <summary>
/// 表示一个事务基本信息的传输对象。
/// </summary>
public class TransactionModel : ICloneable<TransactionModel>
{
   /// <summary>
   /// 事务名称。
   /// </summary>
   private string transactionName = string.Empty;

   /// <summary>
   /// 缓存名称。
   /// </summary>
   private string cacheName = string.Empty;

   /// <summary>
   /// 克隆当前对象。
   /// </summary>
   /// <returns><see cref="TransactionModel"/> 对象。</returns>
   public TransactionModel Clone()
   {
       // The copy is shallow, which is enough here because both fields are strings.
       return new TransactionModel
       {
           TransactionName = TransactionName,
           CacheName = CacheName
       };
   }

   /// <summary>
   /// 获取或设置事务名称。
   /// </summary>
   public string TransactionName { get => transactionName; set => transactionName = value; }

   /// <summary>
   /// 获取或设置缓存名称。
   /// </summary>
   public string CacheName { get => cacheName; set => cacheName = value; }
}
