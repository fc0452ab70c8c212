/*
 * Holds a value and formats it as a string for a given DataFormat.
 */
namespace RalmeLia.Data;

internal interface IDataPackerFormater
{
    string Format(DataFormat format);

    object? Value { get; }
}
