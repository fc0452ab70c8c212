/*
 * Reads and edits JSON text by a colon-separated key path such as "a:b", where empty segments are
 * dropped. HasNode and GetValue parse the whole text into a JObject and walk the path token by
 * token. UpdateValue instead streams the text to find the property's line, then rebuilds the
 * string with only that line replaced, keeping all other lines as written.
 */
using System;
using System.IO;
using System.Text;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PowerServer.Tools.Sdk;

public class JsonUtils
{
    /// <summary>
    /// Returns true when every segment resolves. A property whose JSON value is null still counts
    /// as present, and an empty key yields true.
    /// </summary>
    public static bool HasNode(string json, string key)
    {
        var keys = key.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
        JToken jObj = JObject.Parse(json);
        foreach (var segment in keys)
        {
            if (jObj[segment] is { } jToken) jObj = jToken;
            else return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the value of the first JValue met along the path. For {"a":{"b":3}} and "a:b" it
    /// returns 3, and a JSON null yields null. It also returns null when the walk ends on an object
    /// or array.
    /// </summary>
    public static object? GetValue(string json, string key)
    {
        var keys = key.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
        JToken jObj = JObject.Parse(json);
        foreach (var segment in keys)
        {
            if (jObj[segment] is JValue jValue) return jValue.Value;
            if (jObj[segment] is JToken jToken) jObj = jToken;
        }

        return null;
    }

    public static string UpdateValue(string json, string key, string? value)
    {
        var keys = key.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
        var textReader = new JsonTextReader(new StringReader(json));
        var keyPath = string.Join(".", keys);
        while (textReader.Read())
        {
            // For the key "a:b" a match is the property name at depth 2 whose path is "a.b",
            // compared ignoring case.
            if (textReader.Depth == keys.Length && textReader.TokenType == JsonToken.PropertyName &&
                string.Equals(textReader.Path, keyPath, StringComparison.OrdinalIgnoreCase))
            {
                var stringReader = new StringReader(json);
                var line = stringReader.ReadLine();
                var sb = new StringBuilder(json.Length * 2);
                var lineNumber = 1;
                while (line != null)
                {
                    // Only the matched property's line is replaced; any other content on that line
                    // is discarded, so the target is expected to sit alone on one line with a
                    // scalar value.
                    if (lineNumber == textReader.LineNumber)
                    {
                        // The name is written as read from the text, keeping its original casing,
                        // left-padded to width LinePosition to keep indentation.
                        sb.Append($"\"{textReader.Value}\":".PadLeft(textReader.LinePosition));
                        sb.Append(' ');
                        switch (value)
                        {
                            case null:
                                sb.Append("null");
                                break;
                            case string stringValue:
                                // String values are written as quoted, escaped JSON strings; null is
                                // written as the bare literal null.
                                sb.Append(JsonConvert.ToString(stringValue));
                                break;
                            default:
                                sb.Append(value);
                                break;
                        }

                        // The original trailing comma is kept so that the following sibling
                        // property stays valid JSON.
                        if (line.TrimEnd().EndsWith(",")) sb.Append(',');
                        sb.AppendLine();
                        sb.AppendLine(stringReader.ReadToEnd());
                        break;
                    }

                    sb.AppendLine(line);
                    line = stringReader.ReadLine();
                    lineNumber++;
                }

                return sb.ToString();
            }
        }

        // No matching property leaves the input unchanged.
        return json;
    }
}
