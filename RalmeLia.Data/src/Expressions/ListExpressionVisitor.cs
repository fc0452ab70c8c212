using Antlr4.Runtime.Tree;
using System;
using System.Collections.Generic;

namespace RalmeLia.Expressions
{
    /// <summary>
    /// Handles the argument list of a call: each expression child is visited and the results go to
    /// the provider's List, in order; the commas between them are skipped. A list wrapped in its
    /// own parentheses is the list inside them.
    /// </summary>
    internal class ListExpressionVisitor<T, TContext> : NodeExpressionVisitor<T, TContext>
            where TContext : IParseTree
    {
        public ListExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T? Visit(IExpressionVisitor<T> treeVisitor, TContext context, ParserOptions<T> options)
        {
            if (context.ChildCount == 3 && context.GetChild(0) is ITerminalNode && context.GetChild(1).GetType() == context.GetType())
            {
                return Visit(treeVisitor, (TContext)context.GetChild(1), options);
            }

            var args = new List<T>();
            for (int i = 0; i < context.ChildCount; i++)
            {
                var child = context.GetChild(i);
                if (child is not ITerminalNode)
                {
                    args.Add(treeVisitor.Visit(child, options));
                }
            }

            return this._provider.List(args);
        }
    }
}
