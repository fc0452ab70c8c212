namespace PowerServer.Core;

/// <summary>
/// The kind of a SQL statement, told by its leading keyword.
/// </summary>
public enum SqlType
{
    Unknown,
    Select,
    Insert,
    Update,
    Delete,
    SelectBlob,
    UpdateBlob,
    Set,
    StoredProcedure
}
