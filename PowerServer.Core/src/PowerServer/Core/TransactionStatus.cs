namespace PowerServer.Core;

/// <summary>
/// The life cycle of a server transaction, from creation through commit or rollback.
/// </summary>
public enum TransactionStatus
{
    Created,
    Active,
    Running,
    Committing,
    Committed,
    FailedCommit,
    Rollbacking,
    Rollbacked,
    FailedRollback,
    FailedCreate
}
