/*
 * Converts a value of a given type to a nullable string, and a string back to T.
 */
using System;

namespace RalmeLia.Data;

internal interface IDataPackerParser
{
    string? Parse(object value, Type type);

    T Convert<T>(string value);
}
