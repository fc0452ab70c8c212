/*
 * Builds an HTTP delegating handler whose inner handler is the given HttpClientHandler, keeping
 * that handler and the proxy options in fields.
 */
using System.Net.Http;
using PowerServer.Core;

internal sealed class ProxyHandler : DelegatingHandler
{
    /// <summary>
    /// Proxy Options configuration instance
    /// </summary>
    private readonly ProxyOptions proxyOptions;
    private readonly HttpClientHandler clientHandler;
    public ProxyHandler(HttpClientHandler clientHandler, ProxyOptions proxyOptions) : base(clientHandler)
    {
        this.clientHandler = clientHandler;
        this.proxyOptions = proxyOptions;
    }
}
