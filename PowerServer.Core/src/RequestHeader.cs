/*
 * Fixed copy of an incoming request's identifying fields: type, application name, version, request
 * id, namespace, session and transaction. Every value is read once in the constructor, and the
 * getters only return these copies.
 */
using PowerServer.Core;

internal abstract partial class RequestHeader
{
    private readonly int type;
    private readonly string appName;
    private readonly string version;
    private readonly string requestId;
    private readonly string namespaceName;
    private readonly string sessionId;

    private readonly string transactionId;

    private readonly string transactionName;

    public RequestHeader(RequestMainDataBase request)
    {
        this.type = request.Type;
        this.version = request.Version;
        this.appName = request.AppName;
        this.requestId = request.RequestId;
        this.namespaceName = request.NamespaceName;
        this.sessionId = GetSessionId(request.SecureSession);
        // A request with no transaction leaves both transaction fields null.
        this.transactionId = request.Transaction?.TransactionId;
        this.transactionName = request.Transaction?.TransactionName;
    }

    public int Type => type;

    public string AppName => appName;
    public string Version => version;
    public string RequestId => requestId;

    public string NamespaceName => namespaceName;

    public string SessionId => sessionId;

    public string TransactionId => transactionId;

    public string TransactionName => transactionName;

    /// <summary>
    /// A client names its session by the session id itself.
    /// </summary>
    private static string GetSessionId(string secureSession) => secureSession;
}
