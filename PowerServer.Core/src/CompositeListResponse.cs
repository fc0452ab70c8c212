/*
 * Wraps the outcome of a composite DataWindow retrieve as a response. The constructor copies the
 * request identity, folds the SQL code and the session error into one success flag, builds the
 * transaction part, and pairs the raw results with an event dictionary as Content. CreateResponse
 * and GetLogInfo each rebuild a body of per-DataWindow summaries from the stored results on every
 * call, so the response and the log text come from the same data.
 */
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using PowerServer.Core;

internal sealed partial class CompositeListResponse : IDataWindowCompositeList, IBaseResult
{
    private readonly IList<IDataWindowCompositeResult> dwCompositeResults;
    private readonly string version;
    private readonly string requestId;
    private readonly string appName;
    private readonly ISessionValidationResult session;
    private readonly int type;
    private readonly IResponseTransaction transaction;
    private readonly object content;
    private readonly bool isSuccess;
    private readonly string namespaceName;
    /// <summary>
    /// Set only when the request is a RequestDataWindowRetrieves; it stays null for any other
    /// request type or when that request's Content is null.
    /// </summary>
    private readonly IList<RequestDataWindowParameters> requestDwParameters;

    public CompositeListResponse(RequestMainDataBase reqData, IList<IDataWindowCompositeResult> dbResult, int sqldbcode, string sqlerrtext, ISessionValidationResult session)
    {
        if (reqData is RequestDataWindowRetrieves requestDataWindowRetrieves)
        {
            this.requestDwParameters = requestDataWindowRetrieves.Content?.Retrieves;
        }

        // Success needs both a zero SQL code and a zero session error, and a missing session
        // counts as zero. For example, code 0 with session ErrCode 5 gives false, and code 0 with
        // no session gives true. This reads the session argument before it is replaced below.
        this.isSuccess = sqldbcode == 0 && (session?.ErrCode ?? 0) == 0;

        this.appName = reqData.AppName;
        this.namespaceName = reqData.NamespaceName;
        this.version = reqData.Version;
        this.requestId = reqData.RequestId;
        this.type = reqData.Type;
        this.dwCompositeResults = dbResult;
        // A missing session is replaced with a new default result, so Session and CreateResponse
        // always have an object to read.
        this.session = session ?? new SessionValidationResult();
        // The transaction id and name come from the request's transaction and are null when the
        // request has none.
        this.transaction = new TransactionResponse
        {
            SQLDBCode = sqldbcode,
            SQLErrText = sqlerrtext,
            TransactionId = reqData.Transaction?.TransactionId,
            TransactionName = reqData.Transaction?.TransactionName,
        };

        // On success the event stays null, so Content still carries an Event key, but with a null
        // value.
        IList<object> evt = null;
        if (sqldbcode != 0)
        {
            // On failure the event is a five-slot list in fixed order: the SQL code, its text, two
            // nulls and -1.
            evt = new List<object>();
            evt.Add(sqldbcode);
            evt.Add(sqlerrtext);
            evt.Add(null);
            evt.Add(null);
            evt.Add(-1);
        }
        var contnet = new Dictionary<string, object>();
        contnet.Add("Event", evt);
        this.content = new EventPayload(dbResult, contnet);
    }

    public IList<IDataWindowCompositeResult> DwCompositeResults
    {
        get
        {
            return this.dwCompositeResults;
        }
    }

    public string Version
    {
        get
        {
            return this.version;
        }
    }

    public string RequestId
    {
        get
        {
            return this.requestId;
        }
    }

    public string AppName
    {
        get
        {
            return this.appName;
        }
    }

    public ISessionValidationResult Session
    {
        get
        {
            return this.session;
        }
    }

    public int Type
    {
        get
        {
            return this.type;
        }
    }

    public IResponseTransaction Transaction
    {
        get
        {
            return this.transaction;
        }
    }

    public object Content
    {
        get
        {
            return this.content;
        }
    }

    public bool IsSuccess
    {
        get
        {
            return this.isSuccess;
        }
        
    }
    public string Namespace
    {
        get
        {
            return this.namespaceName;
        }
    }

    private IList<RequestDataWindowParameters> RequestDwParamters
    {
        get
        {
            return this.requestDwParameters;
        }
    }

    public IResponseResult CreateResponse()
    {
        // Positions in the report set follow the order of these Add calls, so inserting a value
        // shifts every later one.
        List<object> reportSet = new List<object>();
        reportSet.Add(Version);
        reportSet.Add(Type);
        reportSet.Add(this.Session?.ErrCode);
        reportSet.Add(this.Session?.ErrMsg);
        reportSet.Add(this.Transaction?.SQLDBCode);
        reportSet.Add(this.Transaction?.SQLErrText);

        // The summary body is built fresh for each call from the stored results.
        var byteContent = CreateResponseContent();
        return new ResponseEnvelope(IsSuccess, reportSet, Content, byteContent);
    }
    public string GetLogInfo()
    {
        // Indented output with relaxed escaping keeps the log readable: HTML-sensitive and
        // non-ASCII characters are written as they are rather than as escape sequences.
        JsonSerializerOptions options = new JsonSerializerOptions {
            PropertyNameCaseInsensitive = true,
            WriteIndented = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };
        return System.Text.Json.JsonSerializer.Serialize<CompositeResponseBody>(CreateResponseContent(), options);
    }

    private sealed class EventPayload
    {
        private readonly IDictionary<string, object> eventContent;
        private readonly object resultsets;

        public EventPayload(object resultsets, IDictionary<string, object> eventContent)
        {
            this.eventContent = eventContent;
            this.resultsets = resultsets;
        }

        public IDictionary<string, object> Event
        {
            get
            {
                return this.eventContent;
            }
        }

        public object Resultsets
        {
            get
            {
                return this.resultsets;
            }
        }
    }

    /// <summary>
    /// A per-DataWindow summary for the response body; the SQL statement and name are kept only for
    /// DataWindows whose code is nonzero.
    /// </summary>
    private sealed class DwResultSummary
    {
        private readonly string moduleOrModelName;
        private readonly string sqlStatement;
        private readonly int dwSqlDbCode;
        private readonly string dwSqlErrText;
        private readonly bool isReport;
        private readonly int affectedRows;

        public DwResultSummary(IDataWindowCompositeResult dwResult)
        {
            this.dwSqlDbCode = dwResult.DwSqlDbCode;
            this.dwSqlErrText = dwResult.DwSqlErrText;
            this.isReport = dwResult.IsReport;
            // Only a DataWindowResult supplies affected rows and properties; any other result
            // leaves the rows at 0 and both strings null.
            if (dwResult is DataWindowResult dataWindowResult)
            {
                this.affectedRows = dataWindowResult.AffectedRows;
                // Both values are taken only when Properties has more than six entries and the
                // code is nonzero. For example, seven entries with code -1 take entry 6 as the
                // statement and entry 5 as the name, while seven entries with code 0, or only six
                // entries, leave both null. The check reads the code assigned above, so that
                // assignment must come first.
                if (dataWindowResult.Properties.Count > 6 && this.DwSqlDbCode != 0)
                {
                    this.sqlStatement = dataWindowResult.Properties[6]?.ToString();
                    this.moduleOrModelName = dataWindowResult.Properties[5]?.ToString();
                }
            }
        }

        public string ModuleOrModelName
        {
            get
            {
                return this.moduleOrModelName;
            }
        }

        public string SqlStatement
        {
            get
            {
                return this.sqlStatement;
            }
        }

        public int DwSqlDbCode
        {
            get
            {
                return this.dwSqlDbCode;
            }
        }

        public string DwSqlErrText
        {
            get
            {
                return this.dwSqlErrText;
            }
        }

        public bool IsReport
        {
            get
            {
                return this.isReport;
            }
        }

        public int AffectedRows
        {
            get
            {
                return this.affectedRows;
            }
        }
    }

    /// <summary>
    /// The body is built through the base envelope from this response, plus the success flag, app
    /// name, namespace and summaries.
    /// </summary>
    private sealed class CompositeResponseBody : ResultEnvelope
    {
        private readonly bool isSuccess;
        private readonly string appName;
        private readonly string nameSpace;
        private readonly IList<DwResultSummary> dwResults;

        public CompositeResponseBody(IList<DwResultSummary> dwResults, IBaseResult result) : base(result)
        {
            this.isSuccess = result.IsSuccess;
            this.appName = result.AppName;
            this.nameSpace = result.Namespace;
            this.dwResults = dwResults;
        }

        public bool IsSuccess
        {
            get
            {
                return this.isSuccess;
            }
        }

        public string AppName
        {
            get
            {
                return this.appName;
            }
        }

        public string NameSpace
        {
            get
            {
                return this.nameSpace;
            }
        }

        public IList<DwResultSummary> DwResults
        {
            get
            {
                return this.dwResults;
            }
        }
    }

    /// <summary>
    /// The summary of each DataWindow the request retrieved.
    /// </summary>
    private CompositeResponseBody CreateResponseContent()
    {
        // A null result list yields an empty summary list instead of throwing; otherwise there is
        // one summary per result, in the same order.
        var summaries = (this.dwCompositeResults ?? new List<IDataWindowCompositeResult>()).Select(result => new DwResultSummary(result)).ToList();
        return new CompositeResponseBody(summaries, this);
    }
}
