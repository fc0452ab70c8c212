using System;
using System.Collections.Concurrent;
using Microsoft.Extensions.Options;
using PowerServer.Core;

[Injection( typeof( IRequestContext ) )]
internal sealed class ServerTypeResolver : IRequestContext
{
    private readonly IOptionsMonitor<ServerOptions> optionsMonitor;
    /// <summary>
    /// Both maps ignore case, so application paths or type names that differ only in letter case
    /// share one entry.
    /// </summary>
    private readonly ConcurrentDictionary<string, string> applicationPathToNameMap;
    private readonly ConcurrentDictionary<string, Type> typeCache;

    public ServerTypeResolver( IOptionsMonitor<ServerOptions> optionsMonitor )
    {
        this.optionsMonitor = optionsMonitor;
        this.applicationPathToNameMap = new ConcurrentDictionary<string, string>( StringComparer.OrdinalIgnoreCase );
        this.typeCache = new ConcurrentDictionary<string, Type>( StringComparer.OrdinalIgnoreCase );
    }
}
