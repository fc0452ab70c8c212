/// <summary>
/// TODO
/// </summary>
internal class TransactionWrapper
{
}
