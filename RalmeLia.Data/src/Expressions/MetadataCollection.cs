/*
 * Base store for one source kind's metadata: groups keyed by int, methods by case-insensitive
 * name, variables and parameters by any key, plus a bag of providers. TryGetMetadata asks the
 * providers before it looks in the local dictionaries. Derived classes decide how methods,
 * parameters, variables and groups are registered.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Expressions;

public abstract class MetadataCollection<T>
{
    protected readonly IDictionary<int, Metadata<T>> _groups;
    protected readonly IDictionary<string, Metadata<T>> _methods;
    protected readonly IDictionary<object, Metadata<T>> _variables;
    protected readonly IDictionary<object, Metadata<T>> _parameters;
    protected readonly ConcurrentBag<IMetadataProvider<T>> _providers;
    public MetadataCollection()
    {
        _groups = new ConcurrentDictionary<int, Metadata<T>>();
        _providers = new ConcurrentBag<IMetadataProvider<T>>();
        _variables = new ConcurrentDictionary<object, Metadata<T>>();
        _parameters = new ConcurrentDictionary<object, Metadata<T>>();
        // Method names match ignoring case, the same way MethodMetaParser groups overloads.
        _methods = new ConcurrentDictionary<string, Metadata<T>>(System.StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Providers are filtered by type and, when options are given, by support for the options'
    /// kind. With null options, as MetadataManager passes for per-call parameters, every provider
    /// of the type qualifies. The first provider hit wins, even for methods. Group keys must be int
    /// and method keys string, or the cast throws. Property and any other type find nothing
    /// locally.
    /// </summary>
    internal virtual bool TryGetMetadata(MetadataType type, object key, ParserOptions<T> options, out Metadata<T> metadata)
    {
        foreach (var provider in _providers.Where(x => x.Type == type && (options == null || x.SupportKinds.Contains(options.SourceKind))))
        {
            if (provider.TryGet(key, options, out metadata))
                return true;
        }

        switch (type)
        {
            case MetadataType.Group:
                return _groups.TryGetValue((int)key, out metadata);
            case MetadataType.Variable:
                return _variables.TryGetValue(key, out metadata);
            case MetadataType.Parameter:
                return _parameters.TryGetValue(key, out metadata);
            case MetadataType.Method:
                return _methods.TryGetValue((string)key, out metadata);
            default:
                metadata = null;
                return false;
        }
    }

    public virtual bool AddMetadata(Metadata<T> metadata)
    {
        switch (metadata.Type)
        {
            case MetadataType.Group:
                break;
            case MetadataType.Method:
                break;
            case MetadataType.Property:
                break;
            case MetadataType.Variable:
                break;
            case MetadataType.Parameter:
                break;
        }

        return true;
    }

    public virtual bool AddMetadataProvider(IMetadataProvider<T> provider)
    {
        _providers.Add(provider);
        return true;
    }

    public abstract bool AddMethod<TClass>() where TClass : class;
    public abstract bool AddMethod<TClass>(TClass instance) where TClass : class;
    public abstract bool AddMethod(string key, System.Delegate method);
    public abstract bool AddParameter(string key, System.Type type);
    public abstract bool AddVariable(string key, object value);
    public abstract bool AddGroup(string key, IEnumerable<string> conditions);
    public abstract bool AddGroup(string key, System.Func<object, object> keySelector);
}
