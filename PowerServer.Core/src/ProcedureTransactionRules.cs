/// <summary>
/// Whether a request runs outside its transaction, as its own unit of work.
/// </summary>
internal static class ProcedureTransactionRules
{
    /// <summary>
    /// A procedure does when its connection says procedures run outside the transaction.
    /// </summary>
    public static bool ProcedureNoTransaction(DynamicRequestBase request, bool procedureInTransaction)
    {
        return request.GetRequestKind() == PowerServer.Core.DbRequestKind.EStoreProcedure && !procedureInTransaction;
    }
}
