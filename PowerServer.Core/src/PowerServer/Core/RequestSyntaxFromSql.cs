/*
 * Carries a request to get syntax from an SQL text. Assigning Content decodes its SQL using the
 * request's current Version. The log entry keeps only a shortened copy of the SQL text.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestSyntaxFromSql : RequestMainData
{
    private SyntaxFromSqlText _content;
    private int _type = 0x04;

    public RequestSyntaxFromSql()
    {
    }

    [JsonPropertyName("type")]
    public override int Type
    {
        get { return _type; }
        set { _type = value; }
    }

    [JsonPropertyName("content")]
    public SyntaxFromSqlText Content
    {
        get { return _content; }
        set 
        { 
            _content = value;
            // A null content is stored without decoding.
            _content?.DescryptSqlSyntax(Version);
        }
    }

    protected override object GetLogInfoEntry()
    {
        return new SyntaxFromSqlLogInfo(this);
    }

    private sealed class SyntaxFromSqlLogInfo : RequestHeader
    {
        private readonly string _sql;

        public SyntaxFromSqlLogInfo(RequestSyntaxFromSql request)
            : base(request)
        {
            // The SQL is cut to a limit of 100 by StringTruncator, with a trail, before it is
            // logged. A null content gives a null source text.
            _sql = StringTruncator.ReturnValidMaxLengthTextWithTrail(request.Content?.SqlText, 100);
        }

        [JsonPropertyOrder(20)]
        public string Sql
        {
            get { return _sql; }
        }
    }
}
