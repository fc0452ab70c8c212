/// <summary>
/// Passes name, SQL text and syntax to the base unchanged.
/// </summary>
internal sealed class LabeledNote : DynamicQueryBase
{
    public LabeledNote(string name, string sqlText, string syntax)
        : base(name, sqlText, syntax)
    {
    }
}
