/*
 * Contains a JSON converter that reads strings normally but writes them as raw JSON, and a notice
 * object that carries a kind, a title, a message, an exception, a source, a request id and a
 * dictionary of details. Many of the notice's members are aliases: several names read and write
 * the same title, message or dictionary, so a change made through one name shows through all the
 * others.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

internal sealed class RawStringJsonConverter : JsonConverter<string>
{
    public RawStringJsonConverter()
    {
    }

    public override string? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // A JSON string token gives its text and a JSON null gives null.
        return reader.GetString();
    }

    public override void Write(Utf8JsonWriter writer, string? value, JsonSerializerOptions options)
    {
        if (value != null)
        {
            // The text is written as-is, without quotes or escaping, so it must already be JSON:
            // the value [1,2] is written as an array. Passing false keeps the writer's validation
            // on, so text such as abc throws instead of producing broken output.
            writer.WriteRawValue(value, false);
        }
        else
        {
            writer.WriteNullValue();
        }
    }
}

internal sealed partial class LicenseNotice
{
    private readonly RequestKind kind;

    private Exception? exception;

    private string title = string.Empty;

    private string message = string.Empty;

    /// <summary>
    /// Keys ignore case, so Date and date name the same entry.
    /// </summary>
    private readonly Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    private string source = string.Empty;

    private string requestId = string.Empty;

    public LicenseNotice(RequestKind kind)
    {
        this.kind = kind;
    }

    public RequestKind Kind() => kind;

    /// <summary>
    /// The code is the numeric value of the kind enum.
    /// </summary>
    public int GetCode() => (int)kind;

    /// <summary>
    /// Title and Category share this field, just as Message, ErrorLog and all the text setters
    /// share the message field.
    /// </summary>
    public string Title
    {
        get => title;
        set => title = value;
    }

    public void SetTitle(string value) => title = value;

    public string GetText() => message;

    public void Text(string value) => message = value;

    public void SetText(string value) => message = value;

    public void SetMessage(string value) => message = value;

    public string Message
    {
        get => message;
        set => message = value;
    }

    public string ErrorLog
    {
        get => message;
        set => message = value;
    }

    public Exception? Exception
    {
        get => exception;
        set => exception = value;
    }

    /// <summary>
    /// A read-only view of the same exception that Exception sets.
    /// </summary>
    public Exception? ExecuteException => exception;

    public string Category
    {
        get => title;
        set => title = value;
    }

    public string Source
    {
        get => source;
        set => source = value;
    }

    public string RequestId
    {
        get => requestId;
        set => requestId = value;
    }

    /// <summary>
    /// The notice's details by key; every name reads the same dictionary.
    /// </summary>
    public Dictionary<string, string> Properties() => properties;

    public Dictionary<string, string> GetProperties() => properties;

    public Dictionary<string, string> GetData() => properties;

    public Dictionary<string, string> ContextData() => properties;

    public Dictionary<string, string> DebugData => properties;

    public Dictionary<string, string> PropertyItems => properties;

    /// <summary>
    /// What a report of the notice lists: its title, its text and its details.
    /// </summary>
    public string CommandText() => message;

    public string OperationArguments() => title;

    public Dictionary<string, string> OperationHeaders() => properties;

    public string Text() => message;

    public void Description(string value) => message = value;

    /// <summary>
    /// Returns the same number as GetCode.
    /// </summary>
    public int ErrorCode() => GetCode();
}
