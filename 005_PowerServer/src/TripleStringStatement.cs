/// <summary>
/// Three-string statement that adds nothing to its base.
/// </summary>
internal sealed class TripleStringStatement : ParameterizedCommand2
{
    public TripleStringStatement(string value1, string value2, string value3) : base(value1, value2, value3)
    {
    }
}
