/// <summary>
/// TODO
/// </summary>
internal interface IPowerServerTransactionClient
{
}
