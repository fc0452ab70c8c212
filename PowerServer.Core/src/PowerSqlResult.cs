/*
 * Wraps a row-count response as a command result. On success it records the affected rows with
 * code 0, and on failure it records code -1. Its payload serializes the SQL id, the statement and
 * the row count.
 */
using PowerServer.Core;
using System.Text.Json.Serialization;

internal sealed class CommandResult : BaseResult, ICommandResult, IBaseResult
{
    protected override ResultEnvelope CreatePayload() => new CommandResultInfo(this);

    public CommandResult(PowerServer.Core.RequestMainDataBase reqData, ResultBase dbResponse) : base(reqData, dbResponse)
    {
        // Other response types leave Result at 0 and the transaction info as the base constructor
        // set it.
        if (dbResponse is RowCountState exeRes)
        {
            if (exeRes.IsSuccess)
            {
                Result = exeRes.GetRowCount();
                transactionInfo.SQLNRows = Result;
                transactionInfo.SQLCode = 0;
            }
            else
            {
                transactionInfo.SQLCode = -1;
            }
        }
    }

    /// <summary>
    /// Get-only, so it is set once in the constructor and stays 0 on failure.
    /// </summary>
    public int Result { get; }
    
    sealed class CommandResultInfo : ResultEnvelope
    {
        [JsonPropertyOrder(18)]
        public string SqlId { get; }
        [JsonPropertyOrder(19)]
        public string SqlStatement { get; }
        [JsonPropertyOrder(20)]
        public int Result { get; }

        public CommandResultInfo(CommandResult result) : base(result)
        {
            Result = result.Result;
            SqlId = result.GetSqlId();
            SqlStatement = result.GetSqlStatement();
        }
    }
}
