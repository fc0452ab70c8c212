/*
 * Handles nested parses for expression trees. Child options keep the parent's declared type, data
 * source and custom data under the Default kind, and after the child parse each parameter the
 * child used is registered on the parent.
 */
using System.Linq.Expressions;
using RalmeLia.Data;

namespace RalmeLia.Expressions
{
    internal class CompileNestParseProvider : INestParseProvider<Expression>
    {
        public virtual string[] SupportKinds => ["Default"];

        public virtual ParserOptions<Expression> CreateOptions(ParserOptions<Expression> options)
        {
            return new CompileParserOptions(null!, "Default", ((CompileParserOptions)options).DeclaredType, options.DataSource, options.CustomData);
        }

        public virtual Expression Invoke(ParserOptions<Expression> options, Expression nestExpression, ParserOptions<Expression> nestOptions)
        {
            var parentContext = (CompileParserOptions)options;
            var currentContext = (CompileParserOptions)nestOptions;
            foreach (var item in currentContext.UsedParameters)
            {
                // Only the child's sub-model parameter is registered with the flag set to true.
                parentContext.AddUsedParameter(item, item == currentContext.SubModelParameter);
            }
            return nestExpression;
        }
    }
}
