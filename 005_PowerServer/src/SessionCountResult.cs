/// <summary>
/// TODO
/// </summary>
internal class SessionCountResult
{
}
