/*
 * Static helpers for models: detecting DynamicModel types, comparing two values strictly, and
 * turning a property-selector lambda into its PropertyInfo.
 */
using System.Linq.Expressions;
using System.Reflection;
using RalmeLia.Commons;

namespace RalmeLia.Data
{
    internal class ModelHelper
    {
        public static bool IsDynamicModel(Type modelType)
        {
            return typeof(DynamicModel).IsAssignableFrom(modelType);
        }

        public static bool IsValueEquals(object value1, object value2)
        {
            if (value1 == null && value2 == null) return true;

            if ((value1 == null && value2 != null) ||
                (value1 != null && value2 == null)) return false;

            // Different runtime types count as unequal even when the values match, so boxed int 1
            // and boxed long 1 compare false.
            if (value1.GetType() != value2.GetType()) return false;

            return value1.Equals(value2);
        }

        public static PropertyInfo ExtractProperty<TModel>(Expression<Func<TModel, object>> property)
        {
            // A null selector yields null. When ExtractProperty finds no property, the method
            // throws InvalidOperationException.
            if (property == null) return null;

            var propertyInfo = property.ExtractProperty();
            if (propertyInfo == null)
            {
                throw new InvalidOperationException("Selected member is not a property");
            }

            return propertyInfo;
        }
    }
}
