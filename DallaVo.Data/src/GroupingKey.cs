/*
 * Holds one grouping key; the two-argument constructor links it to its enclosing key, so nested
 * keys form a chain toward the top level.
 */
namespace DallaVo.Data;

internal class GroupingKey : IGroupingKey
{
    public GroupingKey(object value)
    {
        Value = value;
    }

    public GroupingKey(object value, IGroupingKey parents) : this(value)
    {
        HasParents = true;
        Parents = parents;
    }

    #region IGroupingKey Members

    public object Value { get; }

    public bool HasParents { get; }
    public IGroupingKey Parents { get; }

    #endregion
}
