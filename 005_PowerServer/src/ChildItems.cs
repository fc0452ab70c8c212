using System.Collections.Generic;

/// <summary>
/// Result that groups child results.
/// </summary>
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
}
