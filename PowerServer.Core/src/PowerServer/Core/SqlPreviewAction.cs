namespace PowerServer.Core;

/// <summary>
/// The statement a DataWindow previews, numbered as the client numbers its SQL preview types.
/// </summary>
public enum SqlPreviewAction
{
    Select = 1,
    Insert = 2,
    Delete = 3,
    Update = 4
}
