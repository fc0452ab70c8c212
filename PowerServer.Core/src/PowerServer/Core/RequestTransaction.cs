/*
 * Identifies a transaction by id and name, read from the JSON keys transactionid and
 * transactionname.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestTransaction
{
    private string _transactionId;
    private string _transactionName;

    public RequestTransaction()
    {

    }

    [JsonPropertyName("transactionid")]
    public string TransactionId
    {
        get { return _transactionId; }
        set { _transactionId = value; }
    }

    [JsonPropertyName("transactionname")]
    public string TransactionName
    {
        get { return _transactionName; }
        set { _transactionName = value; }
    }    
}
