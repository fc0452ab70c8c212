/*
 * Carries the inputs of one parse: the expression text, the source kind that selects providers and
 * collections, a data source, optional custom data and a per-call MetadataCollection, which
 * MetadataManager queries for Parameter entries.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using System.Linq.Expressions;
using System.Collections.Generic;

namespace RalmeLia.Expressions;

public abstract class ParserOptions<T>
{
    /// <summary>
    /// Each options instance starts with its own empty map, so entries never carry over between
    /// parses.
    /// </summary>
    internal IDictionary<object, Type> StatementTypes { get; } = new Dictionary<object, Type>();
    public ParserOptions(string expression, string sourceKind, object dataSource, MetadataCollection<T> collection, object customData = null)
    {
        DataSource = dataSource;
        CustomData = customData;
        Expression = expression;
        SourceKind = sourceKind;
        Metadatas = collection;
    }

    public string Expression { get; }
    public string SourceKind { get; }
    public object DataSource { get; }
    public object CustomData { get; }
    public MetadataCollection<T> Metadatas { get; }
}
