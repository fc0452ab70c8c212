/*
 * Column metadata built from plain values rather than an attribute; the type is reduced to its
 * full name at construction, so a null type fails there.
 */
namespace RalmeLia.Data
{
    public class DynamicModeColumnAttributeInfo : IColumn
    {
        public DynamicModeColumnAttributeInfo(string name, int order, Type type) {
            Name = name;
            Order = order;
            TypeName = type.FullName;
        }
        public string Name { get; set; }
        public int Order { get; set; }
        public string TypeName { get; set; }
        public bool NameDefined => !string.IsNullOrWhiteSpace(Name);
    }
}
