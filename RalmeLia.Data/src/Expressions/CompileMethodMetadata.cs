/*
 * Expression-tree form of method metadata, built either from one named method entry or by copying
 * existing generic metadata.
 */
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    public class CompileMethodMetadata : MethodMetadata<Expression, ParameterExpression>
    {
        public CompileMethodMetadata(string name, ExprMethodDataInfo method) : base(name, method)
        {
        }

        public CompileMethodMetadata(MethodMetadata<Expression, ParameterExpression> metadata) : base(metadata)
        {
        }
    }
}
