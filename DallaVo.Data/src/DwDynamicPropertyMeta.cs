/*
 * Re-exposes the mapping settings of DynamicPropertyMeta as public read-write properties so code
 * in this assembly can set key, identity, concurrency, save-strategy and timestamp flags after
 * construction. Each property forwards to the base member, so both views share one stored value.
 */
using RalmeLia.Data;

namespace DallaVo.Data;

internal class DwDynamicPropertyMeta : DynamicPropertyMeta
{
    public DwDynamicPropertyMeta(int index, string name, Type type) 
        :base(index, name, type)
    {
    }

    public DwDynamicPropertyMeta(string name, DbColumnInfo column)
        : base(name, column)
    {
    }

    /// <summary>
    /// These hide the base members with new, so the setters are only reachable through a reference
    /// typed as DwDynamicPropertyMeta.
    /// </summary>
    public new string MappedColumn
    {
        get => base.MappedColumn;
        set => base.MappedColumn = value;
    }

    public new bool IsKey
    {
        get => base.IsKey;
        set => base.IsKey = value;
    }

    public new bool IsIdentity
    {
        get => base.IsIdentity;
        set => base.IsIdentity = value;
    }

    public new bool IsConcurrencyCheck
    {
        get => base.IsConcurrencyCheck;
        set => base.IsConcurrencyCheck = value;
    }
    
    public new SaveStrategy SaveStrategy
    {
        get => base.SaveStrategy;
        set => base.SaveStrategy = value;
    }
    
    public new bool IsTimestamp
    {
        get => base.IsTimestamp;
        set => base.IsTimestamp = value;
    }
}
