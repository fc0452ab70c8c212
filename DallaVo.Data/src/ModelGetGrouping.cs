/*
 * Wraps each row of a row grouping in a ModelGetter under the grouping's key, with every getter
 * sharing one data object and one column offset, which defaults to 1.
 */
namespace DallaVo.Data;

internal class
    ModelGetGrouping : List<IModelGetter>,
    IGrouping<object, IModelGetter>
{
    public ModelGetGrouping(object key, IGrouping<object, IDwDataRow> rows, IDwMeta dataObject, short offset = 1)
    {
        Key = key;

        AddRange(rows.Select(row => new ModelGetter(row, dataObject, offset)));
    }

    public object? Key { get; internal set; }

    public override string? ToString()
    {
        return Key?.ToString();
    }
}
