/*
 * Collects the mapping flags and settings of one model property, either from a dynamic column
 * description or by scanning the property's custom attributes through reflection. The reflection
 * path seeds a Save strategy and hands the attributes to InitAttributes. It then turns a string
 * default on a Guid property into a Guid. InitAttributes first offers every attribute to the
 * virtual TryParseAttribute, so a derived class can claim an attribute and bypass the built-in
 * handling. Anything no attribute sets keeps its type default.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection;
using System.Xml.Serialization;

namespace RalmeLia.Data
{
    public class PropertyAttributeInfo
    {
        /// <summary>
        /// Only Column is set here; every flag stays false and PropertySave and SetValueOperations
        /// stay null, unlike the reflection constructor.
        /// </summary>
        public PropertyAttributeInfo(DynamicModeColumnAttributeInfo attributeInfo)
        {
            Column = attributeInfo;
        }
        public PropertyAttributeInfo(int index, PropertyInfo propertyInfo)
        {
            // Seeded before the scan so a PropertySaveAttribute on the property can replace it.
            PropertySave = new PropertySaveAttribute(SaveStrategy.Save);

            var attributes = propertyInfo.GetCustomAttributes();
            // A property with no attributes skips InitAttributes, leaving SetValueOperations null
            // rather than an empty list.
            if (attributes.Count() > 0)
            {
                InitAttributes(index, propertyInfo, attributes);

                // DefaultValueAttribute cannot carry a Guid constant, so a Guid default is written
                // as a string and parsed here.
                if(propertyInfo.PropertyType == typeof(Guid) || propertyInfo.PropertyType == typeof(Guid?) )
                {
                    if (DefaultValueDefined)
                    {
                        // Re-reads the raw constructor arguments and takes the first string one;
                        // if there is none, the default typed argument has a null Value and
                        // TryParse fails.
                        var constrArg = propertyInfo.GetCustomAttributesData()
                            .FirstOrDefault(m => m.AttributeType == typeof(DefaultValueAttribute))
                            .ConstructorArguments
                            .FirstOrDefault(m => m.Value is string);

                        // If parsing fails, DefaultValue keeps the value the attribute itself
                        // stored.
                        if (Guid.TryParse(constrArg.Value?.ToString(), out var guid))
                            DefaultValue = guid;
                    }
                }
            }
        }

        public bool IsKey { get; protected set; }
        public bool IsIdentity { get; protected set; }
        public bool IsNotInWhere { get; private set; }
        public bool IsNotInUpdate { get; private set; }
        public bool IsNotMapped { get; protected set; }
        public bool IsConcurrencyCheck { get; protected set; }
        public bool IsTimestamp { get; private set; }
        public bool IsCondition { get; private set; }
        public bool IsJsonIgnore { get; private set; }
        public bool IsXmlIgnore { get; private set; }

        public bool ColumnDefined { get; private set; }
        public bool SqlColumnDefined { get; protected set; }
        public bool SqlComputerDefined { get; private set; }
        public bool DefaultValueDefined { get; private set; }
        public object DefaultValue { get; private set; }

        public IColumn Column { get; private set; }
        public ISqlColumn SqlColumn { get; protected set; }
        public ISqlCompute SqlComputer { get; private set; }

        public bool SqlJoinOnDefined { get; private set; }

        public ISqlEmbedded SqlEmbedded { get; private set; }
        public IModelEmbedded ModelEmbedded { get; private set; }
        public bool IsEmbedded { get; private set; }
        public IReadOnlyList<ISetValue> SetValueOperations { get; private set; }
        public bool HasSetValueOperation { get; private set; }
        public IPropertySave PropertySave { get; protected set; }

        public DatabaseGeneratedAttribute DatabaseGenerated { get; private set; }
        public bool DatabaseGeneratedDefined { get; private set; }
        public bool SqlDefaultValueDefined { get; private set; }
        public string SqlDefaultValue { get; private set; }

        public bool IsRequired { get; protected set; }

        public bool IsLimit { get; protected set; }
        public int Limit { get; protected set; }

        public bool HasConversion { get; private set; }
        internal ValueConverterInfo ValueConverterInfo { get; private set; }

        protected void InitAttributes(int index, PropertyInfo propertyInfo, IEnumerable<Attribute> attributes)
        {
            List<ISetValue> setValues = new List<ISetValue>();
            foreach (var attr in attributes)
            {
                // An attribute claimed by TryParseAttribute skips every check below.
                if (!TryParseAttribute(attr))
                {
                    // These independent checks and the else-if chain below all see the same
                    // attribute; because each attribute has a single type, at most one branch of
                    // the chain runs for it.
                    if (attr is KeyAttribute) this.IsKey = true;
                    if (attr is IdentityAttribute) this.IsIdentity = true;
                    if (attr is NotInWhereAttribute) this.IsNotInWhere = true;

                    if (attr is NotMappedAttribute) this.IsNotMapped = true;
                    if (attr is ConcurrencyCheckAttribute) this.IsConcurrencyCheck = true;
                    // If several such attributes are present, the last one enumerated wins.
                    if (attr is DefaultValueAttribute defaultValue)
                    {
                        this.DefaultValueDefined = true;
                        this.DefaultValue = defaultValue.Value;
                    }
                    if (attr is TimestampAttribute) this.IsTimestamp = true;

                    if (attr is SqlColumnAttribute sqlColumn)
                    {
                        this.SqlColumnDefined = true;
                        this.SqlColumn = sqlColumn;
                    }
                    else if (attr is SqlComputeAttribute sqlComputer)
                    {
                        this.SqlComputerDefined = true;
                        this.SqlComputer = sqlComputer;
                    }
                    else if (attr is System.ComponentModel.DataAnnotations.Schema.ColumnAttribute column)
                    {
                        this.ColumnDefined = true;
                        this.Column = new ColumnAttributeInfo(column);
                    }
                    else if (attr is SqlEmbeddedAttribute embedded)
                    {
                        this.IsEmbedded = true;
                        this.SqlEmbedded = embedded;
                    }
                    else if (attr is ModelEmbeddedAttribute modelEmbedded)
                    {
                        this.IsEmbedded = true;
                        this.ModelEmbedded = modelEmbedded;
                    }
                    else if (attr is SetValueAttribute setValueAttribute)
                    {
                        this.HasSetValueOperation = true;
                        setValues.Add(setValueAttribute);
                    }
                    else if (attr is PropertySaveAttribute setSelect)
                    {
                        this.PropertySave = setSelect;
                    }
                    else if (attr is Newtonsoft.Json.JsonIgnoreAttribute)
                    {
                        this.IsJsonIgnore = true;
                    }
                    else if (attr is XmlIgnoreAttribute)
                    {
                        this.IsXmlIgnore = true;
                    }
                    else if (attr is DatabaseGeneratedAttribute databaseGenerated)
                    {
                        this.DatabaseGenerated = databaseGenerated;
                        this.DatabaseGeneratedDefined = true;

                        // Identity generation sets IsIdentity just as IdentityAttribute does; any
                        // other option only records the attribute.
                        if (databaseGenerated.DatabaseGeneratedOption == DatabaseGeneratedOption.Identity)
                        {
                            this.IsIdentity = true;
                        }
                    }
                    else if (attr is SqlDefaultValueAttribute sqlDefaultValue)
                    {
                        this.SqlDefaultValue = sqlDefaultValue.DefaultValue;
                        this.SqlDefaultValueDefined = true;
                    }
                    else if (attr is RequiredAttribute)
                    {
                        this.IsRequired = true;
                    }
                    else if (attr is StringLengthAttribute stringLength)
                    {
                        // StringLengthAttribute and MaxLengthAttribute both write Limit, so with
                        // both present the later one enumerated decides.
                        this.IsLimit = true;
                        this.Limit = stringLength.MaximumLength;
                    }
                    else if (attr is MaxLengthAttribute maxLength)
                    {
                        this.IsLimit = true;
                        this.Limit = maxLength.Length;
                    }
                    else if (attr is ValueConverterAttribute valueConverterAttribute)
                    {
                        this.HasConversion = true;
                        // The property type is passed so a DefaultValueConverter can be built for
                        // it; the converter instance is created once, here.
                        this.ValueConverterInfo = new ValueConverterInfo(valueConverterAttribute, propertyInfo.PropertyType);
                    }
                }
            }

            // Assigned after the loop, so it is an empty list when no SetValueAttribute was found.
            this.SetValueOperations = setValues;
        }

        /// <summary>
        /// Extension point: an override returns true to claim an attribute; the base claims none.
        /// </summary>
        protected virtual bool TryParseAttribute(Attribute attribute)
        {
            return false;
        }

    }
}
