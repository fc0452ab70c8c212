/*
 * Represents the outcome of an API call. Every header property is marked JsonIgnore, so a JSON
 * serializer that honours that attribute writes only DataResults. CreateResponse packs the header
 * fields into a positional status list inside a ResponseEnvelope. GetLogInfo joins the log text of
 * every nested result.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.Json.Serialization;
using PowerServer.Core;

sealed class ApiResult : IDataQueueResult, IBaseResult
{
    private readonly int _type;
    private readonly bool _isSuccess;
    private readonly string _appName;
    /// <summary>
    /// The character '2' becomes the string "2", which is sent as the first value of every
    /// response.
    /// </summary>
    private readonly string _version = '2'.ToString();
    private readonly string _requestId;
    private readonly string _namespace;
    private readonly object _content;

    private readonly ISessionValidationResult _session;
    private readonly IResponseTransaction _transaction;

    private readonly IList<IBaseResult> _dataResults = new List<IBaseResult>();
    [JsonIgnore]
    public int Type => _type;
    [JsonIgnore]
    public bool IsSuccess => _isSuccess;
    [JsonIgnore]
    public string AppName => _appName;
    [JsonIgnore]
    public string Version => _version;
    [JsonIgnore]
    public string RequestId => _requestId;
    [JsonIgnore]
    public string Namespace => _namespace;
    [JsonIgnore]
    public object Content => _content;
    [JsonIgnore]
    public ISessionValidationResult Session => _session;
    [JsonIgnore]
    public IResponseTransaction Transaction => _transaction;
    public IList<IBaseResult> DataResults => _dataResults;

    public ApiResult()
    { }

    public IResponseResult CreateResponse()
    {
        // The order is fixed at eight slots. When Session or Transaction is null, the `?.`
        // operator puts null in their slots, so later values keep their positions.
        List<object> values = new List<object>
        {
            Version,
            Type,
            Session?.ErrCode,
            Session?.ErrMsg,
            Transaction?.SQLCode,
            Transaction?.SQLDBCode,
            Transaction?.SQLErrText,
            Transaction?.SQLNRows
        };
        return new ResponseEnvelope(IsSuccess, values, this, null);
    }

    public string GetLogInfo()
    {
        StringBuilder sb = new StringBuilder();
        // Every entry except the last gets "|" and a line break. For results "a", "b" and "c" this
        // gives "a|", "b|" and "c" on three lines. An empty list gives "".
        for (var i = 0; i < DataResults.Count; i++)
        {
            var log = DataResults[i].GetLogInfo();
            if ((DataResults.Count > 1) && (i < DataResults.Count - 1))
            {
                log += "|";
            }
            if (i == DataResults.Count - 1)
            {
                sb.Append(log);
            }
            else
            {
                sb.AppendLine(log);
            }
        }

        return sb.ToString();
    }
}
