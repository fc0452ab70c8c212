/*
 * Wraps a parsed expression body as a lambda and compiles it into a LambdaDelegate that takes
 * loose arguments. Under compile options, the parameters the parse used become lambda parameters,
 * and parameters sharing one class or interface type collapse into one. At call time, each
 * declared parameter is filled from the first passed argument of an assignable type. Failing that,
 * it takes a dictionary entry keyed by the parameter's name, then a null argument if the type
 * accepts null; otherwise the call throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using RalmeLia.Commons;
using RalmeLia.Data;

namespace RalmeLia.Expressions
{
    public class CompileScript
        : ICompileScript
    {
        public CompileScript(Expression body, ParserOptions<Expression> options)
        {
            if (options is CompileParserOptions opts)
            {
                Lambda = IntegrationParameter(body, opts);
            }
            else
            {
                // Without compile options there is no parameter list, so the lambda takes no
                // arguments.
                Lambda = Expression.Lambda(body);
            }
        }

        public LambdaExpression Lambda { get; }

        public LambdaDelegate Compile()
        {
            return Compile(Lambda);
        }

        private LambdaDelegate Compile(LambdaExpression lambda)
        {
            // Compiled once; every call of the returned delegate reuses fn.
            var fn = lambda.Compile();
            return new LambdaDelegate(args =>
            {
                if (lambda.Parameters.Count > 0)
                {
                    var parseArgs = MatchParameters(lambda, args);
                    // DynamicInvoke binds positionally, so MatchParameters must return one value
                    // per lambda parameter, in parameter order.
                    return fn.DynamicInvoke(parseArgs.ToArray());
                }
                else
                {
                    return fn.DynamicInvoke();
                }
            });
        }

        private IEnumerable<object> MatchParameters(LambdaExpression lambda, IEnumerable<object> args)
        {
            List<object> passArgs = args.ToList();
            List<object> parseArgs = new List<object>();
            foreach (var parameter in lambda.Parameters)
            {
                // Matching is by type, not position. A matched argument is removed, so two
                // parameters of one type take successive arguments.
                var arg = passArgs.FirstOrDefault(m => m != null && parameter.Type.IsAssignableFrom(m.GetType()));
                if (arg == null)
                {
                    //尝试获取动态参数
                    var dynamicDict = passArgs.FirstOrDefault(m => m != null && m is IDictionary<string, object>);
                    if (dynamicDict != null && ((IDictionary<string, object>)dynamicDict).TryGetValue(parameter.Name!, out var dynamicArg))
                    {
                        // The dictionary value is converted to the parameter type, and the
                        // dictionary stays in passArgs for later parameters.
                        dynamicArg = Utils.ChangeType(dynamicArg, parameter.Type);
                        parseArgs.Add(dynamicArg);
                    }
                    else
                    {
                        // A null argument can fill any parameter that accepts null; each null is
                        // consumed once.
                        var nullIndex = passArgs.IndexOf(null);
                        if (nullIndex > -1 && parameter.Type.CanAssignedNull())
                        {
                            arg = passArgs[nullIndex];
                            parseArgs.Add(arg);
                            passArgs.Remove(arg);
                            continue;
                        }
                        // Thrown when no typed argument, named dictionary entry or usable null is
                        // left for the parameter.
                        throw new TargetParameterCountException($"{parameter.Name} has declared, but did not pass parameters to it");
                    }
                }
                else
                {
                    parseArgs.Add(arg);
                    passArgs.Remove(arg);
                }
            }
            return parseArgs;
        }

        private LambdaExpression IntegrationParameter(Expression body, CompileParserOptions options)
        {
            var used = options.UsedParameters.ToList();

            var lambda = Expression.Lambda(body, used);

            // Groups the used parameters by type. In each class or interface group, every
            // occurrence is replaced by the group's first parameter, while object and value-type
            // groups keep all of their parameters.
            var duplicated = used.ToLookup(x => x.Type);

            List<ParameterExpression> newUsed = new List<ParameterExpression>();

            foreach (var item in duplicated)
            {
                if (item.Key != typeof(object))
                {
                    if (item.Key.IsClass || item.Key.IsInterface)
                    {
                        ParameterExpression start = null!;

                        foreach (var g in item)
                        {
                            if (start == null)
                            {
                                start = g;
                                newUsed.Add(g);
                            }
                            var idx = used.IndexOf(g);
                            used[idx] = start;
                        }
                        continue;
                    }
                }
                newUsed.AddRange(item);
            }
            if (used.Count != newUsed.Count)
            {
                // When merging dropped parameters, the original lambda is invoked with the
                // substituted list inside a new lambda over the reduced list. For example, (A a1,
                // A a2) becomes (A a1) => inner(a1, a1).
                lambda = Expression.Lambda(Expression.Invoke(lambda, used), newUsed);
            }
            return lambda;
        }
    }
}
