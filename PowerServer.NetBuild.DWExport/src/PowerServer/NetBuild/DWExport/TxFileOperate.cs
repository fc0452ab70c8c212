namespace PB;

/// <summary>
/// The last change a TxFile or TxDirectory made, which its rollback undoes.
/// </summary>
public enum TxFileOperate
{
    None,
    Add,
    Update,
    Delete,
    Move,
}
