/// <summary>
/// One statement a session's transaction ran, with its parameters.
/// </summary>
internal class TransactionSqlResult
{
    public TransactionSqlResult(string transactionId, string sqlStatement, object[] sqlParameters)
    {
        TransactionId = transactionId;
        SqlStatement = sqlStatement;
        SqlParameters = sqlParameters;
    }

    public string TransactionId { get; }

    public string SqlStatement { get; }

    public object[] SqlParameters { get; }
}
