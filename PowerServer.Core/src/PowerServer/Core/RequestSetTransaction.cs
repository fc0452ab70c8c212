/*
 * Carries a set-transaction request: its type code and its content of auto-commit, lock and
 * database parameters. For logging it builds a private header-based entry that copies those three
 * values.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestSetTransaction : RequestMainData
{
    /// <summary>
    /// The default type code can be replaced by the JSON type field.
    /// </summary>
    private int _type = 0x1C;
    private RequestSetTransactionContent _content;

    public RequestSetTransaction()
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
    public RequestSetTransactionContent Content
    {
        get { return _content; }
        set { _content = value; }
    }

    protected override object GetLogInfoEntry()
    {
        return new SetTransactionLogInfo(this);
    }

    /// <summary>
    /// A snapshot taken when the entry is built, so later edits to Content do not change what is
    /// logged.
    /// </summary>
    private sealed class SetTransactionLogInfo : RequestHeader
    {
        private readonly bool? _autoCommit;
        private readonly string _lock;
        private readonly string _dbParm;

        public SetTransactionLogInfo(RequestSetTransaction request)
            : base(request)
        {
            // With no content, all three logged values stay null.
            _lock = request.Content?.Lock;
            _dbParm = request.Content?.DbParm;
            _autoCommit = request.Content?.AutoCommit;
        }

        public bool? AutoCommit
        {
            get { return _autoCommit; }
        }

        public string Lock
        {
            get { return _lock; }
        }

        public string DbParm
        {
            get { return _dbParm; }
        }
    }
}
