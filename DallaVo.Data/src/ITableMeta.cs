namespace DallaVo.Data;

/// <summary>
/// Unlike the read-only elements, this one lets SELECT be set and columns be added.
/// </summary>
public interface ITableMeta : IDwTable
{
    /// <summary>
    /// Gets or sets the SELECT attribute.
    /// </summary>
    string SelectAttribute { get; set; }

    /// <summary>
    /// Adds a column to the table metadata.
    /// </summary>
    /// <param name="column">The column to add.</param>
    void AddColumn(IDwColumn column);
}
