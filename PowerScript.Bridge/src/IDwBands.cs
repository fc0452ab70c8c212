namespace PowerScript.Bridge;

/// <summary>
/// Band list of an editable DataWindow definition; the list itself is fixed by the definition.
/// </summary>
public interface IDwBands : IDwReadOnlyBands
{
}
