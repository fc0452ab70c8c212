/// <summary>
/// A client session; UserSession implements it.
/// </summary>
internal interface ISession
{
}
