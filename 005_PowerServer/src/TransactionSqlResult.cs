/// <summary>
/// TODO
/// </summary>
internal class TransactionSqlResult
{
}
