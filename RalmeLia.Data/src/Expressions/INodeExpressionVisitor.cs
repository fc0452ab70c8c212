/*
 * Visits one kind of parse-tree node, named by NodeType, and receives the tree-wide
 * IExpressionVisitor along with the node context and options.
 */
namespace RalmeLia.Expressions
{
    using Antlr4.Runtime.Tree;
    using System;

#pragma warning disable CS1591
    internal interface INodeExpressionVisitor<T>
    {
        Type NodeType { get; }
        T Visit(IExpressionVisitor<T> treeVisitor, IParseTree context, ParserOptions<T> options);
    }
#pragma warning restore CS1591
}
