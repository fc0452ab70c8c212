internal sealed class ProcedureCall
{
    private readonly string _name;
    private readonly object[] _parameters;

    /// <summary>
    /// The array is stored as given; later changes by the caller show through.
    /// </summary>
    public ProcedureCall(string name, object[] parameters)
    {
        _parameters = parameters;
        _name = name;
    }

    /// <summary>
    /// The statement the call runs.
    /// </summary>
    public string GetDataSourceFullName() => _name;

    public object[] GetParamValues() => _parameters ?? new object[0];
}

internal sealed class TaggedMessage : ParameterizedCommand2
{
    public override PowerServer.Core.DbRequestKind GetRequestKind() => PowerServer.Core.DbRequestKind.EStoreProcedure;

    private string _tag = string.Empty;

    public TaggedMessage(string first, string second, string third) : base(first, second, third)
    {
    }

    public void SetFunctionName(string functionName) => _tag = functionName;

    public string GetQuery() => _tag;

    public string GetDbType() => GetModuleOrModelName();

    /// <summary>
    /// The RPC arguments carry no null keyword of their own.
    /// </summary>
    public string GetNullKeyword() => string.Empty;
}

internal sealed class ResponseMessage : ResultBase
{
    private string _text;
    private int _status;
    private byte[] _content;
    private string _contentType;
    /// <summary>
    /// Version is fixed at 1 for every message.
    /// </summary>
    private readonly int _version = 1;
    private string _encoding = StringResolver.GetString(-1034314894);

    /// <summary>
    /// The row count of the blob select, later the code of the format its payload is in.
    /// </summary>
    public void RowCount(int value) => _status = value;

    public int RowCount() => _status;

    public int GetRowCount() => _status;

    /// <summary>
    /// The blob as text; read back as its length.
    /// </summary>
    public void Payload(string text) => _text = text;

    public int Payload() => _text?.Length ?? 0;

    public string GetResult() => _text;

    public byte[] GetData() => _content ?? (_text is null ? null : System.Text.Encoding.UTF8.GetBytes(_text));

    public int GetColumnCount() => _text is null ? 0 : 1;

    public string GetColumnsData() => _contentType;

    public string GetCharcode() => _encoding;
}

internal sealed class PlaceholderType
{
}
