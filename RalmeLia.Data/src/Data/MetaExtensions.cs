/*
 * Collects a type's own custom attributes together with those of its base classes, base-most
 * first, stopping before System.Object. When an attribute type disallows multiple uses, a derived
 * class's instance replaces the inherited one at the same list position instead of being appended.
 */
using System.Reflection;

namespace RalmeLia.Data
{
    internal static class MetaExtensions
    {
        public static IReadOnlyList<Attribute> GetAttributes(this Type type)
        {
            return GetTypeAttributes(type).Select(m=> m as Attribute).ToList();
        }

        private static IReadOnlyList<object> GetTypeAttributes(Type type)
        {
            List<object> attributes = new List<object>();
            // Recursing into the base type first puts the ancestors' attributes in the list before
            // this type's are merged over them.
            if (type.BaseType != null && type.BaseType != typeof(object))
            {
                attributes.AddRange(GetTypeAttributes(type.BaseType));
                AddAttributes(type, attributes);
                return attributes;
            }

            AddAttributes(type, attributes);
            return attributes;
        }

        private static void AddAttributes(Type type,List<object> attributes)
        {
            var typeAttributes = type.GetCustomAttributes(false);
            int index = -1;
            object? selected = null;
            foreach (var attribute in typeAttributes)
            {
                var attributeUsage = attribute.GetType().GetCustomAttribute<AttributeUsageAttribute>();
                // For example, if a base class and a derived class both carry attribute X, and X's
                // usage has AllowMultiple false, the derived X overwrites the base X at the base's
                // index. Other attributes are appended.
                if (attributeUsage != null && !attributeUsage.AllowMultiple)
                {
                    selected = attributes.FirstOrDefault(m => m.GetType() == attribute.GetType());
                    if (selected != null)
                    {
                        index = attributes.IndexOf(selected);
                        attributes.RemoveAt(index);
                        attributes.Insert(index, attribute);
                        continue;
                    }
                }
                attributes.Add(attribute);
            }
        }
    }
}
