/*
 * Serves either as a leaf that reads a row through the inherited ModelGetter members or as a group
 * node that forwards Key and enumeration to the wrapped grouping. Key and enumeration need IsGroup
 * to be true, which GroupExtend checks before using them.
 */
namespace DallaVo.Data;

internal class
    WrapModelGetter : ModelGetter, IGroupingGetter
{
    private readonly IGrouping<object, IGroupingGetter>? _group;

    public WrapModelGetter(IDwDataRow row, IDwMeta dataObject, short offset) : base(row, dataObject, offset)
    {
        IsGroup = false;
    }

    public WrapModelGetter(IGrouping<object, IGroupingGetter> group)
    {
        IsGroup = true;
        _group = group;
    }


    #region IGroupingGetter Members

    public bool IsGroup { get; }

    public object Key => _group!.Key;

    public IEnumerator<IGroupingGetter> GetEnumerator()
    {
        return _group!.GetEnumerator();
    }
    
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    #endregion
}
