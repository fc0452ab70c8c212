/// <summary>
/// How far the server's start has come.
/// </summary>
internal enum StartupStatus
{
    Starting,
    Started,
    Failed
}
