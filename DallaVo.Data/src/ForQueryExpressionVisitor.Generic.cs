/*
 * Visitor for for-function nodes that adds nothing to DwNodeExpressionVisitor, so all of its
 * handling comes from that base.
 */
using Antlr4.Runtime.Misc;
using DataWindow.Grammar.Antlr;
using RalmeLia.Expressions;
using System;

namespace DallaVo.Data
{
    internal class ForQueryExpressionVisitor<T> : DwNodeExpressionVisitor<T, DataWindowParser.Expression_for_functionContext>
    {
        public ForQueryExpressionVisitor(IServiceProvider services) : base(services)
        {
        }
    }
}
