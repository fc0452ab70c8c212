/*
 * Holds SQL default text for a property, which PropertyAttributeInfo copies into its
 * SqlDefaultValue.
 */
using RalmeLia.Commons;

namespace RalmeLia.Data
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class SqlDefaultValueAttribute : Attribute, ISqlDefaultValue
    {
        public SqlDefaultValueAttribute(string defaultValue)
        {
            // Unlike the other attributes here, the check runs before assignment.
            Check.NotEmpty(defaultValue, nameof(defaultValue));
            this.DefaultValue = defaultValue;
        }
        public string DefaultValue { get; }

    }
}
