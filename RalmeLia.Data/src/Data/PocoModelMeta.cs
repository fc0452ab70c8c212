/*
 * Builds and holds the mapping metadata for a plain model class. There is one PocoPropertyMeta per
 * public instance property, plus table, join, where, having, grouping, ordering, union and select
 * settings read from the class attributes through ModelAttributeInfo. The constructor does all the
 * work once; afterwards only protected setters can change it. Lookups by property name ignore
 * case. Table mapping falls back from an explicit table, to the first FROM table, to the class
 * name.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection;

namespace RalmeLia.Data
{
    internal class PocoModelMeta : IPocoModelMeta
    {
        /// <summary>
        /// Id 0 stands for the model's own mapped table in GetFullTableName; other ids are looked
        /// up among the join and FROM tables.
        /// </summary>
        public static readonly int TABLE_ID = 0;
        /// <summary>
        /// Null when the model type and its base types carry no attributes.
        /// </summary>
        protected readonly ModelAttributeInfo _attribute;
        /// <summary>
        /// Holds the same entries as PropertyMap, typed as IPropertyMeta, so the explicit
        /// IModelMeta.PropertyMap can return it without converting on each call.
        /// </summary>
        private readonly IReadOnlyDictionary<string, IPropertyMeta> _propertyMetaMap;

        public PocoModelMeta(Type modelType)
        {
            ModelType     = modelType;
            // Sorting by MetadataToken generally follows declaration order, which GetProperties
            // does not promise. The position in this list becomes each property's Index.
            var properties = modelType.GetProperties(BindingFlags.Public | BindingFlags.Instance).OrderBy(m => m.MetadataToken).ToList();
            var metaList   = new List<IPropertyMeta>();
            var propertyMap   = new Dictionary<string, IPocoProperty>(StringComparer.OrdinalIgnoreCase);

            for (var index = 0; index < properties.Count; index++)
            {
                var propertyInfo = properties[index];
                var propertyMeta = CreatePropertyMeta(index, propertyInfo);
                metaList.Add(propertyMeta);
                // Because the map ignores case, Add throws if two property names differ only by
                // case.
                propertyMap.Add(propertyInfo.Name, propertyMeta);
            }

            Properties = metaList;
            PropertyMap = propertyMap;

            // These are empty defaults for a type without attributes; the attribute branch below
            // replaces them.
            SqlParameters = new List<ISqlParameter>();
            SqlWheres = new List<ISqlWhere>();
            SqlHavings = new List<ISqlHaving>();
            SubQueries = new List<ISubQuery>();
            SqlUnions = new List<ISqlUnion>();
            SqlSelects = new Dictionary<string, string>();
            Tables = new List<TableAttribute>();

            var attributes = modelType.GetAttributes();
            if (attributes.Count > 0)
            {
                _attribute = CreateModelAttributeInfo(attributes);

                SqlParameters = _attribute.SqlParameters;
                SqlWheres = _attribute.SqlWheres;
                SqlHavings = _attribute.SqlHavings;
                Tables = _attribute.Tables;
                SubQueries = _attribute.SubQueries;
                SqlUnions = _attribute.SqlUnions;
                SqlSelects = _attribute.SqlSelects;
                TableDefined = _attribute.TableDefined;
                Distinct = _attribute.Distinct;
                TopDefinded = _attribute.TopDefinded;
                TopRows = _attribute.TopRows;

                // For example, with no table attribute but a FROM table Orders in schema dbo
                // aliased o, MappedTable is Orders, MappedSchema is dbo and MappedTableAlias is o.
                if (_attribute.TableDefined)
                {
                    MappedTable = _attribute.Table;
                    MappedSchema = _attribute.Schema;
                }
                else if (_attribute.FromTables.Count > 0)
                {
                    var fromTable = _attribute.FromTables.First();
                    MappedTable = fromTable.Name;
                    MappedSchema = fromTable.Schema;
                    if (fromTable.AliasDefined)
                    {
                        MappedTableAlias = fromTable.Alias;
                    }
                }
                else
                {
                    // Attributes exist but declare neither a table nor a FROM source, so the class
                    // name is used, as in the no-attribute branch.
                    MappedTable = modelType.Name;
                }
            }
            else
            {
                MappedTable = modelType.Name;
            }

            // These flags are computed once here, while the matching list properties rebuild their
            // lists on every access.
            HasEmbeddedProperties = EmbeddedProperties.Count > 0;
            HasCascadeCreateProperties = CascadeCreateProperties.Count > 0;
            HasCascadeDeleteProperties = CascadeDeleteProperties.Count > 0;
            HasSetValueProperties = SetValueProperties.Count > 0;
            // Excludes not-mapped, embedded, foreign-alias and computed properties, ordered by
            // Index. For example, Id, Name, Orders (embedded) and Total (computed) yield Id and
            // Name.
            UpdatableProperties = PropertyMap.Values.Where(o => o.IsNotMapped == false && o.IsEmbedded == false && o.IsForeign == false && o.SqlCompute == null).OrderBy(o => o.Index).ToList();
            // Without an UpdateWhereStrategy attribute, updates match rows by key columns.
            UpdateWhereStrategy = _attribute?.UpdateWhereStrategy == null ? UpdateWhereStrategy.KeyColumns : _attribute.UpdateWhereStrategy.UpdateWhereStrategy;

            _propertyMetaMap = PropertyMap.ToDictionary(m => m.Key, m => m.Value as IPropertyMeta, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Leaves every property at its default; a subclass can set only the members with protected
        /// setters.
        /// </summary>
        protected PocoModelMeta()
        {

        }

        /// <summary>
        /// Called from the base constructor, so an override runs before any subclass constructor
        /// body. The same holds for CreatePropertyMeta, which is called once per property.
        /// </summary>
        protected virtual ModelAttributeInfo CreateModelAttributeInfo(IReadOnlyList<Attribute> attributes)
        {
            return new ModelAttributeInfo(attributes);
        }

        protected virtual PocoPropertyMeta CreatePropertyMeta(int index, PropertyInfo propertyInfo)
        {
            return new PocoPropertyMeta(this, index, propertyInfo);
        }

        public int PropertyCount => Properties.Count;

        /// <summary>
        /// An index at or beyond the count returns an empty string instead of throwing.
        /// </summary>
        public string NameOf(int index)
        {
            if (Properties.Count <= index) 
                return string.Empty;
            return Properties[index].Name;
        }

        /// <summary>
        /// The lookup ignores case; an unknown name throws NotPropertyException rather than
        /// returning -1.
        /// </summary>
        public int IndexOf(string name)
        {
            if (PropertyMap.TryGetValue(name, out var ctype))
            {
                return ctype.Index;
            }

            throw new NotPropertyException(name);
        }

        /// <summary>
        /// Resolves a table id to a schema-qualified name: id 0 is the mapped table, then the join
        /// tables, then the FROM tables, and the first match wins. For example, schema sales with
        /// table Orders gives sales.Orders, and no schema gives Orders. An unmatched id throws
        /// InvalidOperationException.
        /// </summary>
        public string GetFullTableName(int tableId)
        {
            if(tableId == TABLE_ID)
            {
                if (!string.IsNullOrWhiteSpace(MappedSchema))
                    return MappedSchema + "." + MappedTable;
                else
                    return MappedTable;
            }

            var joinTable = _attribute.JoinTables.Where(o => o.Id == tableId).FirstOrDefault();
            if (joinTable != null)
            {
                if (!string.IsNullOrWhiteSpace(joinTable.Schema))
                    return joinTable.Schema + "." + joinTable.Name;
                else
                    return joinTable.Name;
            }

            var fromTable = _attribute.FromTables.Where(o => o.Id == tableId).FirstOrDefault();
            if (fromTable != null)
            {
                if (!string.IsNullOrWhiteSpace(fromTable.Schema))
                    return fromTable.Schema + "." + fromTable.Name;
                else
                    return fromTable.Name;
            }

            throw new InvalidOperationException("Invalid table id, tableId: " + tableId);
        }

        /// <summary>
        /// Builds one parameter per key property, named by the property name in lower case and
        /// typed like the property; for example, OrderId becomes orderid.
        /// </summary>
        public IReadOnlyList<ISqlParameter> CreateParametersFromKeys()
        {
            var parameters = new List<ISqlParameter>();
            foreach(var keyProperty in KeyProperties)
            {
                parameters.Add(new SqlParameterAttribute(keyProperty.Name.ToLower(), keyProperty.DataType));
            }
            return parameters;
        }

        /// <summary>
        /// This and the lookups below return false for an unknown property name instead of
        /// throwing.
        /// </summary>
        public bool IsEmbedded(string propertyName)
        {
            if(!PropertyMap.TryGetValue(propertyName, out var property))
                return false;

            return property.IsEmbedded;
        }

        public bool IsCascadeCreate(string propertyName)
        {
            if (!PropertyMap.TryGetValue(propertyName, out var property))
                return false;

            return property.IsCascadeCreate;
        }

        public bool IsCascadeDelete(string propertyName)
        {
            if (!PropertyMap.TryGetValue(propertyName, out var property))
                return false;

            return property.IsCascadeDelete;
        }

        public bool IsContainerType(string propertyName)
        {
            if (!PropertyMap.TryGetValue(propertyName, out var property))
                return false;

            return property.IsContainerType;
        }

        /// <summary>
        /// Only real arrays count here; a List&lt;T&gt; property returns false even though
        /// IsContainerType is true.
        /// </summary>
        public bool IsArray(string propertyName)
        {
            if (!PropertyMap.TryGetValue(propertyName, out var property))
                return false;

            return property.DataType.IsArray;
        }

        public bool Contains(string name)
        {
            return PropertyMap.ContainsKey(name);
        }

        /// <summary>
        /// Each of these lists is rebuilt by filtering PropertyMap on every access, in dictionary
        /// enumeration order rather than by Index.
        /// </summary>
        public IReadOnlyList<IPocoProperty> KeyProperties =>
            PropertyMap.Values.Where(o => o.IsKey == true).ToList();

        public IReadOnlyList<IPocoProperty> EmbeddedProperties =>
            PropertyMap.Values.Where(o => o.IsEmbedded == true).ToList();

        public IReadOnlyList<IPocoProperty> CascadeCreateProperties =>
            PropertyMap.Values.Where(o => o.IsCascadeCreate == true).ToList();

        public IReadOnlyList<IPocoProperty> CascadeDeleteProperties =>
            PropertyMap.Values.Where(o => o.IsCascadeDelete == true).ToList();

        public IReadOnlyList<IPocoProperty> SetValueProperties =>
            PropertyMap.Values.Where(o => o.HasSetValueOperation == true).ToList();

        public IReadOnlyList<IPocoProperty> DefaultValueProperties => PropertyMap.Values.Where(o => o.Attribute.DefaultValueDefined == true).ToList();

        public bool HasEmbeddedProperties { get; }

        public bool HasCascadeCreateProperties { get; }

        public bool HasCascadeDeleteProperties { get; }

        public bool HasSetValueProperties { get; }

        public Type ModelType { get; }

        public string MappedTable { get; protected set; }

        public string MappedTableAlias { get; protected set; }

        public string MappedSchema { get; protected set; }

        public IReadOnlyList<IPropertyMeta> Properties { get; }

        public IReadOnlyDictionary<string, IPocoProperty> PropertyMap { get; }

        public virtual IReadOnlyList<IPocoProperty> UpdatableProperties { get; }

        public IReadOnlyList<ISqlParameter> SqlParameters { get; }

        public IReadOnlyList<TableAttribute> Tables { get; }

        public IReadOnlyList<ISubQuery> SubQueries { get; }

        public IReadOnlyList<ISqlWhere> SqlWheres { get; }

        public IReadOnlyList<ISqlHaving> SqlHavings { get; }

        /// <summary>
        /// Null when the model type has no attributes.
        /// </summary>
        public ISqlGroupBy SqlGroupBy => _attribute?.SqlGroupBy;

        public ISqlOrderBy SqlOrderBy => _attribute?.SqlOrderBy;

        public IReadOnlyList<ISqlUnion> SqlUnions { get; }

        public IReadOnlyDictionary<string, string> SqlSelects { get; }

        public UpdateWhereStrategy UpdateWhereStrategy { get; protected set; }

        public bool Distinct { get; }

        public bool TableDefined { get; }

        /// <summary>
        /// When _attribute is null the comparison is null &gt; 0, which is false; the same applies
        /// to HasJoinTable.
        /// </summary>
        public bool HasFromTable => _attribute?.FromTables.Count > 0;

        public bool HasJoinTable => _attribute?.JoinTables.Count > 0;

        public bool TopDefinded { get; }

        public int TopRows { get; }

        /// <summary>
        /// The explicit IModelMeta members expose the same data through the narrower interface
        /// types.
        /// </summary>
        IReadOnlyList<IPropertyMeta> IModelMeta.KeyProperties => KeyProperties;

        IReadOnlyList<IUpdatableProperty> IModelMeta.UpdatableProperties => UpdatableProperties;

        IReadOnlyDictionary<string, IPropertyMeta> IModelMeta.PropertyMap => _propertyMetaMap;
    }
}
