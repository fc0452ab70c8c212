/// <summary>
/// Holds five text fields and adds no behaviour to ResultBase.
/// </summary>
internal sealed class ContextTextFields : ResultBase
{
    private string _primaryText;
    private string _secondaryText;
    private string _tertiaryText;
    private string _detailText;
    private string _extraText;
}
