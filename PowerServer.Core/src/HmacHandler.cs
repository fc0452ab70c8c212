/*
 * Authenticates request methods by HMAC signature when the option is on. CanHandle picks the
 * methods to check. HandleAsync reads the authorization header, finds the client's session through
 * the ConnectionNotifier, hashes the body in fixed chunks, and compares an HMAC-SHA256 signature
 * of those hashes with the header's. Each outcome becomes a HandleResult, and every failure is
 * logged with the client id when known.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using PowerServer.Core;
using PowerServer.Shared;

[Injection(typeof(IHmacHandler))]
internal sealed partial class HmacHandler : IHmacHandler
{
    /// <summary>
    /// Read once in the constructor from the options' current value, so later changes through the
    /// monitor do not reach this instance.
    /// </summary>
    private readonly bool enableHmacAuthentication;
    private readonly ILogger logger;
    private readonly ConnectionNotifier connectionNotifier;
    /// <summary>
    /// Method names, compared ignoring case in CanHandle; a method not in this list is never
    /// checked.
    /// </summary>
    private readonly IReadOnlyList<string> handledMethods = new List<string>
    {
        StringResolver.Resolve(-1034299607), StringResolver.Resolve(-1034299635), StringResolver.Resolve(-1034299556), StringResolver.Resolve(-1034299220), StringResolver.Resolve(-1034299138),
        StringResolver.Resolve(-1034299193), StringResolver.Resolve(-1034299347), StringResolver.Resolve(-1034299280), StringResolver.Resolve(-1034299304), StringResolver.Resolve(-1034298947),
        StringResolver.Resolve(-1034299007), StringResolver.Resolve(-1034298907), StringResolver.Resolve(-1034298935), StringResolver.Resolve(-1034299091), StringResolver.Resolve(-1034299022),
        StringResolver.Resolve(-1034299046), StringResolver.Resolve(-1034298718), StringResolver.Resolve(-1034298738), StringResolver.Resolve(-1034298687), StringResolver.Resolve(-1034298836),
        StringResolver.Resolve(-1034298768), StringResolver.Resolve(-1034298791), StringResolver.Resolve(-1034298433), StringResolver.Resolve(-1034298485), StringResolver.Resolve(-1034298386),
        StringResolver.Resolve(-1034298575), StringResolver.Resolve(-1034298607), StringResolver.Resolve(-1034298504), StringResolver.Resolve(-1034298534), StringResolver.Resolve(-1034298178),
        StringResolver.Resolve(-1034298233)
    };
    /// <summary>
    /// Code returned for a missing header, an invalid header and a signature mismatch; a missing
    /// session returns -4 and an exception returns -1.
    /// </summary>
    private readonly int authenticationErrorCode = -9;
    private readonly string schemePrefix = StringResolver.Resolve(-1034298137);
    private readonly string authorizationHeaderName = StringResolver.Resolve(-1034298168);

    public HmacHandler(ConnectionNotifier connectionNotifier, IOptionsMonitor<PowerServerOptions> options, ILoggerFactory loggerFactory)
    {
        this.connectionNotifier = connectionNotifier;
        this.enableHmacAuthentication = options.CurrentValue.EnableHMACAuthentication;
        this.logger = LoggerFactoryHelper.CreateLogger(loggerFactory);
    }
    public bool CanHandle(string method)
    {
        // Both conditions are needed: with the option off, no method is handled, whatever the list
        // holds.
        if (enableHmacAuthentication && handledMethods.Contains(method, StringComparer.OrdinalIgnoreCase))
        {
            return true;
        }
        return false;
    }
    public async Task<HandleResult> HandleAsync(HttpContext httpContext, CancellationToken cancellation)
    {
        if (!httpContext.Request.Headers.TryGetValue(authorizationHeaderName, out StringValues header))
        {
            logger.LogError(BuildLogMessage(httpContext, string.Empty, Messages.AuthorizationHeaderMissing()));
            return HandleResult.Failure(authenticationErrorCode, Messages.AuthenticationFailed());
        }
        string id = string.Empty;
        try
        {
            var auth = ParseSignature(header.ToString());
            id = auth.GetClientId();
            if (auth.IsValid())
            {
                // A session found with a null configuration is treated as not found.
                if (this.connectionNotifier.TryGetRequest(auth.GetClientId(), out var clientConfig) && clientConfig != null)
                {
                    // The session's random number is the signing key. The body is reduced to chunk
                    // digests before signing, so both sides must chunk the body the same way.
                    var signingKey = clientConfig.GetSettings().RandomNumber;
                    var stream = await ReadBodyToMemoryAsync(httpContext.Request.Body, cancellation);
                    string signature = await ComputeSignatureAsync(stream, signingKey, cancellation);

                    // On a mismatch the client gets only the generic authentication-failed
                    // message, and the specific reason goes to the log.
                    if (auth.GetSignature().Equals(signature))
                    {
                        return HandleResult.Succeed();
                    }
                    else
                    {
                        logger.LogError(BuildLogMessage(httpContext, id, Messages.SignatureMismatch()));
                        return HandleResult.Failure(authenticationErrorCode, Messages.AuthenticationFailed());
                    }
                }
                else
                {
                    logger.LogError(BuildLogMessage(httpContext, id, Messages.SessionNotFound()));
                    // Unlike the other failures, this one returns the session-not-found message
                    // itself, with code -4.
                    return HandleResult.Failure(-4, Messages.SessionNotFound());
                }
            }
            else
            {
                logger.LogError(BuildLogMessage(httpContext, id, auth.GetMessage()));
                return HandleResult.Failure(authenticationErrorCode, Messages.AuthenticationFailed());
            }
        }
        catch(Exception ex)
        {
            logger.LogError(BuildLogMessage(httpContext, id, ex.Message));
            // Any exception, from parsing or from reading the body, returns -1 with the
            // exception's own message.
            return HandleResult.Failure(-1, ex.Message);
        }
    }
    #region Private Method
    /// <summary>
    /// Reduces the body to SHA-256 digests, one per 8192-byte chunk plus one for a final partial
    /// chunk. Each read fills the buffer from offset count with the space left, so boundaries fall
    /// every 8192 bytes however reads split. A 20000-byte body gives chunks of 8192, 8192 and 3616
    /// bytes, so 96 bytes of digests; an empty body gives an empty stream.
    /// </summary>
    private async Task<Stream> ReadBodyToMemoryAsync(Stream stream, CancellationToken cancellation)
    {
        var buffer = new byte[0x2000];
        int count = 0;
        var copyStream = new MemoryStream();
        int len = buffer.Length;
        int size = 0;

        while ((size = await stream.ReadAsync(buffer, count, len)) > 0)
        {
            count += size;
            if (count == buffer.Length)
            {
                count = 0;
                len = buffer.Length;
                var hash = SHA256.HashData(buffer);
                await copyStream.WriteAsync(hash, 0, hash.Length, cancellation);
            }
            else
            {
                len = buffer.Length - count;
            }
        }
        if (count > 0)
        {
            // Only the bytes of the partial chunk are hashed, not the stale tail of the buffer.
            byte[] def = new byte[count];
            Array.Copy(buffer, 0, def, 0, def.Length);
            var hash = SHA256.HashData(def);
            await copyStream.WriteAsync(hash, 0, hash.Length, cancellation);
        }
        await copyStream.FlushAsync(cancellation);
        // Rewound so ComputeSignatureAsync copies the digests from the start; left at the end, the
        // signature would cover no data.
        copyStream.Position = 0;
        return copyStream;
    }
    private async Task<string> ComputeSignatureAsync(Stream stream, string signingKey, CancellationToken cancellation)
    {
        var keyBytes = Encoding.UTF8.GetBytes(signingKey);
        var requestContent = new MemoryStream();
        try
        {
            await stream.CopyToAsync(requestContent, cancellation);
            // HMAC-SHA256 keyed with the UTF-8 bytes of the session key over the concatenated
            // digests; the 32-byte result is Base64 text of 44 characters.
            return Convert.ToBase64String(HMACSHA256.HashData(keyBytes, requestContent.ToArray()));
        }
        finally
        {
            requestContent.Close();
            requestContent.Dispose();
        }
    }
    #endregion
    #region Private Class
    private sealed partial class ParsedSignature
    {
        private readonly bool isSuccess;
        private readonly string token;
        private readonly string id;
        private readonly string message;
        /// <summary>
        /// Parameters come in the order success, token, message, id, unlike the field order; the
        /// constructor is private, so only code inside the class builds instances.
        /// </summary>
        private ParsedSignature(bool isSuccess, string token, string message, string id)
        {
            this.isSuccess = isSuccess;
            this.token = token;
            this.id = id;
            this.message = message;
        }
    }
    #endregion
}
