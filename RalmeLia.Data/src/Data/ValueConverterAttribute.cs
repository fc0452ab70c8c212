/*
 * Names a converter type for a property, and ValueConverterInfo instantiates it through Activator.
 * Only exactly DefaultValueConverter gets the property type as a constructor argument. Any other
 * type needs a parameterless constructor and must derive from ValueConverter, or creation or the
 * cast throws.
 */
namespace RalmeLia.Data
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ValueConverterAttribute : Attribute
    {
        public ValueConverterAttribute(Type valueConverterType)
        {
            this.ValueConverterType = valueConverterType;
        }

        public Type ValueConverterType { get; }
    }

    internal class ValueConverterInfo
    {
        public ValueConverterInfo(ValueConverterAttribute valueConverterAttribute, Type propertyType)
        {
            this.ValueConverterAttribute = valueConverterAttribute;
            var valueConverterType = this.ValueConverterAttribute.ValueConverterType;
            // Exact type comparison, so a class derived from DefaultValueConverter takes the
            // parameterless branch.
            if (valueConverterType == typeof(DefaultValueConverter))
            {
                this.ValueConverter = (ValueConverter)Activator.CreateInstance(valueConverterType, propertyType);
            }
            else
            {
                this.ValueConverter = (ValueConverter)Activator.CreateInstance(valueConverterType);
            }
        }

        public ValueConverterAttribute ValueConverterAttribute { get; }

        public ValueConverter ValueConverter { get; }
    }
}
