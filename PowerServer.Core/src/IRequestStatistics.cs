using PowerServer.Core;

/// <summary>
/// What one request ran and how it ended.
/// </summary>
internal interface IRequestStatistics
{
    TransactionId TransactionId { get; }

    DbRequestKind DbRequestKind { get; }

    bool IsSuccess { get; }

    string SqlStatement { get; }

    object[] SqlParameters { get; }

    System.TimeSpan ExecutionTime { get; }
}
