/// <summary>
/// The licence server address the health check reached, or the error of the last attempt.
/// </summary>
internal sealed class SourceKey
{
    private readonly string _key = string.Empty;
    private readonly string _value = string.Empty;
    private readonly string _error = string.Empty;

    public SourceKey(string key, string value)
    {
        _key = key;
        _value = value;
    }

    public SourceKey(string error)
    {
        _error = error;
    }

    public string Key() => _key;

    public string Value() => _value;

    public string Error() => _error;
}
