/*
 * Writes model entries to a node writer in the simple format. Each row becomes an object named
 * after the model type and holds the current value of every property not in the ignore list.
 * WriteMetaColumns can first write an unnamed object listing the property names in a chosen index
 * range. WriteEnd closes an array on the writer, and ToString returns the text the writer has
 * produced so far. Named sections are not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data
{
    internal class SimpleWriteFormater<TModel> : IDataWriteFormater<TModel>
    {
        protected readonly INodeWriter _writer;
        protected readonly IModelMeta _modelMeta;
        protected readonly ISet<string> _ignoreProperties;

        protected readonly string _modelName;

        public SimpleWriteFormater(INodeWriter writer, IModelMeta modelMeta, IEnumerable<string> ignoreProperties)
        {
            _writer = writer;
            _modelMeta = modelMeta;
            // Copying into a HashSet keeps ignore checks fast. A null ignore list throws
            // ArgumentNullException here, and names match with the default, case-sensitive
            // comparer.
            _ignoreProperties = new HashSet<string>(ignoreProperties);
            _modelName = typeof(TModel).Name;
        }

        public void WriteMetaColumns(int startProperty, int endProperty)
        {
            if (_modelMeta == null) return;

            // A negative endProperty means no upper bound, so only an interval whose start lies
            // after a non-negative end is rejected.
            if (startProperty > endProperty && endProperty >= 0)
                throw new ArgumentException("The import interval is incorrect.");

            var node = _writer.WriteAsObject(null);

            // With startProperty 2 and endProperty 4, the names of properties with Index 2, 3 and
            // 4 are written, minus any ignored ones. Each name is written as an unnamed value.
            foreach (var meta in _modelMeta.Properties)
            {
                if (!_ignoreProperties.Contains(meta.Name) && meta.Index >= startProperty)
                {
                    if (meta.Index <= endProperty || endProperty < 0)
                    {
                        node.WriteAsValue(null).WriteValue(meta.Name);
                    }
                }
            }

            node.WriteEndObject();
        }

        /// <summary>
        /// Naming is not supported in this format, so every call throws FormatException.
        /// </summary>
        public void WriteName(string name) => throw new FormatException();

        public override string ToString()
        {
            return _writer.ToString();
        }

        public void WriteEnd()
        {
            _writer.WriteEndArray();
        }

        public void WriteRows(IEnumerable<IModelEntry<TModel>> rows)
        {
            foreach (var row in rows)
            {
                // Properties are written in the order the entry lists them, and each row's object
                // is closed before the next one begins.
                var dataNode = _writer.WriteAsObject(_modelName);

                foreach (var name in row.Properties)
                {
                    if (_ignoreProperties == null || !_ignoreProperties.Contains(name))
                    {
                        var currentValue = row.GetCurrentValue(name);
                        dataNode.WriteAsValue(name).WriteValue(currentValue);
                    }
                }

                dataNode.WriteEndObject();
            }
        }

        /// <summary>
        /// Writes a single entry in the same way one pass of the WriteRows loop does.
        /// </summary>
        public void WriteRow(IModelEntry<TModel> row)
        {
            var dataNode = _writer.WriteAsObject(_modelName);

            foreach (var name in row.Properties)
            {
                if (_ignoreProperties == null || !_ignoreProperties.Contains(name))
                {
                    var currentValue = row.GetCurrentValue(name);
                    dataNode.WriteAsValue(name).WriteValue(currentValue);
                }
            }

            dataNode.WriteEndObject();
        }
    }
}
