/// <summary>
/// Pairs a message with a ConfigSection of headers; the parameterless form keeps an empty message
/// and null headers.
/// </summary>
internal sealed class TaggedValue
{
    private readonly ConfigSection headers;
    private readonly string message = string.Empty;
    public TaggedValue() { }
    public TaggedValue(string message, ConfigSection headers)
    {
        this.message = message;
        this.headers = headers;
    }
}
