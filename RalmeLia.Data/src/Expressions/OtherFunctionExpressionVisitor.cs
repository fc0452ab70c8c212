/*
 * Handles a function call. The name comes from child 0 and the arguments from child 2, and the
 * provider resolves and invokes the method.
 */
using Antlr4.Runtime.Tree;
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class OtherFunctionExpressionVisitor<T, TContext> : NodeExpressionVisitor<T, TContext>
            where TContext : IParseTree
    {
        public OtherFunctionExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T? Visit(IExpressionVisitor<T> treeVisitor, TContext context, ParserOptions<T> options)
        {
            var functionName = context.GetChild(0).GetText(); // Statement
            var argNode = context.GetChild(2);

            // GetChild returns null for an index past the last child, so a call with no argument
            // node passes default arguments.
            var arguments = argNode == null ? default : treeVisitor.Visit(argNode, options);

            if (this._provider.TryInvokeMethod(functionName, arguments, options, out var statement))
            {
                return statement;
            }

            // Reached when the provider has no matching method for this name and these arguments.
            throw new MethodNotSupportedException(functionName);
        }
    }
}
