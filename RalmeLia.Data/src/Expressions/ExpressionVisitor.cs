/*
 * Dispatches parse-tree nodes to per-node-type visitors taken from the service provider and passes
 * itself to them so they can recurse into child nodes. A rule node with no registered visitor
 * falls back to visiting its children, and a leaf with none yields default(T).
 */
using System;
using System.Collections.Generic;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using Microsoft.Extensions.DependencyInjection;

namespace RalmeLia.Expressions
{
    internal class ExpressionVisitor<T> : AbstractParseTreeVisitor<T>, IExpressionVisitor<T>
    {
        private readonly System.Type _terminal = typeof(ITerminalNode);
        private readonly IDictionary<Type, INodeExpressionVisitor<T>> _visitors;

        public ExpressionVisitor(IServiceProvider provider)
        {
            _visitors = new Dictionary<Type, INodeExpressionVisitor<T>>();
            foreach (var visitor in provider.GetServices<INodeExpressionVisitor<T>>())
            {
                // Indexer assignment means a later registration for the same NodeType replaces an
                // earlier one instead of throwing.
                _visitors[visitor.NodeType] = visitor;
            }
        }

        public T Visit(IParseTree tree, ParserOptions<T> options)
        {
            // Terminal nodes are keyed by the ITerminalNode interface rather than their concrete
            // class, so one registered visitor covers every token.
            var type = tree is ITerminalNode ? _terminal : tree.GetType();

            if (_visitors.TryGetValue(type, out INodeExpressionVisitor<T> visitor))
            {
                return visitor.Visit(this, tree, options);
            }

            return tree is IRuleNode node ? VisitChildren(node, options) : default(T);
        }

        private T VisitChildren(IRuleNode node, ParserOptions<T> options)
        {
            T result = default;
            // ShouldVisitNextChild and AggregateResult are the ANTLR base hooks. With the base
            // defaults, every child is visited and the last child's result is returned.
            for (int i = 0; i < node.ChildCount && ShouldVisitNextChild(node, result); i++)
            {
                var child = node.GetChild(i);
                var childResult = Visit(child, options);
                result = AggregateResult(result, childResult);
            }

            return result;
        }
    }
}
