/*
 * Routes metadata registration and lookup by source kind. Registrations go to a MetadataCollection
 * that is created on demand per kind and kept in a static dictionary, so every manager with the
 * same T sees the same collections. A lookup first tries providers from dependency injection for
 * the kind, then the shared collection, then the parameters in the caller's options. Method
 * results from all of these are merged into one; other types return the first hit. Derived classes
 * supply the collection type and the merge.
 */
using RalmeLia.Data;
using RalmeLia.Commons;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;

namespace RalmeLia.Expressions;

internal abstract class MetadataManager<T> : IMetadataManager<T>
{
    protected static readonly object _lock = new object();
    /// <summary>
    /// Static, so it is shared by every manager instance for this T. OrdinalIgnoreCase treats
    /// "default" and "Default" as one kind, unlike _providers, which matches kinds exactly.
    /// </summary>
    protected static readonly IDictionary<string, MetadataCollection<T>> _metadatas = new ConcurrentDictionary<string, MetadataCollection<T>>(StringComparer.OrdinalIgnoreCase);
    protected readonly ILogger _logger;
    protected readonly IServiceProvider _services;
    protected readonly IDictionary<string, List<IMetadataProvider<T>>> _providers;
    /// <summary>
    /// Each injected provider is listed under every kind it supports, so a provider with two kinds
    /// appears in two lists.
    /// </summary>
    public MetadataManager(IServiceProvider services, ILogger logger)
    {
        _logger = logger;
        _services = services;
        _providers = new Dictionary<string, List<IMetadataProvider<T>>>();
        var providers = services.GetServices<IMetadataProvider<T>>();
        foreach (var item in providers)
        {
            foreach (var kind in item.SupportKinds)
            {
                if (!_providers.TryGetValue(kind, out var kindProviders))
                {
                    kindProviders = new List<IMetadataProvider<T>>();
                    _providers[kind] = kindProviders;
                }
                kindProviders.Add(item);
            }
        }
    }

    public virtual bool TryGetMetadata(MetadataType type, object name, ParserOptions<T> options, out Metadata<T> metadata)
    {
        // isMul records whether any mergeable hit occurred. mul starts as null, so the first
        // MergeMethodMetadata call receives null as its target.
        var isMul = false;
        Metadata<T> mul = null;

        if (_providers.TryGetValue(options.SourceKind, out var providers))
        {
            foreach (var provider in providers)
            {
                // A provider counts only when its Type matches, because one kind's list mixes
                // providers of all types.
                if (provider.Type == type && provider.TryGet(name, options, out metadata))
                {
                    if (CanMergeMultiResult(type))
                    {
                        isMul = true;
                        mul = MergeMethodMetadata(mul, metadata);
                    }
                    else return true;
                }
            }
        }

        // The shared collection is consulted even after provider hits, so registered methods join
        // the ones the providers found.
        if (_metadatas.TryGetValue(options.SourceKind, out var mcollection))
        {
            if (mcollection.TryGetMetadata(type, name, options, out metadata))
            {
                if (CanMergeMultiResult(type))
                {
                    isMul = true;
                    mul = MergeMethodMetadata(mul, metadata);
                }
                else return true;
            }
        }
        // The per-call collection is asked for a Parameter entry under the same name, whatever
        // type was requested. A hit ends the lookup unless the type is mergeable.
        if (options != null && options.Metadatas.TryGetMetadata(MetadataType.Parameter, name, null, out var parameterMetadata))
        {
            if (CanMergeMultiResult(type))
            {
                isMul = true;
                mul = MergeMethodMetadata(mul, parameterMetadata);
            }
            else
            {
                metadata = parameterMetadata;
                return true;
            }
        }
        if (isMul)
        {
            metadata = mul;
            return true;
        }

        _logger.LogInformation($"No metadata provider for kind {options.SourceKind} was found!");
        metadata = null;
        return false;
    }

    public virtual bool AddMetadataProvider(IMetadataProvider<T> provider)
    {
        foreach (var item in provider.SupportKinds)
        {
            var collection = GetCollection(item);
            collection.AddMetadataProvider(provider);
        }
        return true;
    }

    public virtual bool AddMetadata(Metadata<T> metadata, string sourceKind)
    {
        var collection = GetCollection(sourceKind);
        return collection.AddMetadata(metadata);
    }

    public virtual bool AddGroup(string name, IEnumerable<string> conditions, string sourceKind)
    {
        var collection = GetCollection(sourceKind);
        return collection.AddGroup(name, conditions);
    }

    public virtual bool AddGroup(string name, Func<object, object> keySelector, string sourceKind)
    {
        var collection = GetCollection(sourceKind);
        return collection.AddGroup(name, keySelector);
    }

    public virtual bool AddMethod<TClass>(string sourceKind) where TClass : class
    {
        var collection = GetCollection(sourceKind);
        return collection.AddMethod<TClass>();
    }
    public virtual bool AddMethod<TClass>(TClass instance, string sourceKind) where TClass : class
    {
        var collection = GetCollection(sourceKind);
        return collection.AddMethod(instance);
    }
    public virtual bool AddMethod(string key, Delegate method, string sourceKind)
    {
        var collection = GetCollection(sourceKind);
        return collection.AddMethod(key, method);
    }

    public virtual bool AddParameter(string name, Type type, string sourceKind)
    {
        var collection = GetCollection(sourceKind);
        return collection.AddParameter(name, type);
    }

    public virtual bool AddVariable(string name, object value, string sourceKind)
    {
        var collection = GetCollection(sourceKind);
        return collection.AddVariable(name, value);
    }

    /// <summary>
    /// The lock-free read serves the common case. The second read inside the lock stops two threads
    /// from each creating a collection for the same new kind; without it, one collection would
    /// overwrite the other and its registrations would be lost.
    /// </summary>
    protected virtual MetadataCollection<T> GetCollection(string sourceKind)
    {
        if (!_metadatas.TryGetValue(sourceKind, out var collection))
        {
            lock (_lock)
            {
                if (!_metadatas.TryGetValue(sourceKind, out collection))
                {
                    collection = CreateCollection();
                    _metadatas[sourceKind] = collection;
                }
            }
        }
        return collection;
    }

    protected abstract Metadata<T> MergeMethodMetadata(Metadata<T> metadata, Metadata<T> from);
    protected abstract MetadataCollection<T> CreateCollection();

    /// <summary>
    /// Only Method results are combined. Every other type stops at the first source that answers.
    /// </summary>
    protected virtual bool CanMergeMultiResult(MetadataType type)
    {
        return type == MetadataType.Method;
    }

    /// <summary>
    /// Copies into source each overload of from whose parameter types differ, in count or at any
    /// position, from every overload already in source. Example: source has (int) and from has
    /// (int) and (int, string); only (int, string) is added. Types are compared exactly, so (long)
    /// and (int) count as different.
    /// </summary>
    protected void AddMethods<TData, TParam>(MethodMetadata<TData, TParam> source, MethodMetadata<TData, TParam> from)
    {
        foreach (var method in from.OverLoads)
        {
            if (source.OverLoads.FirstOrDefault(m =>
            {
                if (m.Parameters.Count == method.Parameters.Count)
                {
                    for (int i = 0; i < m.Parameters.Count; i++)
                    {
                        if (m.Parameters[i].Type != method.Parameters[i].Type)
                        {
                            return false;
                        }
                    }
                    return true;
                }
                return false;
            }) == null)
            {
                source.AddMethod(method);
            }
        }
    }
}
