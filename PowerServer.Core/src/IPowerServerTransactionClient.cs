/// <summary>
/// The transactions the server holds, as the server service hands them on; PowerServerTransactionClient
/// implements it.
/// </summary>
internal interface IPowerServerTransactionClient
{
}
