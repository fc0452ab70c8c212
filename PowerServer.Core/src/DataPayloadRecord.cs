using PowerServer.Core;

/// <summary>
/// Command record that holds a data payload and its format.
/// </summary>
internal sealed class DataPayloadRecord : SqlCommandBase
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.DataStore_Retrieve;

    private object _data;
    private DwDataFormat _dataFormat;

    public DataPayloadRecord(string commandText, string name, string tag) : base(commandText, name, tag)
    {
    }

    public void SetData(object data) => _data = data;

    /// <summary>
    /// The row the client sent, which the reselect reads into its store.
    /// </summary>
    public string GetProcedureName() => _data?.ToString();

    /// <summary>
    /// A reselect sends back its one row.
    /// </summary>
    public int GetRowLimit() => 1;
}
