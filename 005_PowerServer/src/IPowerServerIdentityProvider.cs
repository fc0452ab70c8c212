/// <summary>
/// TODO
/// </summary>
internal interface IPowerServerIdentityProvider
{
}
