/*
 * Property attribute carrying a SaveStrategy; PropertyAttributeInfo uses it in place of its Save
 * default, one per property.
 */
using RalmeLia.Commons;

namespace RalmeLia.Data
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class PropertySaveAttribute : Attribute, IPropertySave
    {
        public PropertySaveAttribute(SaveStrategy saveStrategy)
        {
            this.SaveStrategy = saveStrategy;
        }

        public SaveStrategy SaveStrategy { get; }
    }

}
