/*
 * Abstraction over JSON handling. It hands out node readers and writers for working through a JSON
 * tree, and converts objects to and from JSON text, either by a generic type or by a Type known
 * only at run time.
 */
using System;
using Utf8Json;

namespace RalmeLia.Data
{
    internal interface IJsonProvider
    {
        INodeReader GetNodeReader(string raw);

        INodeWriter GetNodeWriter();

        string SerializeObject(object value);

        T DeserializeObject<T>(string value);

        object DeserializeObject(string value, Type type);
    }
}
