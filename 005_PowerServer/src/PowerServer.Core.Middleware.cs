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
}

internal sealed class PlaceholderType
{
}
