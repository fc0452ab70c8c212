/// <summary>
/// Three-string query that adds nothing to its base.
/// </summary>
internal sealed class TripleStringQuery : ParameterizedCommand2
{
    public TripleStringQuery(string value1, string value2, string value3) : base(value1, value2, value3)
    {
    }
}
