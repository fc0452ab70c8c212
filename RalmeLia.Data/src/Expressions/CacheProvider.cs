/*
 * Wraps a private MemoryCache. Each method first prefixes the key with the source kind and a
 * slash, so equal keys under different kinds stay separate entries.
 */
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Collections.Concurrent;

namespace RalmeLia.Expressions;

internal class CacheProvider : ICacheProvider
{
    private readonly MemoryCache _memoryCache;
    public CacheProvider()
    {
        _memoryCache = new MemoryCache(new MemoryCacheOptions());
    }

    public bool Contains(string key, string sourceKind)
    {
        // Example: kind "RAW_STRING" and key "x" give "RAW_STRING/x".
        key = string.Join("/", sourceKind, key);
        return _memoryCache.TryGetValue(key, out _);
    }

    public void Set<TValue>(string key, TValue value, string sourceKind, MemoryCacheEntryOptions entryOptions = null)
    {
        // Entries without explicit options get a 20-minute sliding expiration, so each read within
        // that window keeps the entry alive.
        entryOptions ??= new MemoryCacheEntryOptions
        {
            SlidingExpiration = TimeSpan.FromMinutes(20)
        };
        key = string.Join("/", sourceKind, key);
        _memoryCache.Set(key, value, entryOptions);
    }

    public bool TryGet<TValue>(string key, string sourceKind, out TValue value)
    {
        key = string.Join("/", sourceKind, key);
        if (_memoryCache.TryGetValue(key, out value)) return true;
        value = default;
        return false;
    }
}
