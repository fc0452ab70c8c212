/*
 * Bundles the values of one request and hands them out through getters; the app name comes from
 * the dataTable field.
 */
using PowerServer.Core;

internal sealed class RequestContext
{
    private readonly string transactionId;
    private readonly string transactionName;
    private readonly string dataTable;
    private readonly ISession session;
    private readonly RandomNumberRequest randomNumberRequest;
    public RequestContext(string dataTable, string transactionID, string transactionName, ISession session, RandomNumberRequest randomNumberRequest)
    {
        this.dataTable = dataTable;
        this.session = session;
        this.randomNumberRequest = randomNumberRequest;
        this.transactionId = transactionID;
        this.transactionName = transactionName;
    }

    public string GetAppName() => dataTable;

    public ISession GetISession() => session;

    /// <summary>
    /// Reads through the session, so a null session throws here, while GetISession just returns
    /// null.
    /// </summary>
    public string GetSessionId() => session.SessionId;

    public RandomNumberRequest GetSettings() => randomNumberRequest;
}
