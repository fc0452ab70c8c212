/*
 * Declares a registry of expression metadata for result type T. Groups, methods, parameters and
 * variables are added under a source kind, providers can be registered, and TryGetMetadata finds
 * an entry by MetadataType and key.
 */
namespace RalmeLia.Expressions
{
    using System;
    using System.Collections.Generic;

#pragma warning disable CS1591
    public interface IMetadataManager<T>
    {
        bool TryGetMetadata(MetadataType type, object key, ParserOptions<T> options, out Metadata<T> metadata);

        bool AddMetadataProvider(IMetadataProvider<T> provider);

        bool AddMetadata(Metadata<T> metadata, string sourceKind);
        /// <summary>
        /// AddMethod&lt;TClass&gt; has two forms, one without an instance and one with an instance,
        /// and both are limited to reference types.
        /// </summary>
        bool AddMethod<TClass>(string sourceKind) where TClass : class;
        bool AddMethod<TClass>(TClass instance, string sourceKind) where TClass : class;
        bool AddMethod(string name, Delegate method, string sourceKind);
        bool AddParameter(string name, Type type, string sourceKind);
        bool AddVariable(string name, object value, string sourceKind);
        /// <summary>
        /// A group is defined either by condition strings or by a key-selector delegate.
        /// </summary>
        bool AddGroup(string name, IEnumerable<string> conditions, string sourceKind);
        bool AddGroup(string name, Func<object, object> keySelector, string sourceKind);
    }
#pragma warning restore CS1591
}
