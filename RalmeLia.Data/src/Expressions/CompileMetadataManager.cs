/*
 * Specializes the generic metadata manager for expression trees. It supplies a compile-specific
 * collection, and when method metadata from two sources meet, it folds the incoming overloads into
 * an existing compile method entry or wraps the incoming method in a new entry.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.Extensions.Logging;

namespace RalmeLia.Expressions
{
    internal class CompileMetadataManager
        : MetadataManager<Expression>
    {
        public CompileMetadataManager(IServiceProvider services, ILogger<CompileMetadataManager> logger)
            : base(services, logger)
        {
        }

        protected override MetadataCollection<Expression> CreateCollection()
        {
            return new CompileMetadataCollection();
        }

        protected override Metadata<Expression> MergeMethodMetadata(Metadata<Expression> metadata, Metadata<Expression> from)
        {
            if (from.Type == MetadataType.Method && from is CompileMethodMetadata methodFrom)
            {
                if (metadata is CompileMethodMetadata lambdaA)
                {
                    this.AddMethods<Expression, ParameterExpression>(lambdaA, methodFrom);
                    return lambdaA;
                }
                else
                {
                    return new CompileMethodMetadata(methodFrom);
                }
            }
            // Incoming metadata that is not a compile method leaves the existing entry unchanged.
            return metadata;
        }
    }
}
