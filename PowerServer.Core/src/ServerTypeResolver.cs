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

    /// <summary>
    /// The statement stored under a SQL id in the model's exported class: a static text field or
    /// property of that name. The class is found by its full name, or by its name alone, in the
    /// application's model assemblies.
    /// </summary>
    public string Resolve(string moduleOrDataModelName, string sqlId)
    {
        var type = this.typeCache.GetOrAdd(moduleOrDataModelName ?? string.Empty, FindType);
        if (type is null)
        {
            throw new InvalidOperationException(string.Format(Messages.UnsupportedStatement(), moduleOrDataModelName));
        }
        var flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.IgnoreCase;
        var value = type.GetField(sqlId, flags)?.GetValue(null) ?? type.GetProperty(sqlId, flags)?.GetValue(null);
        return value as string ?? throw new InvalidOperationException(string.Format(Messages.UnsupportedStatement(), $"{moduleOrDataModelName}.{sqlId}"));
    }

    private Type FindType(string name)
    {
        foreach (var assembly in DataStoreFactory.ModelAssemblies(this.optionsMonitor.CurrentValue))
        {
            var type = assembly.GetType(name, false, true) ?? assembly.GetTypes().FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
            if (type is not null)
            {
                return type;
            }
        }
        return null;
    }
}
