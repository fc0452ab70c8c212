/*
 * Type synchronizer hooks for TypeValuePair, matching the EvaluateResult version. Convert returns
 * a new pair built with Utils.ChangeType, and ToString returns a string pair that keeps a null
 * value null.
 */
using System;
using System.Linq.Expressions;
using RalmeLia.Commons;

namespace RalmeLia.Expressions
{
    internal class TypeValueSynchronizer : TypeSynchronizer<TypeValuePair>
    {
        protected override TypeValuePair Convert(TypeValuePair node, Type type)
        {
            return new TypeValuePair(Utils.ChangeType(node.Value, type), type);
        }

        protected override Type GetType(TypeValuePair node)
        {
            var type = node.Type;

            // A declared object type is replaced by the runtime type of a non-null value and
            // stored back on the pair, so later lookups skip this step. A null value stays typed
            // as object.
            if (type == typeof(object) && node.Value != null)
            {
                type = node.Value.GetType();
                node.Type = type;
            }

            return type;
        }

        protected override TypeValuePair ToString(TypeValuePair node)
        {
            return new TypeValuePair(node.Value?.ToString(), typeof(string));
        }
    }
}
