/*
 * Minimal identity of a property: its position, name and CLR type.
 */
using System;

namespace RalmeLia.Data
{
    public interface IPropertyInfo
    {
        int Index { get; }

        string Name { get; }

        Type DataType { get; }
    }
}
