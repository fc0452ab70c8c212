/*
 * One node of flattened grouped data: a value node reuses a getter's row, data object and offset,
 * while a group marker holds only a key, a nesting level and a begin or end flag.
 */
namespace DallaVo.Data;

internal class LinearGetter : ModelGetter, ILinearGetter
{
    public LinearGetter(ModelGetter getter)
        : base(getter.Row, getter.DataObject, getter.Offset)
    {
        NodeType = LinearGetterType.Value;
    }

    public LinearGetter(object key, int level, bool isBegin = false)
    {
        Key = key;
        Level = level;
        NodeType = isBegin ? LinearGetterType.GroupBegin : LinearGetterType.GroupEnd;
    }

    public LinearGetterType NodeType { get; }

    public object? Key { get; }
    public int Level { get; }
}
