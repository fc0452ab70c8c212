/*
 * Pairs a group's ancestor key path with its leaf getters; Begins lists keys outermost first, Ends
 * innermost first.
 */
namespace DallaVo.Data;

internal class GroupSet : IGroupSet
{
    public GroupSet(IEnumerable<object> keys, IEnumerable<IModelGetter> values)
    {
        Begins = keys.ToList();
        Values = values;
        Ends = keys.ToList();
        Ends = Ends.Reverse();
    }

    public IEnumerable<object> Begins { get; }
    public IEnumerable<IModelGetter> Values { get; }
    public IEnumerable<object> Ends { get; }
}
