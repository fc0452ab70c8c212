/*
 * Forwards nested-parse calls to the INestParseProvider registered for the options' source kind.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using System.Linq.Expressions;

namespace RalmeLia.Expressions;

internal class NestParseProvider<T> : INestParseProvider<T>
{
    private readonly IDictionary<string, INestParseProvider<T>> _providers;
    public NestParseProvider(IServiceProvider services)
    {
        _providers = new ConcurrentDictionary<string, INestParseProvider<T>>();
        var providers = services.GetServices<INestParseProvider<T>>();
        foreach (var provider in providers)
        {
            foreach (var kind in provider.SupportKinds)
            {
                // When two providers claim the same kind, the one enumerated later replaces the
                // earlier. Kinds match case-sensitively here.
                _providers[kind] = provider;
            }
        }
    }
    public string[] SupportKinds { get; }

    public ParserOptions<Expression> CreateOptions(ParserOptions<T> options)
    {
        return Get(options.SourceKind).CreateOptions(options);
    }

    public T Invoke(ParserOptions<T> options, Expression nestExpression, ParserOptions<Expression> nestOptions)
    {
        return Get(options.SourceKind).Invoke(options, nestExpression, nestOptions);
    }

    INestParseProvider<T> Get(string sourceKind)
    {
        if (_providers.TryGetValue(sourceKind, out var provider)) return provider;
        // An unknown kind throws an exception that names the kind, instead of returning null.
        throw new NotSupportedException("NestParse: " + sourceKind);
    }
}
