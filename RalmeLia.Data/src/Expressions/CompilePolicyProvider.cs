/*
 * Turns parsed operators, literals, identifiers and calls into System.Linq.Expressions nodes. Each
 * binary operator first asks WrapShellOperator.Check about the operand pair. If the check passes,
 * it invokes the matching wrapped delegate with both operands boxed and their static types.
 * Otherwise it aligns the operand types through the synchronizer and builds the plain node.
 * Addition and the four ordering comparisons go through StringOperator, so string operands become
 * Concat or Compare calls. Identifiers resolve against property metadata before parameter
 * metadata, and calls take the first method overload the matcher accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using RalmeLia.Data;
using Microsoft.Extensions.DependencyInjection;

namespace RalmeLia.Expressions
{
    internal class CompilePolicyProvider
        : IPolicyProvider<Expression>
    {
        /// <summary>
        /// Decides whether a method overload fits the call arguments and yields the argument list
        /// to invoke it with.
        /// </summary>
        protected readonly CompileMethodMatcher _matcher;

        /// <summary>
        /// Built per provider rather than resolved from services; it brings the two sides of a
        /// binary or conditional node to a shared type.
        /// </summary>
        protected readonly CompileTypeSynchronizer _synchronizer;

        /// <summary>
        /// Supplies the property, parameter and method metadata read by Identifier and
        /// TryInvokeMethod.
        /// </summary>
        protected readonly IMetadataManager<Expression> _metadatas;
        
        protected readonly NestParseProvider<Expression> _nestParse;
        public CompilePolicyProvider(IServiceProvider provider)
        {
            _synchronizer = new CompileTypeSynchronizer();
            // GetService returns null for an unregistered service, and the null-forgiving operator
            // only silences the warning, so a missing registration shows up at first use.
            _matcher = provider.GetService<CompileMethodMatcher>() !;
            _metadatas = provider.GetService<IMetadataManager<Expression>>()!;
            _nestParse = provider.GetService<NestParseProvider<Expression>>()!;
            NestParser = new NestParseProvider<Expression>(provider);
        }

        /// <summary>
        /// Short-circuit evaluation is not offered here, so callers must not call ShortCircuit,
        /// which throws unconditionally.
        /// </summary>
        public bool SupportShortCircuit => false;

        public INestParseProvider<Expression> NestParser { get; }

        public bool ShortCircuit(Expression test)
        {
            throw new InvalidOperationException();
        }

        public virtual Expression Addition(Expression left, Expression right, ParserOptions<Expression> options)
        {
            // String branch for addition: Concat resolved by name through DynamicCall over both
            // operands.
            Expression stringFunc(Expression x, Expression y) => DynamicCall.GetExpression("Concat", null, x, y);

            if (WrapShellOperator.Check(left, right))
            {
                return Expression.Invoke(WrapShellOperator.Add, GetArguments(left, right));
            }
            else
            {
                // Force is true, so if either side is a string, the other side is replaced by a
                // ToString call before concatenating. For example, "a" + 1 becomes Concat("a",
                // ToString(1)).
                return StringOperator(left, right, options, stringFunc, Expression.Add, true);
            }
        }

        public virtual Expression Subtraction(Expression left, Expression right, ParserOptions<Expression> options)
        {
            if (WrapShellOperator.Check(left, right))
            {
                return Expression.Invoke(WrapShellOperator.Subtract, GetArguments(left, right));
            }
            else
            {
                // Subtraction has no string form, so the operands are only aligned before the node
                // is built. Multiply, Division, Modulus and Caret follow the same shape.
                _synchronizer.SynchronizeType(ref left, ref right, false, options);
                return Expression.Subtract(left, right);
            }
        }

        public virtual Expression Multiply(Expression left, Expression right, ParserOptions<Expression> options)
        {
            if (WrapShellOperator.Check(left, right))
            {
                return Expression.Invoke(WrapShellOperator.Multiply, GetArguments(left, right));
            }
            else
            {
                _synchronizer.SynchronizeType(ref left, ref right, false, options);
                return Expression.Multiply(left, right);
            }
        }

        public virtual Expression Division(Expression left, Expression right, ParserOptions<Expression> options)
        {
            if (WrapShellOperator.Check(left, right))
            {
                return Expression.Invoke(WrapShellOperator.Division, GetArguments(left, right));
            }
            else
            {
                _synchronizer.SynchronizeType(ref left, ref right, false, options);
                return Expression.Divide(left, right);
            }
        }

        public virtual Expression Modulus(Expression left, Expression right, ParserOptions<Expression> options)
        {
            if (WrapShellOperator.Check(left, right))
            {
                return Expression.Invoke(WrapShellOperator.Modulus, GetArguments(left, right));
            }
            else
            {
                _synchronizer.SynchronizeType(ref left, ref right, false, options);
                return Expression.Modulo(left, right);
            }
        }

        public virtual Expression Caret(Expression left, Expression right, ParserOptions<Expression> options)
        {
            if (WrapShellOperator.Check(left, right))
            {
                return Expression.Invoke(WrapShellOperator.Caret, GetArguments(left, right));
            }
            else
            {
                _synchronizer.SynchronizeType(ref left, ref right, false, options);
                // Expression.Power accepts double operands or types with a user-defined power
                // operator; other aligned types make it throw.
                return Expression.Power(left, right);
            }
        }

        public Expression Condition(Expression test, Expression ifTrue, Expression ifFalse)
        {
            // Wraps the test in a conversion to bool, so an object-typed test such as the result
            // of a wrapped call is unboxed; types with no conversion to bool throw here.
            test = Expression.Convert(test, typeof(bool));
            // Expression.Condition needs both branches of one type. If either branch is object,
            // both are boxed to object, so int and object branches give an object-typed result.
            if (ifTrue.Type == typeof(object) || ifFalse.Type == typeof(object))
            {
                ifTrue = Expression.Convert(ifTrue, typeof(object));
                ifFalse = Expression.Convert(ifFalse, typeof(object));
            }
            else
            {
                // Otherwise the synchronizer's default alignment gives the branches a shared type.
                _synchronizer.SynchronizeType(ref ifTrue, ref ifFalse);
            }
            return Expression.Condition(test, ifTrue, ifFalse);
        }

        public Expression List(IEnumerable<Expression> args)
        {
            // Expression.Block throws on zero expressions, so an empty argument list becomes a
            // block holding one void Empty node. TryInvokeMethod later filters that node out.
            var any = args.Any();
            if (!any)
            {
                return Expression.Block(Expression.Empty());
            }

            // The block serves as an argument list: TryInvokeMethod reads its Expressions rather
            // than its value.
            return Expression.Block(args);
        }

        public Expression Constant(object value)
        {
            // The type comes from the runtime value; a null value gives an object-typed constant.
            return Expression.Constant(value);
        }

        public Expression Not(Expression body)
        {
            // For bool operands this is logical not; for integer operands it is bitwise
            // complement.
            return Expression.Not(body);
        }

        public Expression Negative(Expression body)
        {
            return Expression.Negate(body);
        }

        public Expression OrElse(Expression left, Expression right, ParserOptions<Expression> options)
        {
            if (WrapShellOperator.Check(left, right))
            {
                return Expression.Invoke(WrapShellOperator.OrElse, GetArguments(left, right));
            }
            else
            {
                // The logical operators use the synchronizer's default alignment without options.
                // Expression.OrElse and AndAlso then need bool operands or types with matching
                // operators.
                _synchronizer.SynchronizeType(ref left, ref right);
                return Expression.OrElse(left, right);
            }
        }

        public Expression AndAlso(Expression left, Expression right, ParserOptions<Expression> options)
        {
            if (WrapShellOperator.Check(left, right))
            {
                return Expression.Invoke(WrapShellOperator.AndAlso, GetArguments(left, right));
            }
            else
            {
                _synchronizer.SynchronizeType(ref left, ref right);
                return Expression.AndAlso(left, right);
            }
        }

        /// <summary>
        /// And and Or take no options. They are bitwise on integers and non-short-circuiting on
        /// bools.
        /// </summary>
        public Expression And(Expression left, Expression right)
        {
            if (WrapShellOperator.Check(left, right))
            {
                return Expression.Invoke(WrapShellOperator.And, GetArguments(left, right));
            }
            else
            {
                _synchronizer.SynchronizeType(ref left, ref right);
                return Expression.And(left, right);
            }
        }

        public Expression Or(Expression left, Expression right)
        {
            if (WrapShellOperator.Check(left, right))
            {
                return Expression.Invoke(WrapShellOperator.Or, GetArguments(left, right));
            }
            else
            {
                _synchronizer.SynchronizeType(ref left, ref right);
                return Expression.Or(left, right);
            }
        }

        public Expression Constant(object value, Type type)
        {
            // The explicit type lets a null constant carry a type other than object, such as
            // string or int?.
            return Expression.Constant(value, type);
        }

        public Expression Equal(Expression left, Expression right, ParserOptions<Expression> options)
        {
            if (WrapShellOperator.Check(left, right))
            {
                return Expression.Invoke(WrapShellOperator.Equal, GetArguments(left, right));
            }
            else
            {
                // Equal and NotEqual have no string branch; two strings compare through the
                // equality operator that string defines.
                _synchronizer.SynchronizeType(ref left, ref right);
                return Expression.Equal(left, right);
            }
        }

        public Expression NotEqual(Expression left, Expression right, ParserOptions<Expression> options)
        {
            if (WrapShellOperator.Check(left, right))
            {
                return Expression.Invoke(WrapShellOperator.NotEqual, GetArguments(left, right));
            }
            else
            {
                _synchronizer.SynchronizeType(ref left, ref right);
                return Expression.NotEqual(left, right);
            }
        }

        public Expression LessThan(Expression left, Expression right, ParserOptions<Expression> options)
        {
            if (WrapShellOperator.Check(left, right))
            {
                return Expression.Invoke(WrapShellOperator.LessThan, GetArguments(left, right));
            }
            else
            {
                // String operands become Compare(x, y) tested against 0, so "a" < "b" is
                // Compare("a", "b") < 0. Force is off, so a string compared with a number is not
                // turned into text first. The other three ordering comparisons follow this shape.
                return StringOperator(left, right, options, (x, y) => Expression.LessThan(StringCompare(x, y), Expression.Constant(0)), Expression.LessThan);
            }
        }

        public Expression GreaterThan(Expression left, Expression right, ParserOptions<Expression> options)
        {
            if (WrapShellOperator.Check(left, right))
            {
                return Expression.Invoke(WrapShellOperator.GreaterThan, GetArguments(left, right));
            }
            else
            {
                return StringOperator(left, right, options, (x, y) => Expression.GreaterThan(StringCompare(x, y), Expression.Constant(0)), Expression.GreaterThan);
            }
        }

        public Expression LessThanOrEqual(Expression left, Expression right, ParserOptions<Expression> options)
        {
            if (WrapShellOperator.Check(left, right))
            {
                return Expression.Invoke(WrapShellOperator.LessThanOrEqual, GetArguments(left, right));
            }
            else
            {
                return StringOperator(left, right, options, (x, y) => Expression.LessThanOrEqual(StringCompare(x, y), Expression.Constant(0)), Expression.LessThanOrEqual);
            }
        }

        public Expression GreaterThanOrEqual(Expression left, Expression right, ParserOptions<Expression> options)
        {
            if (WrapShellOperator.Check(left, right))
            {
                return Expression.Invoke(WrapShellOperator.GreaterThanOrEqual, GetArguments(left, right));
            }
            else
            {
                return StringOperator(left, right, options, (x, y) => Expression.GreaterThanOrEqual(StringCompare(x, y), Expression.Constant(0)), Expression.GreaterThanOrEqual);
            }
        }

        public Expression Identifier(string identifier, ParserOptions<Expression> options)
        {
            // Properties are looked up first, so a name that is both a property and a parameter
            // resolves to the property.
            if (_metadatas.TryGetMetadata(MetadataType.Property, identifier, options, out Metadata<Expression> metadata))
            {
                if (metadata is PropertyMetadata<Expression> property)
                {
                    return property.Value;
                }
            }

            if (_metadatas.TryGetMetadata(MetadataType.Parameter, identifier, options, out Metadata<Expression> parameterMetadata))
            {
                if (parameterMetadata is ParameterMetadata<Expression> parameter)
                {
                    return parameter.Value;
                }
            }

            // Reached when neither lookup finds metadata of the expected kind.
            throw new IdentifierNotSupportedException(identifier);
        }

        public bool TryInvokeMethod(string name, Expression args, ParserOptions<Expression> options, out Expression result)
        {
            result = null;
            // Only a block argument list with compile options can match. Any other input returns
            // false with a null result.
            if (args is BlockExpression b)
            {
                if (options is CompileParserOptions context)
                {
                    if (_metadatas.TryGetMetadata(MetadataType.Method, name, options, out Metadata<Expression> metadata))
                    {
                        List<Expression> paramList = new List<Expression>();
                        CompileMethodMetadata method = (CompileMethodMetadata)metadata;
                        // Drops the Empty placeholder that List inserts for zero arguments, so f()
                        // can match a parameterless overload.
                        Expression[] arguments = b.Expressions.Where(x => x is not DefaultExpression).ToArray();
                        // Overloads are tried in order and the first one the matcher accepts wins.
                        // Because FirstOrDefault stops at the first true, paramList holds the list
                        // produced for that winning overload.
                        var methodInfo = method.OverLoads.FirstOrDefault(m => _matcher.MatchMethod(context, m, arguments, out paramList));
                        if (methodInfo != null)
                        {
                            // Expression.Invoke needs the overload body to be a lambda or
                            // delegate-typed expression.
                            result = Expression.Invoke(methodInfo.Body, paramList);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private Expression StringCompare(Expression left, Expression right)
        {
            // When DynamicCall yields no Compare for the operand types, a
            // StringInvalidOperationException naming both types is raised instead.
            return DynamicCall.GetExpression("Compare", null, left, right) ?? throw new StringInvalidOperationException(left.Type, right.Type);
        }

        /// <summary>
        /// Applies stringFunc when either side is a string, or when synchronization turns both
        /// sides into strings. Otherwise it applies normalFunc to operands of one type. With force
        /// set, the non-string side is first turned into its ToString call.
        /// </summary>
        private Expression StringOperator(Expression left, Expression right, ParserOptions<Expression> options, Func<Expression, Expression, Expression> stringFunc, Func<Expression, Expression, Expression> normalFunc, bool force = false)
        {
            if (left.Type == typeof(string) || right.Type == typeof(string))
            {
                if (force)
                {
                    if (left.Type != typeof(string))
                    {
                        left = DynamicCall.GetExpression("ToString", left);
                    }
                    if (right.Type != typeof(string))
                    {
                        right = DynamicCall.GetExpression("ToString", right);
                    }
                }
                return stringFunc.Invoke(left, right);
            }
            else
            {
                // Neither side is a string at this point, but synchronization can still turn both
                // into strings, and the next check sends that case to stringFunc.
                _synchronizer.SynchronizeType(ref left, ref right, false, options);
                if (left.Type == typeof(string) && right.Type == typeof(string))
                {
                    return stringFunc.Invoke(left, right);
                }
                else
                {
                    // If the types still differ, right is converted to left's type. For example,
                    // an int left and a long right become int and (int)right.
                    if (left.Type != right.Type)
                    {
                        right = Expression.Convert(right, left.Type);
                    }
                    return normalFunc.Invoke(left, right);
                }
            }
        }

        /// <summary>
        /// Builds the four arguments every wrapped delegate receives: each operand boxed to object,
        /// followed by its static type as a constant, since a boxed null carries no type.
        /// </summary>
        private Expression[] GetArguments(Expression left, Expression right)
        {
            return new Expression[]
            {
                Expression.Convert(left,typeof(object)),
                Expression.Constant(left.Type),
                Expression.Convert(right,typeof(object)),
                Expression.Constant(right.Type)
            };
        }
    }
}
