using System.Net;

sealed partial class EndpointAddress
{
    /// <summary>
    /// The range's network address.
    /// </summary>
    private IPAddress GetLocalAddress() => _ip;

    /// <summary>
    /// The range's mask: as many leading one bits as its prefix length.
    /// </summary>
    private byte[] GetBindAddress()
    {
        var mask = new byte[_ip.GetAddressBytes().Length];
        for (var bit = 0; bit < _port && bit < mask.Length * 8; bit++)
        {
            mask[bit / 8] |= (byte)(0x80 >> (bit % 8));
        }
        return mask;
    }
}
