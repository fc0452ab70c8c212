using System.Collections.Generic;

/// <summary>
/// Both lists start empty, never null.
/// </summary>
internal sealed class IntegerListHolder : ResultBase
{
    private readonly IList<int> values = new List<int>();
    private readonly IList<object> items = new List<object>();

    public IntegerListHolder()
    {
    }
}
