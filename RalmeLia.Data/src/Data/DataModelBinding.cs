namespace RalmeLia.Data
{
    /// <summary>
    /// Binds the columns of a result set to model properties. A column binds to the first
    /// bindable property whose column alias, mapped column or name equals the column name
    /// (ignoring case); columns without a property and properties without a column stay unbound.
    /// </summary>
    internal class DataModelBinding
    {
        private readonly List<DataPropertyBinding> _properties = new List<DataPropertyBinding>();

        public DataModelBinding(IList<DbColumnInfo> columnSchema, IPocoModelMeta modelMeta, ITypeMapper typeMapper)
        {
            var bound = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var properties = modelMeta.PropertyMap.Values.Where(p => p.IsBindable).OrderBy(p => p.Index).ToList();

            foreach (var column in columnSchema)
            {
                var property = properties.FirstOrDefault(p => !bound.Contains(p.Name) && IsEqual(p.ColumnAlias, column.ColumnName))
                    ?? properties.FirstOrDefault(p => !bound.Contains(p.Name) && IsEqual(p.MappedColumn, column.ColumnName))
                    ?? properties.FirstOrDefault(p => !bound.Contains(p.Name) && IsEqual(p.Name, column.ColumnName));

                if (property != null)
                {
                    bound.Add(property.Name);
                    _properties.Add(new DataPropertyBinding(property, column, FindMapping(typeMapper, property, column)));
                }
            }
        }

        /// <summary>
        /// For a dynamic model each column is its own property, matched by column ordinal.
        /// </summary>
        public DataModelBinding(IList<DbColumnInfo> columnSchema, IDynamicModelMeta modelMeta, ITypeMapper typeMapper)
        {
            foreach (var column in columnSchema)
            {
                var property = modelMeta.PropertyMap.Values.FirstOrDefault(p => p.Index == column.ColumnOrdinal);
                if (property != null)
                {
                    _properties.Add(new DataPropertyBinding(property, column, FindMapping(typeMapper, property, column)));
                }
            }
        }

        public IReadOnlyList<DataPropertyBinding> Properties => _properties;

        private static bool IsEqual(string name, string columnName)
        {
            return !string.IsNullOrEmpty(name) && string.Equals(name, columnName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The mapping of the property type, so that values arrive in that type; failing that the
        /// column's, and the pass-through null mapping last.
        /// </summary>
        private static TypeMapping FindMapping(ITypeMapper typeMapper, IPropertyMeta property, DbColumnInfo column)
        {
            return typeMapper.FindMapping(property.DataType)
                ?? typeMapper.FindMapping(column.DataType)
                ?? TypeMapping.NullMapping;
        }
    }
}
