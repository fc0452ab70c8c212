using System.Text;
using Microsoft.Net.Http.Headers;

namespace RalmeLia.Data.AspNetCore;

/// <summary>
/// Reads the data format and the text of a request body.
/// </summary>
public static class DataReader
{
    /// <summary>
    /// JSON (application/json, text/json, +json) or XML (application/xml, text/xml, +xml); null
    /// for any other or a missing content type.
    /// </summary>
    public static DataFormat? ReadDataFromatFromContentType(string contentType)
    {
        if (!MediaTypeHeaderValue.TryParse(contentType, out var mediaType))
            return null;
        var subType = mediaType.SubTypeWithoutSuffix.Value;
        var suffix = mediaType.Suffix.Value;
        if (string.Equals(subType, "json", StringComparison.OrdinalIgnoreCase) || string.Equals(suffix, "json", StringComparison.OrdinalIgnoreCase))
            return DataFormat.Json;
        if (string.Equals(subType, "xml", StringComparison.OrdinalIgnoreCase) || string.Equals(suffix, "xml", StringComparison.OrdinalIgnoreCase))
            return DataFormat.Xml;
        return null;
    }

    /// <summary>
    /// The body decoded with the content type's charset, UTF-8 when it names none.
    /// </summary>
    public static async Task<string> ReadContentAsStringAsync(Stream body, string contentType, CancellationToken cancellationToken)
    {
        var encoding = Encoding.UTF8;
        if (MediaTypeHeaderValue.TryParse(contentType, out var mediaType) && mediaType.Encoding != null)
            encoding = mediaType.Encoding;
        using var reader = new StreamReader(body, encoding, true, 1024, leaveOpen: true);
        return await reader.ReadToEndAsync(cancellationToken);
    }
}
