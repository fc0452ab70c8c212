/*
 * Declares a cache in which each entry is addressed by a key together with a source kind. Set
 * takes optional MemoryCacheEntryOptions, null by default, for settings such as expiry.
 */
namespace RalmeLia.Expressions
{
    using Microsoft.Extensions.Caching.Memory;

    public interface ICacheProvider
    {
        bool Contains(string key, string sourceKind);
        bool TryGet<TValue>(string key, string sourceKind, out TValue value);
        void Set<TValue>(string key, TValue value, string sourceKind, MemoryCacheEntryOptions entryOptions = null);
    }
}
