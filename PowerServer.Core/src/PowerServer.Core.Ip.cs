/*
 * Three static endpoint ranges share one base address and differ only in prefix length: 8, 12 and
 * 16.
 */
using System.Net;

internal sealed class ServerEndpoints
{
    private static readonly EndpointAddress AzureCloudIpV4IpRange = new EndpointAddress(IPAddress.Parse("169.254.0.0"), 8);
    private static readonly EndpointAddress GoogleCloudIpV4IpRange = new EndpointAddress(IPAddress.Parse("169.254.0.0"), 12);
    private static readonly EndpointAddress GoogleCloudIpV6IpRangeSegment = new EndpointAddress(IPAddress.Parse("169.254.0.0"), 16);
}
