/*
 * Immutable name and type pair describing one property of a generated dynamic class.
 */
using System;

namespace RalmeLia.Expressions
{
    internal class DynamicProperty
    {
        public DynamicProperty(string name, Type type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        public Type Type { get; }
    }
}
