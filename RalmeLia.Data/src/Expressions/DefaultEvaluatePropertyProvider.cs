/*
 * Resolves an identifier to the current value of a public property on the options' data source.
 * GetProperties builds the PropertyInfo table for each runtime type, and a CacheCollection keyed
 * by that type holds it. The value itself is read by reflection on each successful TryGet, so the
 * metadata carries the data source's state at lookup time.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RalmeLia.Expressions
{
    internal class DefaultEvaluatePropertyProvider : MetadataProvider<EvaluateResult>
    {
        private readonly CacheCollection<Type, IDictionary<string, PropertyInfo>> _types;

        public DefaultEvaluatePropertyProvider(IServiceProvider services)
        {
            _types = new CacheCollection<Type, IDictionary<string, PropertyInfo>>(services.GetService<ICacheProvider>(),
                "EVALUATE_PROPERTY", x => x.FullName);
        }

        public override MetadataType Type => MetadataType.Property;

        public override bool TryGet(object key, ParserOptions<EvaluateResult> options, out Metadata<EvaluateResult> metadata)
        {
            var name = (string)key;

            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            var type = options.DataSource.GetType();
            var properties = _types.GetOrSet(type, () => GetProperties(type));

            if (properties.TryGetValue(name, out var info))
            {
                // The value is paired with the declared PropertyType, not the runtime type of the
                // value, so a null string property still carries typeof(string).
                var result = new EvaluateResult(info.GetValue(options.DataSource), info.PropertyType);

                metadata = new PropertyMetadata<EvaluateResult>(info.Name, result);

                return true;
            }

            metadata = null;

            return false;
        }

        /// <summary>
        /// Indexers are dropped. A property hidden with new appears once per declaring type under
        /// the same case-sensitive name, and the one whose declaring type equals or derives from
        /// every other is kept. For example, A.Id and B.Id where B : A keeps B.Id. The final
        /// dictionary ignores case, so "id" finds Id, and two properties that differ only in case
        /// make ToDictionary throw ArgumentException.
        /// </summary>
        private IDictionary<string, PropertyInfo> GetProperties(Type type)
        {
            return type.GetProperties()
                .Where(x => x.GetIndexParameters().Length == 0)
                .GroupBy(x => x.Name, StringComparer.Ordinal)
                .Select(g => g.First(p => g.All(o => o.DeclaringType == p.DeclaringType || p.DeclaringType.IsSubclassOf(o.DeclaringType))))
                .ToDictionary(x => x.Name, x => x, StringComparer.OrdinalIgnoreCase);
        }
    }
}
