/// <summary>
/// Holds a private enabled flag and a private integer value.
/// </summary>
internal sealed class ConnectionState2
{
    private bool enabled;
    private int value;
}
