/*
 * Holds the transaction settings. AutoCommit is nullable, so an absent value stays distinct from
 * false. No property names are pinned, so the JSON keys follow the serializer's naming.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestSetTransactionContent
{
    private bool? _autoCommit;
    private string _lock;
    private string _dbParm;

    public RequestSetTransactionContent()
    {

    }

    public bool? AutoCommit
    {
        get { return _autoCommit; }
        set { _autoCommit = value; }
    }

    public string Lock
    {
        get { return _lock; }
        set { _lock = value; }
    }

    public string DbParm
    {
        get { return _dbParm; }
        set { _dbParm = value; }
    }
}
