/*
 * Keeps values either in a shared ICacheProvider or, when none is given, in a private
 * ConcurrentDictionary, and the constructor fixes that choice for the object's lifetime. Provider
 * keys are built as kind, underscore, generated key, so several collections can share one provider
 * without clashing. GetOrSet combines the lookup and the store.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace RalmeLia.Expressions;

public class CacheCollection<TKey, TValue>
{
    private readonly ICacheProvider _cache;
    private readonly IDictionary<TKey, TValue> _values;
    private readonly string _cacheSourceKind;
    private readonly Func<TKey, string> _cacheKeyGenerator;

    public CacheCollection(ICacheProvider cache, string cacheSourceKind, Func<TKey, string> cacheKeyGenerator)
    {
        _cache = cache;
        // _values stays null whenever a provider exists, so each method must branch on _cache in
        // the same way.
        if (_cache == null) _values = new ConcurrentDictionary<TKey, TValue>();
        _cacheSourceKind = cacheSourceKind;
        _cacheKeyGenerator = cacheKeyGenerator;
    }

    public bool TryGetValue(TKey key, out TValue value)
    {
        var cachekey = GetKey(key);
        if (_cache == null) return _values.TryGetValue(key, out value);
        else return _cache.TryGet<TValue>(cachekey, null, out value);
    }

    public void SetValue(TKey key, TValue value)
    {
        if (_cache != null)
        {
            var cachekey = GetKey(key);
            _cache.Set(cachekey, value, null);
        }
        else _values[key] = value;
    }

    public TValue GetOrSet(TKey key, Func<TValue> generateIfNotFind)
    {
        if (!TryGetValue(key, out var value))
        {
            // If the generator throws, SetValue is never reached and nothing is stored for the
            // key.
            value = generateIfNotFind();
            SetValue(key, value);
        }
        return value;
    }

    private string GetKey(TKey key)
    {
        // Example: kind RAW_STRING with an identity generator turns "a+b" into "RAW_STRING_a+b".
        return $"{_cacheSourceKind}_{_cacheKeyGenerator(key)}";
    }
}
