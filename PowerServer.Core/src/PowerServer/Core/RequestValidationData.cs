/*
 * A plain holder for a data string and a random string. No property names are pinned.
 */
using System.Text.Json.Serialization;

namespace PowerServer.Core;

public class RequestValidationData
{
    private string _data;
    private string _random;

    public RequestValidationData() { }

    public string Data
    {
        get { return _data; }
        set { _data = value; }
    }

    public string Random
    {
        get { return _random; }
        set { _random = value; }
    }
}
