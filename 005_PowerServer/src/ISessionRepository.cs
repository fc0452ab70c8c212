/// <summary>
/// The sessions held in memory; PowerServerCache implements it.
/// </summary>
internal interface ISessionRepository
{
}
