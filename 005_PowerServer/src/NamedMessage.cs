/// <summary>
/// Passes name, SQL text and syntax to the base unchanged.
/// </summary>
internal sealed class NamedMessage : ParameterizedCommand2
{
    public NamedMessage(string name, string sqlText, string syntax)
        : base(name, sqlText, syntax)
    {
    }
}
