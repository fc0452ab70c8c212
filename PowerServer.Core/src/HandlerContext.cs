/*
 * Carries one request through its handler: the request and its statistics are fixed at
 * construction, while the data context and result are set later. The three execute methods narrow
 * to ExecuteSqlWithTag, which starts a statistics entry tagged with the request's kind. The report
 * methods close that entry, so a caller runs an execute method first and then exactly one report.
 */
using RalmeLia.Data;

internal class HandlerContext<TRequest, TResult> where TRequest : DynamicRequestBase where TResult : ResultBase
{
    private readonly TRequest target;
    private DataContext dataContext;
    private readonly RequestStatistics requestContext;
    private TResult result;

    public HandlerContext(TRequest target, RequestStatistics requestContext)
    {
        this.target = target;
        this.requestContext = requestContext;
    }

    public TRequest GetTarget()
    {
        return this.target;
    }

    public DataContext GetDataContext()
    {
        return this.dataContext;
    }

    /// <summary>
    /// Until this is called, GetDataContext returns null, so a handler must set it before it uses
    /// the context.
    /// </summary>
    public void SetDataContext(DataContext dataContext)
    {
        this.dataContext = dataContext;
    }

    public RequestStatistics GetRequestContext()
    {
        return this.requestContext;
    }

    public TResult Result
    {
        get => this.result;
        set => this.result = value;
    }

    public void ExecuteStatement(object[] arguments)
    {
        this.ExecuteNamedStatement(string.Empty, arguments);
    }

    public void ExecuteNamedStatement(string sqlStatement, object[] arguments)
    {
        this.ExecuteSqlWithTag(string.Empty, sqlStatement, arguments);
    }

    /// <summary>
    /// An empty tag or statement from the shorter overloads is still passed on to StartExecution.
    /// </summary>
    public void ExecuteSqlWithTag(string tag, string sqlStatement, object[] arguments)
    {
        this.GetRequestContext().StartExecution(this.GetTarget().GetRequestKind(), tag, sqlStatement, arguments);
    }

    /// <summary>
    /// Success path: the entry is ended with its failure flag false, both codes 0 and the row
    /// count.
    /// </summary>
    public void ReportStatus(int affectedRows)
    {
        this.GetRequestContext().EndExecution(false, 0, 0, affectedRows);
    }

    /// <summary>
    /// Error path that records zero affected rows; use ReportDetailedError to keep a row count.
    /// </summary>
    public void ReportError(int sqlCode, int sqlDbCode)
    {
        this.GetRequestContext().EndExecution(true, sqlCode, sqlDbCode, 0);
    }

    public void ReportDetailedError(int sqlCode, int sqlDbCode, int affectedRows)
    {
        this.GetRequestContext().EndExecution(true, sqlCode, sqlDbCode, affectedRows);
    }
}
