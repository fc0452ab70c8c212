/*
 * Stores named parameter values for expression evaluation under the Default kind. AddParameter
 * wraps each value as object-typed parameter metadata and replaces any earlier entry with the same
 * name. TryGet finds a value only when the key is a string present in the store.
 */
using RalmeLia.Expressions;
using System.Collections.Generic;

namespace RalmeLia.Data
{
    internal class TemplateExportMetadataProvider : ITemplateExportMetadataProvider
    {
        public TemplateExportMetadataProvider()
        {
            Datas = new Dictionary<string, Metadata<EvaluateResult>>();
        }
        public MetadataType Type => MetadataType.Parameter;

        public string[] SupportKinds => new string[] { "Default" };

        private IDictionary<string, Metadata<EvaluateResult>> Datas { get; }

        public bool TryGet(object key, ParserOptions<EvaluateResult> options, out Metadata<EvaluateResult> metadata)
        {
            // Keys that are not strings never match, and names are compared case-sensitively by
            // the dictionary's default string comparer.
            if (key is string name && Datas.TryGetValue(name, out metadata))
            {
                return true;
            }

            metadata = null;
            return false;
        }

        public void AddParameter(string name, object value)
        {
            if (Datas.ContainsKey(name))
            {
                Datas.Remove(name);
            }
            var metadata = new ParameterMetadata<EvaluateResult>(name, typeof(object), new EvaluateResult(value));

            Datas.Add(name, metadata);
        }
    }
}
