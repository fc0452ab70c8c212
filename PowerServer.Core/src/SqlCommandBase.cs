/*
 * Adds SQL command state to DynamicRequestBase: raw SQL, DataWindow syntax, a dynamic flag,
 * positional arguments and typed SQL parameters. The fields start non-null and each setter turns
 * null into an empty string or array, so these getters never return null.
 */
using RalmeLia.Data;

internal abstract class SqlCommandBase : DynamicRequestBase
{
    private bool hasProcessed = false;
    private string rawSql = string.Empty;
    private string processedSql = string.Empty;
    private object?[] sqlParameters = new object?[0];
    private ISqlParameter[] inputParameters = new ISqlParameter[0];
    private bool isDynamic;
    private string dwSyntax = string.Empty;

    protected SqlCommandBase(string commandText, string role, string balance)
      : base(commandText, role, balance)
    {
    }

    /// <summary>
    /// A dynamic DataWindow is built from its SQL or syntax; any other from its DataObject, the model
    /// name.
    /// </summary>
    public bool IsDynamic() => isDynamic;

    public void SetDynamic(bool dynamic) => isDynamic = dynamic;

    public string GetSql() => rawSql;

    public void SetSql(string sql)
    {
        rawSql = sql ?? string.Empty;
        // SetSql clears hasProcessed on every call, even when the new text equals the old.
        hasProcessed = false;
    }

    public string GetDwSyntax() => dwSyntax;

    public void SetDwSyntax(string syntax) => dwSyntax = syntax ?? string.Empty;

    public object?[] GetParameters() => sqlParameters;

    public void SetArguments(object?[] arguments) => sqlParameters = arguments ?? new object?[0];

    public ISqlParameter[] GetSqlParameters() => inputParameters;

    public void SetSqlParameters(ISqlParameter[] parameters) => inputParameters = parameters ?? new ISqlParameter[0];

    /// <summary>
    /// The DataObject name comes from the base request's module or model name, not from a field of
    /// this class.
    /// </summary>
    public string GetDataObject() => GetModuleOrModelName();
}
