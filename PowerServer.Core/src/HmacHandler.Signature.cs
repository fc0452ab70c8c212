using System;
using Microsoft.AspNetCore.Http;
using PowerServer.Core;

internal sealed partial class HmacHandler
{
    /// <summary>
    /// One log line per failure: request method and path, the client id (empty when not parsed)
    /// and the reason.
    /// </summary>
    private static string BuildLogMessage(HttpContext httpContext, string id, string message)
        => $"{httpContext.Request.Method} {httpContext.Request.Path} [{id}]: {message}";

    /// <summary>
    /// The header reads "&lt;scheme prefix&gt;&lt;client id&gt;:&lt;Base64 signature&gt;"; the prefix is
    /// compared without case and the id is everything before the first colon.
    /// </summary>
    private ParsedSignature ParseSignature(string header)
    {
        if (!header.StartsWith(schemePrefix, StringComparison.OrdinalIgnoreCase))
            return ParsedSignature.Invalid(string.Empty);

        var value = header.Substring(schemePrefix.Length).Trim();
        var colon = value.IndexOf(':');
        if (colon <= 0 || colon == value.Length - 1)
            return ParsedSignature.Invalid(colon > 0 ? value.Substring(0, colon) : string.Empty);

        return ParsedSignature.Valid(value.Substring(0, colon), value.Substring(colon + 1));
    }

    private sealed partial class ParsedSignature
    {
        public static ParsedSignature Valid(string id, string token) => new(true, token, string.Empty, id);

        public static ParsedSignature Invalid(string id) => new(false, string.Empty, Messages.AuthenticationFailed(), id);

        public bool IsValid() => isSuccess;

        public string GetClientId() => id;

        public string GetSignature() => token;

        public string GetMessage() => message;
    }
}
