namespace RalmeLia.Data;

/// <summary>
/// Turns a raw string back into T.
/// </summary>
internal interface IDataUnpackerParser<T>
{
    T Parse(string value);
}

/// <summary>
/// Object-typed parser, for data types known only at run time.
/// </summary>
internal interface IDataUnpackerParser : IDataUnpackerParser<object>
{
}
