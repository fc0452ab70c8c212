/*
 * Compiles an object-creation node into a MemberInit expression on a dynamic class whose
 * properties match the listed names and the static types of their values. Child 2 holds the
 * property list. Each entry with three children is read as name, separator and value, and other
 * children are skipped. Values are visited with nested options, and the final expression is passed
 * to NestParser.Invoke together with the outer and nested options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Antlr4.Runtime.Tree;

namespace RalmeLia.Expressions
{
    internal class NewExpressionVisitor<TContext>
        where TContext : IParseTree
    {
        private readonly IPolicyProvider<Expression> _provider;
        private readonly IExpressionVisitor<Expression> _visitor;

        public NewExpressionVisitor(IPolicyProvider<Expression> provider, IExpressionVisitor<Expression> treeVisitor)
        {
            _provider = provider;
            _visitor = treeVisitor;
        }

        public Expression Visit(TContext context, ParserOptions<Expression> options)
        {
            var properties = new List<DynamicProperty>();
            var objects = new Dictionary<string, Expression>();
            var propertyList = context.GetChild(2);
            var newOptions = _provider.NestParser.CreateOptions(options);

            for (int i = 0; i < propertyList.ChildCount; ++i)
            {
                var child = propertyList.GetChild(i);
                if (child.ChildCount == 3)
                {
                    var name = child.GetChild(0).GetText();
                    var result = _visitor.Visit(child.GetChild(2), newOptions);
                    // Dictionary.Add throws on a repeated name, so each property name can appear
                    // only once.
                    objects.Add(name, result);
                    properties.Add(new DynamicProperty(name, result.Type));
                }
            }

            // Entries whose values compile to int and string produce a class with an int and a
            // string property. The same names and types in the same order reuse one cached class.
            var type = DynamicFactory.Instance.GetDynamicClass(properties);
            var memberBinds = objects.Select(x => Expression.Bind(type.GetProperty(x.Key), x.Value)).ToArray();
            var expression = Expression.MemberInit(Expression.New(type), memberBinds);
            return _provider.NestParser.Invoke(options, expression, newOptions);
        }
    }
}
