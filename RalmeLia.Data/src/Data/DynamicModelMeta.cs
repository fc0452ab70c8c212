/*
 * Builds property metadata for DynamicModel rows from either a name-to-type map or a
 * name-to-column-schema map. Each constructor turns every entry into a DynamicPropertyMeta through
 * the virtual CreatePropertyMeta. It keeps one ordered list and one case-insensitive name map that
 * hold the same instances. The schema constructor also works out a single mapped table when the
 * columns allow it. Lookups by name (IndexOf, Contains) ignore case, and lookups by position read
 * the ordered list.
 */
namespace RalmeLia.Data
{
    /// <summary>
    /// select * from t_product
    /// 上面的查询没有select列，本次功能意在实现这种动态查询对映射优化
    /// </summary>
    internal class DynamicModelMeta : IDynamicModelMeta
    {
        /// <summary>
        /// Second view of PropertyMap typed as IPropertyMeta, used for the explicit
        /// IModelMeta.PropertyMap; IReadOnlyDictionary is not covariant in its value type, so the
        /// IDynamicProperty map cannot be returned as is.
        /// </summary>
        readonly IReadOnlyDictionary<string, IPropertyMeta> _properyMetaMap;
        public Type ModelType { get; } = typeof(DynamicModel);

        public DynamicModelMeta(IDictionary<string, Type> properties)
        {
            var propertyMetaList = new List<IPropertyMeta>();
            var propertyMap = new Dictionary<string, IDynamicProperty>(StringComparer.OrdinalIgnoreCase);

            // Indexes follow the dictionary's enumeration order from 0, so the first entry gets 0
            // and the third gets 2.
            int index = 0;
            foreach (var kv in properties)
            {
                var propertyMeta = CreatePropertyMeta(index++, kv.Key, kv.Value);
                propertyMetaList.Add(propertyMeta);
                // The map ignores case, so keys such as "Name" and "name" make Add throw
                // ArgumentException.
                propertyMap.Add(kv.Key, propertyMeta);
            }

            Properties = propertyMetaList;
            this.PropertyMap = propertyMap;

            this.UpdatableProperties = this.PropertyMap.Values.ToList<IUpdatableProperty>();
            _properyMetaMap = this.PropertyMap.ToDictionary(m => m.Key, y => (IPropertyMeta)y.Value, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 动态模型列属性 
        /// </summary>
        /// <param name="properties"></param>
        public DynamicModelMeta(IDictionary<string, DbColumnInfo> properties)
        {
            var propertyMetaList = new List<IPropertyMeta>();
            var propertyMap = new Dictionary<string, IDynamicProperty>(StringComparer.OrdinalIgnoreCase);

            // Each column becomes "schema.table" with null parts left empty: a column with neither
            // part gives ".", and one from t_product with no schema gives ".t_product".
            var arrTables = properties.Select(m => m.Value).ToList()
                .Select(m => $"{m.TableSchema ?? string.Empty}.{m.Table ?? string.Empty}")
                .Distinct()
                .ToList();

            // Takes the first real table and trims the leading dot of a schema-less name, so
            // ".t_product" becomes "t_product".
            var firstTable = arrTables.FirstOrDefault(m => !m.Equals("."))?.TrimStart('.');
            if (!string.IsNullOrWhiteSpace(firstTable))
            {
                // MappedTable is set only when all columns share one table, optionally beside
                // columns with no table: {".t_product", "."} maps to t_product, while {".a", ".b"}
                // leaves it null.
                if (arrTables.Count == 1 
                    || (arrTables.Count == 2 && arrTables.Contains(".")))
                {
                    MappedTable = firstTable;
                }
            }

            foreach (var kv in properties)
            {
                var propertyMeta = CreatePropertyMeta(kv.Key, kv.Value);
                propertyMetaList.Add(propertyMeta);
                propertyMap.Add(kv.Key, propertyMeta);
            }

            Properties = propertyMetaList;
            this.PropertyMap = propertyMap;

            this.UpdatableProperties = this.PropertyMap.Values.ToList<IUpdatableProperty>();
            _properyMetaMap = this.PropertyMap.ToDictionary(m => m.Key, y => (IPropertyMeta)y.Value, StringComparer.OrdinalIgnoreCase);
        }

        public int PropertyCount => Properties.Count;

        public IReadOnlyList<IPropertyMeta> Properties { get; }

        public IReadOnlyDictionary<string, IDynamicProperty> PropertyMap { get; }

        /// <summary>
        /// Filtered anew on each access, so it reflects IsKey at call time and allocates a new list
        /// every call.
        /// </summary>
        public IReadOnlyList<IDynamicProperty> KeyProperties => PropertyMap.Values.Where(m => m.IsKey).ToList();

        public virtual IReadOnlyList<IUpdatableProperty> UpdatableProperties { get; }

        IReadOnlyList<IPropertyMeta> IModelMeta.KeyProperties => KeyProperties;

        IReadOnlyList<IUpdatableProperty> IModelMeta.UpdatableProperties => UpdatableProperties;

        IReadOnlyDictionary<string, IPropertyMeta> IModelMeta.PropertyMap => _properyMetaMap;

        /// <summary>
        /// Neither constructor assigns these, so they keep their defaults unless a derived class
        /// sets them.
        /// </summary>
        public string MappedTable { get; protected set; }

        public string MappedTableAlias { get; protected set; }

        public string MappedSchema { get; protected set; }

        public UpdateWhereStrategy UpdateWhereStrategy { get; protected set; }

        public int IndexOf(string name)
        {
            // Case-insensitive lookup; an unknown name throws NotPropertyException rather than
            // returning -1.
            if (this.PropertyMap.TryGetValue(name, out var property))
            {
                return property.Index;
            }

            throw new NotPropertyException(name);
        }

        public string NameOf(int index)
        {
            // Indexes at or past the end give an empty string; only that bound is checked before
            // the list indexer is used.
            if (this.Properties.Count <= index) return string.Empty;
            return this.Properties[index].Name;
        }

        public bool Contains(string name) => PropertyMap.ContainsKey(name);

        /// <summary>
        /// Called from the base constructors, so an override runs before a derived constructor body
        /// and must not rely on fields set there.
        /// </summary>
        protected virtual DynamicPropertyMeta CreatePropertyMeta(int index, string name, Type type)
            => new DynamicPropertyMeta(index, name, type);

        protected virtual DynamicPropertyMeta CreatePropertyMeta(string propertyname, DbColumnInfo columnSchema)
            => new DynamicPropertyMeta(propertyname, columnSchema);
    }
}
