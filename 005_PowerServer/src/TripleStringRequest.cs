/// <summary>
/// Three-string command that adds nothing to its base.
/// </summary>
internal sealed class TripleStringRequest : ParameterizedCommand2
{
    public TripleStringRequest(string value1, string value2, string value3) : base(value1, value2, value3)
    {
    }
}
