/*
 * Holds a list of result items that is created empty on first read. SetItems, the Messages setter
 * and Results all share one backing list, so replacing it through one member is seen by the
 * others.
 */
using System.Collections.Generic;

internal sealed class ChildItems : ResultBase
{
    #region [ Fields ]

    private IList<ResultBase>? _items;

    #endregion

    #region [ Ctors ]

    public ChildItems()
    {
    }

    #endregion

    /// <summary>
    /// The result sets of the call, one item each.
    /// </summary>
    public IList<ResultBase> GetItems() => _items ??= new List<ResultBase>();

    public void SetItems(IList<ResultBase> items) => _items = items;

    public IList<ResultBase> Messages() => GetItems();

    public void Messages(IList<ResultBase> items) => _items = items;

    public IList<ResultBase> Results => GetItems();
}
