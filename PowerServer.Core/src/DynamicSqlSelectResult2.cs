/*
 * Adds the IDynamicSqlSelectStatementResult interface to DynamicSqlStatementResult; the request
 * and response go to the base unchanged.
 */
using PowerServer.Core;

internal sealed class DynamicSqlSelectResult2 : DynamicSqlStatementResult, IDynamicSqlSelectStatementResult
{
    public DynamicSqlSelectResult2(RequestMainDataBase request, ResultBase response) : base(request, response)
    {
    }
}
