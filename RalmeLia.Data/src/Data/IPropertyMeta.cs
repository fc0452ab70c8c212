/*
 * Base property metadata: position, name, CLR type and whether the value can be null.
 * IPocoProperty builds on it.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace RalmeLia.Data
{
    public interface IPropertyMeta
    {
        int Index { get; }

        string Name { get; }

        Type DataType { get; }

        bool IsNullable { get; }
    }
}
