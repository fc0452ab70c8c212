/*
 * Factory for dynamic models that plugs Dw-specific accessor and metadata types into the base by
 * overriding its creation hooks. Both constructors pass the property map, given as CLR types or as
 * database column info, straight to the base.
 */
namespace DallaVo.Data;

internal class DwDynamicModelFactory : DynamicModelFactory
{
    public DwDynamicModelFactory(IDictionary<string, Type> properties)
        : base(properties)
    {
    }

    public DwDynamicModelFactory(IDictionary<string, DbColumnInfo> properties)
        : base(properties)
    {
    }

    protected override DynamicModelAccessor CreateModelAccessor()
    {
        return new DwDynamicModelAccessor(this);
    }

    protected override DynamicModelMeta CreateModelMeta(IDictionary<string, Type> properties)
    {
        return new DwDynamicModelMeta(properties);
    }

    protected override DynamicModelMeta CreateModelMeta(IDictionary<string, DbColumnInfo> properties)
    {
        return new DwDynamicModelMeta(properties);
    }
}
