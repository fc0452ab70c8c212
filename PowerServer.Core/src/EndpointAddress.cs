/*
 * Stores an IP and port, and on construction caches the local address bytes and a computed bind
 * address.
 */
using System.Net;

sealed partial class EndpointAddress
{
    private readonly IPAddress _ip;
    private readonly byte[] _localIp;
    private readonly int _port;
    private readonly byte[] _bindIp;

    public EndpointAddress(IPAddress ip, int port)
    {
        _ip = ip;
        _port = port;
        _localIp = GetLocalAddress().GetAddressBytes();
        _bindIp = GetBindAddress();
    }
}
