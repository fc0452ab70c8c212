/*
 * Hosting details: one display address, all listen addresses, and bootstrap data as a Stream.
 */
using System.IO;

namespace PowerServer.Core;

public interface IPowerServerHostingService
{
    string GetDisplayAddress();

    string[] GetListenAddresses();

    Stream GetBootStrapData();
}
