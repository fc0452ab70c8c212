namespace RalmeLia.Data
{
    /// <summary>
    /// One model property bound to one result column, with the type mapping that changes the
    /// column's values to the property's type.
    /// </summary>
    internal class DataPropertyBinding
    {
        public DataPropertyBinding(IBindableProperty property, DbColumnInfo dbColumnInfo, TypeMapping typeMapping)
        {
            Property = property;
            DbColumnInfo = dbColumnInfo;
            TypeMapping = typeMapping;
        }

        public IBindableProperty Property { get; }

        public DbColumnInfo DbColumnInfo { get; }

        public TypeMapping TypeMapping { get; }
    }
}
