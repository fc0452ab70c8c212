/*
 * A static resolver holds its own assembly, a volatile map of cache entries by string key, and a
 * per-thread flag. Each entry keeps a path and a volatile assembly slot.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal static class AssemblyResolver
{
    private static readonly Assembly AssemblySelf = typeof(AssemblyResolver).Assembly;
    private static volatile Dictionary<string, AssemblyCacheEntry> _plugins;

    [ThreadStatic]
    private static bool _resolvingCurrentAssembly;

    private sealed class AssemblyCacheEntry
    {
        private readonly string _path;
        private volatile Assembly _assembly;

        internal AssemblyCacheEntry(string path)
        {
            _path = path;
        }
    }
}
