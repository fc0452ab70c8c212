/*
 * Metadata for dynamic models that adds table mapping, procedure, argument and update settings to
 * the base dynamic metadata. Both constructors run the base first and then Initialize. Initialize
 * attaches a DwDynamicModelBuilder bound to this instance and an empty argument map whose keys
 * ignore case. Property metadata is created as DwDynamicPropertyMeta. UpdatableProperties filters
 * those properties by their save strategy.
 */
namespace DallaVo.Data;

internal class DwDynamicModelMeta : DynamicModelMeta, IModelMeta
{
    public DwDynamicModelMeta(IDictionary<string, Type> properties)
        : base(properties)
    {
        Initialize();
    }

    public DwDynamicModelMeta(IDictionary<string, DbColumnInfo> properties)
        : base(properties)
    {
        Initialize();
    }

    private void Initialize()
    {
        ModelBuilder = new DwDynamicModelBuilder(this);
        Arguments = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
    }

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

    public string Select { get; set; }

    public bool IsProcedure { get; set; }

    public IDwModelBuilder ModelBuilder { get; private set; }

    public UpdateSqlStrategy UpdateSqlStrategy { get; set; }

    public IDictionary<string, Type> Arguments { get; set; }

    public new UpdateWhereStrategy UpdateWhereStrategy
    {
        get => base.UpdateWhereStrategy;
        set => base.UpdateWhereStrategy = value;
    }

    public ISqlBuilder SqlBuilder { get; set; }

    /// <summary>
    /// Builds a new list on every read from the properties that pass IsUpdatable, ordered by Index.
    /// </summary>
    public override IReadOnlyList<IUpdatableProperty> UpdatableProperties
    {
        get
        {
            return PropertyMap.Values
               .Where(o => IsUpdatable(o))
               .OrderBy(o => o.Index)
               .ToList();
        }
    }

    protected override DynamicPropertyMeta CreatePropertyMeta(int index, string name, Type type)
    {
        return new DwDynamicPropertyMeta(index, name, type);
    }

    protected override DynamicPropertyMeta CreatePropertyMeta(string name, DbColumnInfo columnsSchema)
    {
        var property = new DwDynamicPropertyMeta(name, columnsSchema);

        // The save strategy is set only when a table is mapped; otherwise the property keeps the
        // strategy it was created with.
        if (!string.IsNullOrWhiteSpace(MappedTable))
        {
            if (columnsSchema.IsExpression || columnsSchema.IsIdentity)
            {
                property.SaveStrategy = SaveStrategy.Ignore;
            }
            else
            {
                property.SaveStrategy = SaveStrategy.Save;
            }
        }

        // Columns not flagged IsNotInWhere take part in the update WHERE clause as concurrency
        // checks.
        property.IsConcurrencyCheck = !columnsSchema.IsNotInWhere;

        return property;
    }

    /// <summary>
    /// Keys are always updatable. Any other property is excluded only when it is a
    /// DwDynamicPropertyMeta whose SaveStrategy is Ignore.
    /// </summary>
    private bool IsUpdatable(IUpdatableProperty property)
    {
        if (property.IsKey)
        {
            return true;
        }

        if (property is not DwDynamicPropertyMeta value)
        {
            return true;
        }

        if (value.SaveStrategy == SaveStrategy.Ignore)
        {
            return false;
        }

        return true;
    }
}
