/*
 * Mutable value paired with its declared type. TypeValueSynchronizer updates Type in place.
 */
using System;
using RalmeLia.Commons;

namespace RalmeLia.Expressions
{
    internal class TypeValuePair
    {
        public TypeValuePair(object value, Type type)
        {
            Type = type;
            Value = value;
        }

        public Type Type { get; set; }

        public object Value { get; set; }
    }
}
