/*
 * Resolves parameter metadata either from a CLR type or from a DataWindow argument name. Known
 * framework interfaces map to fixed placeholder nodes, and named arguments map to placeholders
 * typed by their declared argument type. Each hit is wrapped as ParameterMetadata whose type is
 * the node's Type.
 */
using System;
using RalmeLia.Expressions;

namespace DallaVo.Data
{
    internal class RefactorParameterProvider : RefactorMetadataProvider
    {
        public override MetadataType Type => MetadataType.Parameter;

        public override bool TryGet(object key, RefactorParserOptions options, out Metadata<RefactorNode> metadata)
        {
            RefactorNode value = null;

            // A Type key is matched through the interfaces it implements, and a string key through
            // the argument names. Keys of any other kind return false.
            if ((key is Type paramType && TryGetValue(options, paramType, out value)) || (key is string name && TryGetValue(options, name, out value)))
            {
                metadata = new ParameterMetadata<RefactorNode>(null, value.Type, value);

                return true;
            }

            metadata = null;

            return false;
        }

        private bool TryGetValue(RefactorParserOptions options, Type type, out RefactorNode value)
        {
            if (type is null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            value = null;

            // The checks run in order, so a type implementing several of these interfaces gets the
            // first match: data store, then row, then expression.
            if (typeof(IDataStoreBase).IsAssignableFrom(type))
            {
                value = RefactorNode.Unkown("dataStore", type);

                return true;
            }

            if (typeof(IDwRow).IsAssignableFrom(type))
            {
                value = RefactorNode.Unkown("row", type);

                return true;
            }

            if (typeof(IDwExpression).IsAssignableFrom(type))
            {
                value = RefactorNode.Unkown("expressionable", type);

                return true;
            }

            return false;
        }

        public bool TryGetValue(RefactorParserOptions options, string name, out RefactorNode value)
        {
            value = null;

            if (string.IsNullOrWhiteSpace(name))
            {
                // A whitespace-only name is rejected with ArgumentNullException as well.
                throw new ArgumentNullException(nameof(name));
            }

            // Only IDwMeta sources have arguments; the placeholder's text is the argument name
            // itself.
            if (options.DataSource is IDwMeta meta && meta.DataWindow.Table.Arguments.TryGetValue(name, out var t))
            {
                value = RefactorNode.Unkown(name, t);
            }

            return value != null;
        }
    }
}
