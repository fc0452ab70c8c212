/*
 * Creates the evaluate-mode metadata collection and merges method metadata from several providers
 * into one overload set.
 */
using Microsoft.Extensions.Logging;
using System;

namespace RalmeLia.Expressions
{
    internal class EvaluateMetadataManager : MetadataManager<EvaluateResult>
    {
        public EvaluateMetadataManager(IServiceProvider services, ILogger<EvaluateMetadataManager> logger) : base(services, logger)
        {
        }

        protected override MetadataCollection<EvaluateResult> CreateCollection() => new EvaluateMetadataCollection();

        /// <summary>
        /// When from is method metadata, its overloads are added into an existing method entry, or
        /// copied into a new EvaluateMethodMetadata if there is none yet. Any other kind of from
        /// returns metadata unchanged.
        /// </summary>
        protected override Metadata<EvaluateResult> MergeMethodMetadata(Metadata<EvaluateResult> metadata, Metadata<EvaluateResult> from)
        {
            if (from.Type == MetadataType.Method &&
                from is EvaluateMethodMetadata fromMethod)
            {
                if (metadata is EvaluateMethodMetadata method)
                {
                    AddMethods(method, fromMethod);

                    return method;
                }

                return new EvaluateMethodMetadata(fromMethod);
            }

            return metadata;
        }
    }
}
