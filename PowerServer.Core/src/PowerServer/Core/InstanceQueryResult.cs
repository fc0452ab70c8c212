/*
 * Holds an instance's key, name and server version as empty-by-default strings, plus the server
 * release date.
 */
using System;

namespace PowerServer.Core;

public class InstanceQueryResult
{
    public string InstanceKey { get; set; } = string.Empty;

    public string InstanceName { get; set; } = string.Empty;

    public string PowerServerVersion { get; set; } = string.Empty;

    public DateTime PowerServerReleaseDate { get; set; }
}
