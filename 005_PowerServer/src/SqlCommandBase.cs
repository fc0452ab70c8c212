using RalmeLia.Data;

internal abstract class SqlCommandBase : DynamicRequestBase
{
    /// <summary>
    /// Tracks whether the raw SQL has already been turned into processed SQL and its parameters.
    /// </summary>
    private bool hasProcessed = false;
    private string rawSql = string.Empty;
    private string processedSql = string.Empty;
    private object?[] sqlParameters = new object?[0];
    private ISqlParameter[] inputParameters = new ISqlParameter[0];

    protected SqlCommandBase(string commandText, string role, string balance)
      : base(commandText, role, balance)
    {
    }
}
