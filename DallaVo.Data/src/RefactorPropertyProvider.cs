/*
 * Resolves property names against a DataWindow data source. A "#n" name is first mapped to the
 * name of the column with id n. The name is then looked up among computed fields, then properties,
 * then a fixed set of graph property names. Per-DataWindow property data is built lazily and
 * cached, keyed by the DataWindow's unique key. Each hit becomes an identity node carrying the
 * resolved type.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using RalmeLia.Expressions;

namespace DallaVo.Data
{
    internal class RefactorPropertyProvider : RefactorMetadataProvider
    {
        /// <summary>
        /// Cache of property data per DataWindow, under the prefix string passed to
        /// CacheCollection.
        /// </summary>
        private readonly CacheCollection<string, DwPropertyData> _datas;
        private readonly IDictionary<string, Metadata<RefactorNode>> _graphs;

        public RefactorPropertyProvider(IServiceProvider services)
        {
            // The graph names are built per provider instance and never change afterwards.
            _graphs = InitGraph();
            _datas = new CacheCollection<string, DwPropertyData>(services.GetService<ICacheProvider>(), "DW_PREFIXREFACTOR_PROPERTY", x => x);
        }

        public override MetadataType Type => MetadataType.Property;

        public override bool TryGet(object key, RefactorParserOptions options, out Metadata<RefactorNode> metadata)
        {
            metadata = null;
            var name = (string)key;


            // Only DwMeta sources can resolve properties; any other source returns false.
            if (options.DataSource is not DwMeta dw)
            {
                return false;
            }

            if (name.StartsWith("#"))
            {
                // For example, "#3" looks up column id 3. A non-numeric suffix makes int.Parse
                // throw FormatException.
                var colid = int.Parse(name.Substring(1));
                name = dw.DataWindow.Table.FindColumnById(colid)?.Name;

                if (name == null)
                {
                    throw new KeyNotFoundException(name);
                }
            }

            // The property data is built on the first lookup for a unique key and reused for later
            // lookups.
            var data = _datas.GetOrSet(dw.UniqueKey, () => new DwPropertyData(dw));

            // Computed fields are checked before properties, so a computed field shadows a
            // property of the same name.
            if (data.Computes.TryGetValue(name, out var computeType))
            {
                var node = RefactorNode.Identity(name, computeType);
                metadata = new PropertyMetadata<RefactorNode>(name, node);

                return true;
            }

            if (data.Properties.TryGetValue(name, out var propertyType))
            {
                var node = RefactorNode.Identity(name, propertyType);
                metadata = new PropertyMetadata<RefactorNode>(name, node);

                return true;
            }

            // Graph names come last and ignore case, so "Title" matches "title".
            if (_graphs.TryGetValue(name, out var m))
            {
                metadata = new PropertyMetadata<RefactorNode>(name, m.Value);

                return true;
            }

            return false;
        }

        private IDictionary<string, Metadata<RefactorNode>> InitGraph()
        {
            var graphs = new ConcurrentDictionary<string, Metadata<RefactorNode>>(StringComparer.OrdinalIgnoreCase);

            void addValue(string name)
            {
                // Every graph name maps to an identity node typed object; TryAdd ignores a
                // repeated name.
                graphs.TryAdd(name, new PropertyMetadata<RefactorNode>(name, RefactorNode.Identity(name, typeof(object))));
            }

            addValue("title");
            addValue("seriesaxislabel");
            addValue("categoryaxislabel");
            addValue("valuesaxislabel");
            addValue("percentofcategory");
            addValue("category");
            addValue("value");
            addValue("sumforgraph");
            addValue("sumforseries");
            addValue("sumforcategory");
            addValue("percentofgraph");
            addValue("percentofseries");
            addValue("series");
            addValue("seriespercentofgraph");
            addValue("categorypercentofgraph");
            addValue("seriescount");
            addValue("categorycount");
            addValue("graphtype");
            addValue("seriesnumber");
            addValue("categorynumber");

            return graphs;
        }
    }
}
