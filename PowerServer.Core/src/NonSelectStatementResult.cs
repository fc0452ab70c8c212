/*
 * Result for a dynamic SQL statement that is not a select; all behavior comes from its base.
 */
using PowerServer.Core;

internal sealed class NonSelectStatementResult : DynamicSqlStatementResult, IDynamicSqlNonSelectStatementResult, IDynamicSqlStatementResult, IBaseResult
{
    public NonSelectStatementResult(RequestMainDataBase request, ResultBase result)
        : base(request, result)
    {

    }
}
