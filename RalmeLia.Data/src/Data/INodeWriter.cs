/*
 * Writer for a tree of named data nodes. Opening an array, object or value returns a writer for
 * it. Arrays and objects have their own end calls, and null, plain values or raw text can be
 * written in place.
 */
namespace RalmeLia.Data
{
    internal interface INodeWriter
    {
        INodeWriter WriteAsArray(string name);

        INodeWriter WriteAsObject(string name);

        INodeWriter WriteAsValue(string name);

        void WriteNull();

        void WriteEndArray();

        void WriteEndObject();

        void WriteValue(object value);

        void WriteRawValue(string raw);
    }
}
