namespace DallaVo.Data;

/// <summary>
/// Locates one blob value by table, key clause and column, and records its file type. Everything
/// here is read-only.
/// </summary>
public interface ITableBlobMeta : IDw<ITableBlobMeta>, IReadOnlyDwoElement
{
    /// <summary>
    /// Gets the table name.
    /// </summary>
    string Table { get; }

    /// <summary>
    /// Gets the key clause.
    /// </summary>
    string KeyClause { get; }

    /// <summary>
    /// Gets the column name.
    /// </summary>
    string Column { get; }

    /// <summary>
    /// Gets the file type.
    /// </summary>
    DwFileType FileType { get; }

}
