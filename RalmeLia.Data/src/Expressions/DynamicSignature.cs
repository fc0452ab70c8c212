/*
 * Cache key for DynamicFactory. Two signatures are equal only when they list the same names with
 * the same types in the same order. The hash is computed once by XOR over each name hash and type
 * hash, so it ignores order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Expressions
{
    internal class DynamicSignature : IEquatable<DynamicSignature>
    {
        private readonly int _hashCode;
        private readonly DynamicProperty[] _properties;

        public DynamicSignature(IEnumerable<DynamicProperty> properties)
        {
            _hashCode = 0;
            _properties = properties.ToArray();
            foreach (var p in properties)
            {
                // Because XOR is order-free, a pair with the same entries in a different order
                // gets the same hash. Equals still tells the two apart.
                _hashCode ^= p.Name.GetHashCode() ^ p.Type.GetHashCode();
            }
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }

        public override bool Equals(object obj)
        {
            return obj is DynamicSignature other && Equals(other);
        }

        public bool Equals(DynamicSignature other)
        {
            if (_properties.Length != other._properties.Length) return false;

            // Compares entries position by position. For example, (a:int, b:string) and (b:string,
            // a:int) hash the same but fail here, so they get separate classes.
            for (int i = 0; i < _properties.Length; i++)
            {
                if ((_properties[i].Name != other._properties[i].Name)
                    || (_properties[i].Type != other._properties[i].Type))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
