namespace RalmeLia.Data;

/// <summary>
/// Hands out parameter names from one prefix and one counter, so no two names repeat. A name asked
/// for an original value carries an "o" after the prefix.
/// </summary>
internal class ParameterNameGenerator
{
    private readonly string _prefix;
    private int _next;

    public ParameterNameGenerator(int start = 0)
    {
        _prefix = "p";
        _next = start;
    }

    public ParameterNameGenerator(string prefix)
    {
        _prefix = prefix;
    }

    /// <summary>
    /// The number the next name will carry.
    /// </summary>
    public int Count => _next;

    public string GenerateNext(bool isOriginal = false)
    {
        return _prefix + (isOriginal ? "o" : "") + _next++;
    }
}
