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
    private string _tag = string.Empty;

    public TaggedMessage(string first, string second, string third) : base(first, second, third)
    {
    }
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
