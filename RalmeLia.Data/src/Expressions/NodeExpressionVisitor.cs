/*
 * Base for the per-node visitors. The constructor resolves the policy provider once and records
 * TContext as NodeType. The untyped Visit casts the parse tree to TContext and dispatches to the
 * typed overload, which subclasses override.
 */
using Antlr4.Runtime.Tree;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace RalmeLia.Expressions
{
    internal abstract class NodeExpressionVisitor<TResult, TContext> : INodeExpressionVisitor<TResult>
        where TContext : IParseTree
    {
        protected readonly IServiceProvider _services;
        protected readonly IPolicyProvider<TResult> _provider;

        public NodeExpressionVisitor(IServiceProvider services)
        {
            this._services = services;
            // IServiceProvider.GetService returns null when nothing is registered, which leaves
            // _provider null until its first use fails.
            this._provider = services.GetService<IPolicyProvider<TResult>>()!;
            this.NodeType = typeof(TContext);
        }

        public Type NodeType { get; }

        public virtual TResult? Visit(IExpressionVisitor<TResult> treeVisitor, IParseTree context, ParserOptions<TResult> options)
        {
            // A context of another type throws InvalidCastException here.
            return this.Visit(treeVisitor, (TContext)context, options);
        }

        public virtual TResult? Visit(IExpressionVisitor<TResult> treeVisitor, TContext context, ParserOptions<TResult> options)
        {
            // Subclasses that do not override this produce default.
            return default;
        }
    }
}
