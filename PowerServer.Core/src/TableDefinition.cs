using System.Collections.Generic;

internal sealed class TableDefinition
{
    public string TableName { get; set; } = null!;
    /// <summary>
    /// Key and index lists start empty; TableName and Attributes must be set by the caller.
    /// </summary>
    public IList<string> PrimaryKey { get; set; } = new List<string>();
    public IList<string> UniqueIndex { get; set; } = new List<string>();
    public IList<object> Attributes { get; set; } = null!;
}
