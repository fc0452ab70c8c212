/*
 * Common state of a dynamic request: the three names given at construction, a data format and an
 * optional transaction id. The format starts as JSON and can be changed later. Each derived
 * request supplies its own request kind and reads the names through the getters below.
 */
using PowerServer.Core;
using RalmeLia.Data;

internal abstract partial class DynamicRequestBase
{
    #region Fields
    #region Fields

    private DataFormat dataFormat;
    private readonly string appName;

    private readonly string version;
    private readonly string requestId;

    private TransactionId transactionId = null;
    #endregion Fields

    #endregion Fields

    public abstract DbRequestKind GetRequestKind();
    protected DynamicRequestBase(string appName, string version, string requestId)
    {
        this.appName = appName;
        this.version = version;
        this.requestId = requestId;
        SetDataFormat(DataFormat.Json);
    }

    public TransactionId TransactionId
    {
        get => transactionId;
        set => transactionId = value;
    }

    public DataFormat GetDataFormat() => dataFormat;

    public void SetDataFormat(DataFormat format) => dataFormat = format;

    public string GetAppName() => appName;

    /// <summary>
    /// The requests are built from the application, namespace and model name; the fields named
    /// version and requestId hold the last two.
    /// </summary>
    public string GetNamespace() => version;

    /// <summary>
    /// Returns the third constructor argument, as GetMethodName also does.
    /// </summary>
    public string GetModuleOrModelName() => requestId;

    /// <summary>
    /// Gives the name of the concrete derived class, not DynamicRequestBase.
    /// </summary>
    public string GetTypeName() => GetType().Name;

    public string GetMethodName() => requestId;
}
