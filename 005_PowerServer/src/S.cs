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
        // Reading returns only the decoded string value, so raw text written by Write does not
        // come back as the same JSON on read.
        return reader.GetString();
    }

    public override void Write(Utf8JsonWriter writer, string? value, JsonSerializerOptions options)
    {
        if (value != null)
        {
            // The string is written as-is into the JSON output, so it must already be a valid JSON
            // value; validation is skipped by the false argument.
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
    /// Property keys match without regard to case, so keys differing only in case overwrite each
    /// other.
    /// </summary>
    private readonly Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    public LicenseNotice(RequestKind kind)
    {
        this.kind = kind;
    }
}
