/*
 * Compiles an expression list. A node holding a nested list returns that list's result; otherwise
 * each contained expression is visited in order and the results go to the provider's List.
 */
using Antlr4.Runtime.Misc;
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;
using System;
using System.Collections.Generic;

namespace DallaVo.Data
{
    internal class ListExpressionVisitor<T> : NodeExpressionVisitor<T, DataWindowParser.Expression_listContext>
    {
        public ListExpressionVisitor(IServiceProvider services) : base(services)
        {
        }

        public override T Visit(IExpressionVisitor<T> treeVisitor, DataWindowParser.Expression_listContext context, ParserOptions<T> options)
        {
            var realList = context.expression_list();
            // The nested list is handled by calling this visitor's Visit directly rather than
            // going through the tree visitor.
            if (realList != null)
                return Visit(treeVisitor, realList, options);

            var dws = context.dw_expression();
            var values = new List<T>();
            foreach (var i in dws)
            {
                T value = treeVisitor.Visit(i, options);
                values.Add(value);
            }
            // A node with no expressions passes an empty collection to List.
            return _provider.List(values);
        }
    }
}
