/// <summary>
/// TODO
/// </summary>
internal class SessionInfo
{
}
