namespace PowerServer.Core;

/// <summary>
/// The result of a commit, rollback, disconnect or transaction update.
/// </summary>
public interface ITransactionResult : IBaseResult
{
}
