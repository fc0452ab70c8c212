/*
 * Describes one public property of a plain model class. It reads the property's mapping attributes
 * once into a PropertyAttributeInfo and exposes them as flags, column names and SQL fragments.
 * Most members are worked out from that info on each access. HasConversion and ValueConverter are
 * settable, so ModelMetaManager can attach a default converter later. The property keeps a
 * reference to its owning model metadata to decide whether a column belongs to another table.
 */
using RalmeLia.Commons;
using System.Collections;
using System.Reflection;

namespace RalmeLia.Data
{
    internal class PocoPropertyMeta : IPocoProperty
    {
        /// <summary>
        /// Read only later by IsForeignColumn, because the owner passes itself in before its table
        /// fields are set.
        /// </summary>
        private readonly IPocoModelMeta _modelMeta;
        public PocoPropertyMeta(IPocoModelMeta modelMeta, int index, PropertyInfo propertyInfo)
        {
            _modelMeta   = modelMeta;
            Index        = index;
            Name         = propertyInfo.Name;
            DataType     = propertyInfo.PropertyType;
            PropertyInfo = propertyInfo;
            IsNullable = DataType.IsNullable();

            Attribute = CreatePropertyAttributeInfo(index, propertyInfo);

            HasConversion = Attribute.HasConversion;
            // Without a converter attribute, ValueConverter stays null until it is set from
            // outside.
            if(HasConversion)
            {
                ValueConverter = Attribute.ValueConverterInfo.ValueConverter;
            }
        }

        protected virtual PropertyAttributeInfo CreatePropertyAttributeInfo(int index, PropertyInfo propertyInfo)
        {
            return new PropertyAttributeInfo(index, propertyInfo);
        }

        public PropertyInfo PropertyInfo { get; }

        public PropertyAttributeInfo Attribute { get; }

        public bool IsEmbedded => Attribute.IsEmbedded;

        public Type EmbeddedType
        {
            get
            {
                // Gives the element type for arrays, the first generic argument for container
                // types, and otherwise the property type itself. For example, int[] gives int,
                // List<Order> gives Order, and Order gives Order.
                return DataType.IsArray ? DataType.GetElementType()
                    : IsContainerType ? DataType.GenericTypeArguments[0] : DataType;
            }
        }

        public bool IsContainerType
        {
            get
            {
                // Any generic type that implements non-generic IEnumerable also counts, so
                // Dictionary<int, Order> qualifies and its EmbeddedType is int. A non-generic type
                // such as string does not count, even though it is enumerable.
                return DataType.IsArray ||
                       (DataType.IsGenericType &&
                       (DataType.GetGenericTypeDefinition() == typeof(IList<>) ||
                       DataType.GetGenericTypeDefinition() == typeof(ICollection<>) ||
                       DataType.GetGenericTypeDefinition() == typeof(IEnumerable<>) ||
                       DataType.GetInterfaces().Contains(typeof(IEnumerable))));
            }
        }

        public int Index { get; }

        public string Name { get; }

        /// <summary>
        /// The column name comes from SqlColumn's column first, then from an explicitly named
        /// Column attribute, then from the property name.
        /// </summary>
        public virtual string MappedColumn
        {
            get
            {
                if (!Attribute.SqlColumnDefined)
                {
                    return Attribute.ColumnDefined && Attribute.Column.NameDefined ? Attribute.Column.Name : Name;
                }
                else
                {
                    return Attribute.SqlColumn.Column;
                }
            }
        }

        /// <summary>
        /// Same order as MappedColumn, but null instead of the property name when no column is
        /// named.
        /// </summary>
        public virtual string ColumnName
        {
            get
            {
                if (!Attribute.SqlColumnDefined)
                {
                    return Attribute.ColumnDefined && Attribute.Column.NameDefined ? Attribute.Column.Name : null;
                }
                else
                {
                    return Attribute.SqlColumn.Column;
                }
            }
        }

        /// <summary>
        /// The alias comes from SqlColumn when it defines one, otherwise from a SqlComputer
        /// attribute with an alias, else null.
        /// </summary>
        public string ColumnAlias
        {
            get
            {
                if (!Attribute.SqlColumnDefined || !Attribute.SqlColumn.ColumnAliasDefined)
                {
                    return Attribute.SqlComputerDefined && Attribute.SqlComputer.AliasDefined ? Attribute.SqlComputer.Alias : null;
                }
                else
                {
                    return Attribute.SqlColumn.ColumnAlias;
                }
            }
        }

        /// <summary>
        /// -1 when neither SqlColumn nor SqlComputer is defined.
        /// </summary>
        public int ColumnOrder
        {
            get
            {
                if (!Attribute.SqlColumnDefined)
                {
                    return Attribute.SqlComputerDefined ? Attribute.SqlComputer.Order : -1;
                }
                else
                {
                    return Attribute.SqlColumn.Order;
                }
            }
        }

        public Type DataType { get; }

        public bool IsNullable { get; }

        /// <summary>
        /// Not-mapped and embedded properties are left out of value binding.
        /// </summary>
        public bool IsBindable => !Attribute.IsNotMapped && !Attribute.IsEmbedded;

        public bool IsForeign => IsForeignColumn();

    	/// <summary>
    	/// A column is foreign only when its SqlColumn names a table alias that differs, ignoring
    	/// case, from the model's own table. If the model has an alias, only that alias is
    	/// compared. If the model has a schema, both the schema.table and schema.alias forms are
    	/// compared. For example, model dbo.Orders with column alias Orders gives dbo.Orders
    	/// against dbo.Orders, so it is not foreign; the alias Customers is foreign.
    	/// </summary>
    	private bool IsForeignColumn()
    	{
        	bool isForeign = Attribute.SqlColumnDefined && Attribute.SqlColumn.TableAliasDefined;
	        bool isValid = false;
    	    if(false == isForeign)
    	    {
    	        return isValid;
    	    }

    	    if (string.IsNullOrWhiteSpace(_modelMeta.MappedTableAlias))
    	    {
    	        if (!string.IsNullOrEmpty(_modelMeta.MappedSchema))
    	        {
    	            string tableName = _modelMeta.MappedSchema + "." + _modelMeta.MappedTable;
    	            isValid = !tableName.Equals(Attribute.SqlColumn.TableAlias, StringComparison.OrdinalIgnoreCase);
    	            if (isValid)
    	            {
    	                string qualifiedAlias = _modelMeta.MappedSchema + "." + Attribute.SqlColumn.TableAlias;
    	                isValid = !tableName.Equals(qualifiedAlias, StringComparison.OrdinalIgnoreCase);
    	            }
    	        }
    	        else
    	        {
    	            isValid = !_modelMeta.MappedTable.Equals(Attribute.SqlColumn.TableAlias, StringComparison.OrdinalIgnoreCase);
    	        }
    	    }
    	    else
    	    {
    	        isValid = !_modelMeta.MappedTableAlias.Equals(Attribute.SqlColumn.TableAlias, StringComparison.OrdinalIgnoreCase);
    	    }

    	    return isValid;
    	}

        public bool IsCompute => Attribute.SqlComputerDefined;

        public bool IsNotMapped => Attribute.IsNotMapped;

        public bool IsKey => Attribute.IsKey;

        public bool IsIdentity => Attribute.IsIdentity;

        public bool IsNotInUpdate => Attribute.IsNotInUpdate;

        public bool IsConcurrencyCheck => Attribute.IsConcurrencyCheck;

        public bool IsJsonIgnore => Attribute.IsJsonIgnore;

        public bool IsXmlIgnore => Attribute.IsXmlIgnore;

        public virtual SaveStrategy SaveStrategy => Attribute.PropertySave.SaveStrategy;

        /// <summary>
        /// A cascade flag needs an embedded property whose ModelEmbedded attribute enables that
        /// cascade.
        /// </summary>
        public bool IsCascadeCreate => Attribute.IsEmbedded && Attribute.ModelEmbedded != null && Attribute.ModelEmbedded.CascadeCreate;

        public bool IsCascadeDelete => Attribute.IsEmbedded && Attribute.ModelEmbedded != null && Attribute.ModelEmbedded.CascadeDelete;

        public bool HasSetValueOperation => Attribute.IsEmbedded && Attribute.HasSetValueOperation;

        public ISqlColumn SqlColumn => Attribute.SqlColumn;

        public ISqlCompute SqlCompute => Attribute.SqlComputer;

        public ISqlEmbedded SqlEmbedded => Attribute.SqlEmbedded;

        public IModelEmbedded ModelEmbedded => Attribute.ModelEmbedded;

        public IReadOnlyList<ISetValue> SetValueOperations => Attribute.SetValueOperations;

        public bool IsNotInWhere => Attribute.IsNotInWhere;

        public bool IsTimestamp => Attribute.IsTimestamp;

        public bool HasConversion { get; set; }

        public ValueConverter ValueConverter { get; set; }

        /// <summary>
        /// SqlColumn's type name wins when defined; otherwise the Column attribute's type name is
        /// used, or null without one.
        /// </summary>
        public string TypeName
        {
            get
            {
                if (!Attribute.SqlColumnDefined || !SqlColumn.TypeNameDefined)
                {
                    return !Attribute.ColumnDefined ? null : Attribute.Column.TypeName;
                }
                else
                {
                    return Attribute.SqlColumn.TypeName;
                }
            }
        }
    }
}
