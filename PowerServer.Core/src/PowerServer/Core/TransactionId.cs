namespace PowerServer.Core;

/// <summary>
/// 表示事务 Id。
/// </summary>
public class TransactionId : IEquatable<TransactionId>, IComparable<TransactionId>
{
   /// <summary>
   /// 事务值。
   /// </summary>
   private static long transactionValue;

   /// <summary>
   /// 事务序号。
   /// </summary>
   private readonly long hashValue;

   /// <summary>
   /// 事务名称。
   /// </summary>
   private readonly string transactionName;

   /// <summary>
   /// 分隔字符。
   /// </summary>
   private static string Delimiter => StringResolver.GetString(-1034291411);

   /// <summary>
   /// 初始化 <see cref="TransactionId"/> 类的新实例。
   /// </summary>
   /// <param name="value">事务值。</param>
   private TransactionId(long value)
   {
       // 记录事务值
       hashValue = value;

       // 生成事务名称
       transactionName = Guid.NewGuid().ToString().ToUpper();
   }

   /// <summary>
   /// 初始化 <see cref="TransactionId"/> 类的新实例。
   /// </summary>
   /// <param name="transactionId">事务 Id。</param>
   /// <exception cref="InvalidOperationException"></exception>
   public TransactionId(string transactionId)
   {
       // 从右开始搜索第一次出现“分割字符”的位置
       var index = transactionId.LastIndexOf(Delimiter);

       // Split at the last delimiter; index > 0 requires a non-empty name before it, and the tail
       // must parse as a long.
       if (index > 0 && long.TryParse(transactionId[(index + Delimiter.Length)..], out var value))
       {
           // The name may itself contain the delimiter, because only the last one separates the
           // number.
           transactionName = transactionId[..index];
           hashValue = value;
       }
       else
       {
           // Both a missing delimiter and a non-numeric tail end up here.
           throw new InvalidOperationException(string.Format(Localization.InvalidTransactionId(), transactionId));
       }
   }

   /// <summary>
   /// 创建新的事务 Id。
   /// </summary>
   /// <returns></returns>
   internal static TransactionId CreateNext()
   {
       // Interlocked keeps the counter unique across threads; the first id gets 1 because the
       // static starts at 0.
       return new TransactionId(Interlocked.Increment(ref transactionValue));
   }

   /// <summary>
   /// 比较两个对象的大小。
   /// </summary>
   /// <param name="other"><see cref="TransactionId"/> 对象。</param>
   /// <returns>一个值，指示要比较的对象的相对顺序。</returns>
   public int CompareTo(TransactionId other)
   {
       // Ordering uses the name only and ignores the number, so it can report 0 for ids that
       // Equals treats as different.
       return transactionName.CompareTo(other?.transactionName);
   }

   /// <summary>
   /// 判断两个对象是否相等。
   /// </summary>
   /// <param name="other"><see cref="TransactionId"/> 对象。</param>
   /// <returns>如果指定的对象等于当前对象，则值为 <c>true</c>，否则为 <c>false</c>。</returns>
   public bool Equals(TransactionId other)
   {
       // Equality needs both the name and the number to match.
       return other != null && transactionName.Equals(other.transactionName) && hashValue == other.hashValue;
   }

   /// <summary>
   /// 判断两个对象是否相等。
   /// </summary>
   /// <param name="obj"><see cref="TransactionId"/> 对象。</param>
   /// <returns>如果指定的对象等于当前对象，则值为 <c>true</c>，否则为 <c>false</c>。</returns>
   public override bool Equals(object obj)
   {
       if (obj is not TransactionId other)
       {
           return false;
       }

       return Equals(other);
   }

   /// <summary>
   /// 获取此对象的哈希代码。
   /// </summary>
   /// <returns>此对象的哈希代码。</returns>
   public override int GetHashCode()
   {
       // Hashing uses only the name, which stays consistent with Equals because equal ids always
       // share a name.
       return transactionName.GetHashCode();
   }

   /// <summary>
   /// 返回表示当前对象的字符串。
   /// </summary>
   /// <returns>表示当前对象的字符串。</returns>
   public override string ToString()
   {
       // This format is what the string constructor parses back, name then delimiter then number.
       return transactionName + Delimiter + hashValue;
   }

   /// <summary>
   /// 判断左侧对象是否右侧对象相等。
   /// </summary>
   /// <param name="lhs"><see cref="TransactionId"/> 对象。</param>
   /// <param name="rhs"><see cref="TransactionId"/> 对象。</param>
   /// <returns>如果指定的对象等于当前对象，则值为 <c>true</c>，否则为 <c>false</c>。</returns>
   public static bool operator ==(TransactionId lhs, TransactionId rhs)
   {
       // The null checks come first so that comparing with null does not dereference a null
       // operand.
       if (lhs is null)
       {
           return rhs is null;
       }

       if (rhs is null)
       {
           return false;
       }

       // This follows the same rule as Equals, name and number.
       return rhs.hashValue == lhs.hashValue && rhs.transactionName == lhs.transactionName;
   }

   /// <summary>
   /// 判断左侧对象是否右侧对象不相等。
   /// </summary>
   /// <param name="lhs"><see cref="TransactionId"/> 对象。</param>
   /// <param name="rhs"><see cref="TransactionId"/> 对象。</param>
   /// <returns>如果指定的对象不等于当前对象，则值为 <c>true</c>，否则为 <c>false</c>。</returns>
   public static bool operator !=(TransactionId lhs, TransactionId rhs)
   {
       if (lhs is null)
       {
           return rhs is not null;
       }

       if (rhs is null)
       {
           return true;
       }

       // The exact negation of operator ==.
       return rhs.hashValue != lhs.hashValue || rhs.transactionName != lhs.transactionName;
   }
}
