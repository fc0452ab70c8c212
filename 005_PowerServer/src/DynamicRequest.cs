/// <summary>
/// Concrete dynamic request with no members of its own.
/// </summary>
internal sealed class DynamicRequest : ParameterizedCommand2
{
    public DynamicRequest(string appName, string version, string requestId) : base(appName, version, requestId)
    {
    }
}
