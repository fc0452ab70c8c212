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

    /// <summary>
    /// One count for each statement of the preview, in order.
    /// </summary>
    public IList<int> GetCounts() => values;

    /// <summary>
    /// The output values of the first statement, in the order they were asked for.
    /// </summary>
    public IList<object> GetOutputValues() => items;
}
