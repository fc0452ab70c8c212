namespace PowerServer.Core;

/// <summary>
/// How an application runs; a test application takes any well-formed session id.
/// </summary>
public enum RunMode
{
    Normal,
    Test
}
