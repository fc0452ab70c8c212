/// <summary>
/// TODO
/// </summary>
internal class ConnectionRequest
{
}
