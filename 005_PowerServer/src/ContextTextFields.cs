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

    /// <summary>
    /// The DataWindow syntax parts made from a select: its columns, tables, edit styles, display
    /// formats and validation rules, each in the request's data format.
    /// </summary>
    public void SetColumnsInfo(string columnsInfo) => _primaryText = columnsInfo;

    public void SetTablesInfo(string tablesInfo) => _secondaryText = tablesInfo;

    public void SetEditStyles(string editStyles) => _tertiaryText = editStyles;

    public void SetDisplayFormats(string displayFormats) => _detailText = displayFormats;

    public void SetValidationRules(string validationRules) => _extraText = validationRules;

    public string GetColumnsInfo() => _primaryText;

    public string GetTablesInfo() => _secondaryText;

    public string GetEditStyles() => _tertiaryText;

    public string GetDisplayFormats() => _detailText;

    public string GetValidationRules() => _extraText;
}
