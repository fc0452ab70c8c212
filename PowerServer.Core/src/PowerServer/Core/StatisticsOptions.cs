namespace PowerServer.Core;

/// <summary>
/// 统计功能支持的选项。
/// </summary>
public class StatisticsOptions
{
   /// <summary>
   /// 是否跟踪请求详细信息。
   /// </summary>
   private bool trackRequestDetails = false;

   /// <summary>
   /// 是否跟踪失败请求详细信息。
   /// </summary>
   private bool trackFailedRequestDetails = false;

   /// <summary>
   /// 跟踪历史请求详细信息的数量。
   /// </summary>
   private int countOfRequestDetailsToKeep = 1000;

   /// <summary>
   /// 是否跟踪事务详细信息。
   /// </summary>
   private bool trackTransactionDetails = false;

   /// <summary>
   /// 是否跟踪失败事务详细信息。
   /// </summary>
   private bool trackFailedTransactionDetails = false;

   /// <summary>
   /// 跟踪历史事务详细信息的数量。
   /// </summary>
   private int countOfTransactionDetailsToKeep = 500;

   /// <summary>
   /// 跟踪历史失败事务详细信息的数量。
   /// </summary>
   private int countOfFailedTransactionDetailsToKeep = 100;

   /// <summary>
   /// 获取或设置是否跟踪请求详细信息。
   /// </summary>
   public bool TrackRequestDetails { get => trackRequestDetails; set => trackRequestDetails = value; }

   /// <summary>
   /// 获取或设置是否跟踪失败请求详细信息。
   /// </summary>
   public bool TrackFailedRequestDetails { get => trackFailedRequestDetails; set => trackFailedRequestDetails = value; }

   /// <summary>
   /// 获取或设置跟踪历史请求详细信息的数量。
   /// </summary>
   public int CountOfRequestDetailsToKeep { get => countOfRequestDetailsToKeep; set => countOfRequestDetailsToKeep = value; }

   /// <summary>
   /// 获取或设置是否跟踪事务详细信息。
   /// </summary>
   public bool TrackTransactionDetails { get => trackTransactionDetails; set => trackTransactionDetails = value; }

   /// <summary>
   /// 获取或设置是否跟踪失败事务详细信息。
   /// </summary>
   public bool TrackFailedTransactionDetails { get => trackFailedTransactionDetails; set => trackFailedTransactionDetails = value; }

   /// <summary>
   /// 获取或设置跟踪历史事务详细信息的数量。
   /// </summary>
   public int CountOfTransactionDetailsToKeep { get => countOfTransactionDetailsToKeep; set => countOfTransactionDetailsToKeep = value; }

   /// <summary>
   /// 获取或设置跟踪历史失败事务详细信息的数量。
   /// </summary>
   public int CountOfFailedTransactionDetailsToKeep { get => countOfFailedTransactionDetailsToKeep; set => countOfFailedTransactionDetailsToKeep = value; }
}
