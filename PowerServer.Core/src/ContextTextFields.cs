/// <summary>
/// Holds five text fields and adds no behaviour to ResultBase.
/// </summary>
internal sealed class ContextTextFields : ResultBase
{
    private string _columnsInfo;
    private string _tablesInfo;
    private string _editStyles;
    private string _displayFormats;
    private string _validationRules;

    /// <summary>
    /// The DataWindow syntax parts made from a select: its columns, tables, edit styles, display
    /// formats and validation rules, each in the request's data format.
    /// </summary>
    public void SetColumnsInfo(string columnsInfo) => _columnsInfo = columnsInfo;

    public void SetTablesInfo(string tablesInfo) => _tablesInfo = tablesInfo;

    public void SetEditStyles(string editStyles) => _editStyles = editStyles;

    public void SetDisplayFormats(string displayFormats) => _displayFormats = displayFormats;

    public void SetValidationRules(string validationRules) => _validationRules = validationRules;

    public string GetColumnsInfo() => _columnsInfo;

    public string GetTablesInfo() => _tablesInfo;

    public string GetEditStyles() => _editStyles;

    public string GetDisplayFormats() => _displayFormats;

    public string GetValidationRules() => _validationRules;
}
