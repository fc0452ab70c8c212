/// <summary>
/// ServiceClientRegistration implements it.
/// </summary>
internal interface ConnectionResolver
{
}
