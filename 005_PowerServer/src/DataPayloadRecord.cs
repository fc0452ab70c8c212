using PowerServer.Core;

/// <summary>
/// Command record that holds a data payload and its format.
/// </summary>
internal sealed class DataPayloadRecord : SqlCommandBase
{
    private object _data;
    private DwDataFormat _dataFormat;

    public DataPayloadRecord(string commandText, string name, string tag) : base(commandText, name, tag)
    {
    }
}
