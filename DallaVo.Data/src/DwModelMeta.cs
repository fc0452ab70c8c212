/*
 * Metadata for POCO models that extends the base reflection-based metadata with Dw settings read
 * from the model's attributes. The overridden Create methods supply Dw-specific attribute and
 * property info to the base class. The constructor copies settings from a DwModelAttributeInfo, or
 * falls back to empty collections when there is none. It then attaches a DwModelBuilder, which can
 * later rewrite table mapping and update strategies through the settable properties.
 * UpdatableProperties and Reports are recomputed from the property map on every read.
 */
using System.Reflection;

namespace DallaVo.Data;

internal class DwModelMeta : PocoModelMeta, IModelMeta
{
    public DwModelMeta(Type modelType)
        : base(modelType)
    {
        if (_attribute is DwModelAttributeInfo modelAttribute)
        {
            DataObjectName = modelAttribute.DataObjectName;
            Processing = modelAttribute.Processing;
            Select = modelAttribute.Select;
            IsProcedure = modelAttribute.IsProcedure;
            FilterExpression = modelAttribute.FilterExpression;
            SortExpression = modelAttribute.SortExpression;
            Groups = modelAttribute.Groups;
            Argumetns = modelAttribute.Arguments;
            UpdateSqlStrategy = modelAttribute.UpdateSqlStrategy;
            UpdateMethods = modelAttribute.UpdateMethods;
            Templates = modelAttribute.Templates;
            IsDataDefinied = modelAttribute.IsDataDefinied;
            ProcedureParamters = modelAttribute.ProcedureParameters;

            // DataProviderType is copied only when the attribute marks the data as defined;
            // otherwise it stays null.
            if (IsDataDefinied)
            {
                DataProviderType = modelAttribute.DataProviderType;
            }
        }
        else
        {
            // Without Dw attribute info the collections are empty rather than null, while the
            // string settings stay null.
            Groups = new Dictionary<int, DwGroupInfo>();
            Argumetns = new Dictionary<string, Type>();
            Templates = new List<DwTemplateInfo>();
            UpdateMethods = new Dictionary<DwUpdateAction, DwUpdateInfo>();
        }
        
        // With no attribute, or with neither a table definition nor any from-table, the mapped
        // table is cleared to null.
        if (_attribute is null
            || (!_attribute.TableDefined && _attribute.FromTables.Count < 1))
        {
            MappedTable = null;
        }

        // The builder keeps a reference to this instance and writes its settings back into it.
        ModelBuilder = new DwModelBuilder(this);
    }

    protected override ModelAttributeInfo CreateModelAttributeInfo(IReadOnlyList<Attribute> attributes)
    {
        return new DwModelAttributeInfo(attributes);
    }

    protected override PocoPropertyMeta CreatePropertyMeta(int index, PropertyInfo propertyInfo)
    {
        return new DwPropertyMeta(this, index, propertyInfo);
    }

    public string DataObjectName { get; }

    public DwStyle Processing { get; }

    public string Select { get; }

    public string FilterExpression { get; }

    public string SortExpression { get; }

    public IReadOnlyDictionary<int, DwGroupInfo> Groups { get; }

    public IReadOnlyDictionary<string, Type> Argumetns { get; }

    public UpdateSqlStrategy UpdateSqlStrategy { get; set; }

    public IReadOnlyDictionary<DwUpdateAction, DwUpdateInfo> UpdateMethods { get; }

    /// <summary>
    /// Lists the properties that are DwPropertyMeta flagged as reports. A new list is built on
    /// every read, and HasReport builds it again.
    /// </summary>
    public IReadOnlyList<IPropertyMeta> Reports
    {
        get
        {
            return PropertyMap.Values
                .Where(m => m is DwPropertyMeta convetedProperty && convetedProperty.IsReport)
                .ToList();
        }
    }

    public bool HasReport => Reports.Count > 0;

    public IReadOnlyList<DwTemplateInfo> Templates { get; }

    public Type DataProviderType { get; }

    public bool IsDataDefinied { get; }

    public bool IsProcedure { get; set; }

    public string ProcedureParamters { get; private set; }

    public new string MappedSchema
    {
        get => base.MappedSchema;
        set => base.MappedSchema = value;
    }

    public new string MappedTable
    {
        get => base.MappedTable;
        set => base.MappedTable = value;
    }

    public new string MappedTableAlias
    {
        get => base.MappedTableAlias;
        set => base.MappedTableAlias = value;
    }

    public override IReadOnlyList<IPocoProperty> UpdatableProperties
    {
        get
        {
            return PropertyMap.Values
                  .Where(o => IsUpdatable(o))
                  .OrderBy(o => o.Index)
                  .ToList();
        }
    }

    public IDwModelBuilder ModelBuilder { get; }

    /// <summary>
    /// Specify the primary keys within the where clause.
    /// </summary>
    public new UpdateWhereStrategy UpdateWhereStrategy
    {
        get => base.UpdateWhereStrategy;
        set => base.UpdateWhereStrategy = value;
    }

    /// <summary>
    /// The checks run in order, so earlier rules win. Keys and non-Dw properties pass, and unmapped
    /// and embedded ones fail. Ink pictures and table blobs then pass even if they are ignored or
    /// computed. After that, the Ignore strategy, SQL or Dw computes, and reports fail. For
    /// example, a table blob with SaveStrategy Ignore is still updatable.
    /// </summary>
    private bool IsUpdatable(IPocoProperty property)
    {
        if (property.IsKey)
        {
            return true;
        }

        if (property is not DwPropertyMeta convetedProperty)
        {
            return true;
        }

        if (convetedProperty.IsNotMapped)
        {
            return false;
        }

        if (convetedProperty.IsEmbedded)
        {
            return false;
        }

        if(convetedProperty.IsInkPicture)
        {
            return true;
        }

        if(convetedProperty.IsDwTableBlob)
        {
            return true;
        }

        if(convetedProperty.SaveStrategy == SaveStrategy.Ignore)
        {
            return false;
        }

        if (convetedProperty.SqlCompute is not null)
        {
            return false;
        }

        if (convetedProperty.IsDwCompute)
        {
            return false;
        }

        if (convetedProperty.IsReport)
        {
            return false;
        }

        return true;
    }
}
