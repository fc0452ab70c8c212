/*
 * Serves method metadata by name from a dictionary that is built once, in the static constructor,
 * by MethodData.Get with RefactorMethodMetaParser's GetMethodMeta.
 */
using System.Collections.Generic;
using System.Reflection;
using RalmeLia.Expressions;

namespace DallaVo.Data
{
    internal class RefactorMethodProvider : RefactorMetadataProvider
    {
        /// <summary>
        /// Static, so every instance shares one table.
        /// </summary>
        private static readonly IDictionary<string, RefactorMethodMetadata> _methods;

        public override MetadataType Type => MetadataType.Method;

        static RefactorMethodProvider()
        {
            _methods = MethodData.Get<RefactorMethodMetadata, RefactorNode, ParameterInfo>(RefactorMethodMetaParser.Instance.GetMethodMeta);
        }

        public override bool TryGet(object key, RefactorParserOptions options, out Metadata<RefactorNode> metadata)
        {
            // The key is cast to string, so a key of any other type throws InvalidCastException.
            var result = _methods.TryGetValue((string)key, out var meta);
            metadata = meta;

            return result;
        }
    }
}
