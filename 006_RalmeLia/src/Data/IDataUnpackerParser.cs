namespace RalmeLia.Data;

/// <summary>
/// Turns a raw string back into T.
/// </summary>
internal interface IDataUnpackerParser<T>
{
    T Parse(string value);
}
