/*
 * Resolves a method name to method metadata taken from the runtime type of the options' data
 * source. EvaluateMethodMetaParser builds the name table for that type. The table is held in a
 * CacheCollection keyed by the type, with FullName as the key selector and the parse passed as the
 * factory for a missing entry.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;

namespace RalmeLia.Expressions
{
    /// <summary>
    /// Evaluate Method Provider
    /// </summary>
    internal class DefaultEvaluateMethodProvider : MetadataProvider<EvaluateResult>
    {
        private readonly EvaluateMethodMetaParser _methodMetaParser;
        private readonly CacheCollection<Type, IDictionary<string, EvaluateMethodMetadata>> _types;

        public DefaultEvaluateMethodProvider(IServiceProvider services)
        {
            _methodMetaParser = new EvaluateMethodMetaParser();
            _types = new CacheCollection<Type, IDictionary<string, EvaluateMethodMetadata>>(services.GetService<ICacheProvider>(),
                "EVALUATE_METHODS", x => x.FullName);
        }

        public override MetadataType Type => MetadataType.Method;

        /// <summary>
        /// A key that is not a string fails the cast, and a null, empty or whitespace name raises
        /// ArgumentNullException. Whether a name matches ignores or respects case according to the
        /// dictionary the parser returns.
        /// </summary>
        public override bool TryGet(object key, ParserOptions<EvaluateResult> options, out Metadata<EvaluateResult> metadata)
        {
            var name = (string)key;

            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            var type = options.DataSource.GetType();
            var methods = _types.GetOrSet(type, () => _methodMetaParser.GetMethodMeta(type));

            if(methods.TryGetValue(name, out var method))
            {
                metadata = method;

                return true;
            }

            metadata = null;

            return false;
        }
    }
}
