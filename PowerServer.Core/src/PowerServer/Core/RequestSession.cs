/*
 * Reads a session request whose JSON header can come in two layouts. ParseHeader picks the layout
 * from the type value, which it looks for at header index 2 and then at index 1. When that value
 * matches this class's default type, the version, request id, type, app name and namespace are
 * read from indexes 0 to 4. Otherwise the base class parses the header. Header entries that are
 * read are written back as plain values, so the list changes while it is parsed. Client and server
 * address fields are kept out of the JSON.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestSession : RequestMainData
{
    private readonly int VERSION_INDEX = 0;
    private readonly int SESSIONID_INDEX = 1;
    private readonly int TYPE_INDEX = 2;
    private readonly int LEGACY_TYPE_INDEX = 1;
    private readonly int APPNAME_INDEX = 3;
    private readonly int APPNAMESPACE_INDEX = 4;
    /// <summary>
    /// The default type value is also the value that ParseHeader checks for to choose the five-slot
    /// layout.
    /// </summary>
    private int _type = 0x1F;
    private RequestSessionContent _content;
    private string _clientIpAddress = String.Empty;
    private string _serverIpAddress = String.Empty;
    private int _serverPort = 0;

    public RequestSession()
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
    public RequestSessionContent Content
    {
        get { return _content; }
        set { _content = value; }
    }

    /// <summary>
    /// These connection details are set outside of deserialization, because they are ignored in the
    /// JSON.
    /// </summary>
    [JsonIgnore]
    public string ClientIPAddress
    {
        get { return _clientIpAddress; }
        set { _clientIpAddress = value; }
    }

    [JsonIgnore]
    public string ServerIPAddress
    {
        get { return _serverIpAddress; }
        set { _serverIpAddress = value; }
    }

    [JsonIgnore]
    public int ServerPort
    {
        get { return _serverPort; }
        set { _serverPort = value; }
    }

    protected override object GetLogInfoEntry()
    {
        return new SessionRequest(this);
    }

    protected override void ParseHeader()
    {
        // A null or empty header leaves every header-derived field unset.
        if (Header == null || Header.Count < 1) return;

        // For a header such as [v, "id", 31, app, ns], index 2 reads as 31 (0x1F), so the
        // five-slot layout applies.
        if (this.GetRequestType() == 0x1F)
        {
            this.SetVersion(VERSION_INDEX);  // Index 0
            SetRequestId(SESSIONID_INDEX);   // Index 1
            SetType(TYPE_INDEX);  // Index 2
            SetAppName(APPNAME_INDEX);       // Index 3
            SetNamespace(APPNAMESPACE_INDEX);      // Index 4
        }
        else
        {
            base.ParseHeader();
        }
    }

    /// <summary>
    /// Returns 0 when neither slot holds a numeric JsonElement, so the base parser handles the
    /// header.
    /// </summary>
    private long GetRequestType()
    {
        if (Header.Count > TYPE_INDEX)
        {
            object o = Header[TYPE_INDEX];

            if (o is JsonElement)
            {
                JsonElement element = (JsonElement)o;

                if (element.ValueKind == JsonValueKind.Number && element.TryGetInt64(out long typeValue))
                {
                    // The converted long replaces the JsonElement, so later reads of this slot see
                    // a number and not a JsonElement.
                    Header[TYPE_INDEX] = typeValue;
                    return typeValue;
                }
            }
        }

        // In the legacy layout the type sits at index 1. In the newer layout index 1 holds the
        // session id string, which fails the number check.
        if (Header.Count > LEGACY_TYPE_INDEX)
        {
            object o = Header[LEGACY_TYPE_INDEX];

            if (o is JsonElement)
            {
                JsonElement element = (JsonElement)o;

                if (element.ValueKind == JsonValueKind.Number && element.TryGetInt64(out long typeValue))
                {
                    Header[LEGACY_TYPE_INDEX] = typeValue;
                    return typeValue;
                }
            }
        }

        return 0;
    }

    private void SetRequestId(int index)
    {
        if (Header.Count > index)
        {
            object o = Header[index];

            if (o is JsonElement)
            {
                JsonElement element = (JsonElement)o;
                // GetString returns null for a JSON null and throws for any non-string kind.
                RequestId = element.GetString();
                Header[index] = RequestId;
            }
        }
    }
}
