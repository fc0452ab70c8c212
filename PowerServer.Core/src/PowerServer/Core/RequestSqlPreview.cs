/*
 * Carries an SQL preview request. Assigning Content decodes each statement right away, using the
 * Version the request holds at that moment. Its log entry records the table, the action and all
 * statements joined into one string.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestSqlPreview : RequestESqlMainData
{
    /// <summary>
    /// Starts non-null, so the log entry can read Content when no content was sent.
    /// </summary>
    private RequestSqlPreviewContent _content = new RequestSqlPreviewContent();
    private int _type = 0x05;

    public RequestSqlPreview()
        : base()
    {
    }

    [JsonPropertyName("type")]
    public override int Type
    {
        get { return _type; }
        set { _type = value; }
    }

    [JsonPropertyName("content")]
    public RequestSqlPreviewContent Content
    {
        get { return _content; }
        set 
        { 
            _content = value;

            // Decoding uses the current Version, so the result depends on Version being set before
            // Content.
            _content.DescryptSqlSyntax(Version);
        }
    }
    
    protected override object GetLogInfoEntry()
    { 
        return new SqlPreviewLogInfo(this);
    }

    private sealed class SqlPreviewLogInfo : RequestHeader
    {
        private readonly string _tableName;
        private readonly string _sqlStatement;
        private readonly SqlPreviewAction _action;

        public SqlPreviewLogInfo(RequestSqlPreview request)
            : base(request)
        {
            _action = request.Content.Action;
            _tableName = request.Content.TableName;
            // Joins every statement with semicolons, as RequestSqlPreviewContent.GetSqlStatement
            // builds it.
            _sqlStatement = request.Content.GetSqlStatement();
        }

        [JsonPropertyOrder(20)]
        public string TableName
        {
            get { return _tableName; }
        }

        [JsonPropertyOrder(21)]
        public string SqlStatement
        {
            get { return _sqlStatement; }
        }

        [JsonPropertyOrder(22)]
        public SqlPreviewAction Action
        {
            get { return _action; }
        }
    }
}
