/*
 * Non-generic counterpart of the typed grouping: nested groupings become group nodes, and rows
 * become WrapModelGetter leaves that share one data object and one offset, which defaults to 1.
 * GroupExtend's ToDetails, ToLinear and ToGourpList walk such trees.
 */
namespace DallaVo.Data;

internal class
    WrapModelGetGrouping : List<IGroupingGetter>, IGrouping<object, IGroupingGetter>
{
    public WrapModelGetGrouping(object key,
        IEnumerable<IGrouping<object,
            IGroupingGetter>> groups) : this(key)
    {
        AddRange(groups.Select(group => new WrapModelGetter(group)));
    }

    public WrapModelGetGrouping(object key, IEnumerable<IDwDataRow> rows, IDwMeta dataObject, short offset = 1) : this(key)

    {
        AddRange(rows.Select(row => new WrapModelGetter(row, dataObject, offset)));
    }

    private WrapModelGetGrouping(object key)
    {
        Key = key;
    }

    #region IGrouping<object,IWrapGetter<TModel>> Members

    public object Key { get; }

    #endregion

    public override string? ToString()
    {
        return Key?.ToString();
    }
}
