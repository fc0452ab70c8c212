/*
 * A keyed list of IGroupingGetter<TModel> items that builds one level of a grouping tree: one
 * constructor wraps nested groupings as group nodes, and the other wraps rows as leaves holding
 * row.Value cast to TModel.
 */
namespace DallaVo.Data;

internal class
    WrapGrouping<TModel> : List<IGroupingGetter<TModel>>, IGrouping<object, IGroupingGetter<TModel>>
{
    public WrapGrouping(object key,
        IEnumerable<IGrouping<object, IGroupingGetter<TModel>>> groups) : this(key)
    {
        AddRange(groups.Select(group => new WrapGetter<TModel>(group)));
    }

    public WrapGrouping(object key, IEnumerable<IDwDataRow> values) : this(key)
    {
        AddRange(values.Select(value => new WrapGetter<TModel>(value)));
    }

    private WrapGrouping(object key)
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
