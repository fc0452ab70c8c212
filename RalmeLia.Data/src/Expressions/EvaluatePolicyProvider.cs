/*
 * Supplies the runtime meaning of each grammar operation in evaluate mode. Operator hooks receive
 * operands that are already computed, pass their values and types to ObjectOperator, and wrap the
 * value and type it returns in a new EvaluateResult. Identifiers and method calls are resolved
 * through the metadata manager against the options' data source, with properties looked up before
 * parameters. ShortCircuit and Condition treat only a boxed true as true, so null and non-boolean
 * tests count as false.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Expressions
{
    internal class EvaluatePolicyProvider : IPolicyProvider<EvaluateResult>
    {
        protected readonly EvaluateMethodMatcher _matcher;
        protected readonly EvaluateTypeSynchronizer _synchronizer;
        protected readonly IMetadataManager<EvaluateResult> _metadatas;
        protected readonly NestParseProvider<EvaluateResult> _nestParsers;

        public EvaluatePolicyProvider(IServiceProvider provider)
        {
            _synchronizer = new EvaluateTypeSynchronizer();
            _matcher = provider.GetService<EvaluateMethodMatcher>();
            _metadatas = provider.GetService<IMetadataManager<EvaluateResult>>();
            _nestParsers = provider.GetService<NestParseProvider<EvaluateResult>>();
            NestParser = new NestParseProvider<EvaluateResult>(provider);
        }

        public bool SupportShortCircuit => true;

        public INestParseProvider<EvaluateResult> NestParser { get; }

        public bool ShortCircuit(EvaluateResult test)
        {
            if (test.Value is bool isTrue)
            {
                return isTrue;
            }

            return false;
        }

        /// <summary>
        /// The arithmetic hooks are virtual so a subclass can change them. The result type is
        /// whatever ObjectOperator reports, not copied from either operand.
        /// </summary>
        public virtual EvaluateResult Addition(EvaluateResult left, EvaluateResult right, ParserOptions<EvaluateResult> options)
        {
            var result = ObjectOperator.Add(left.Value, left.Type, right.Value, right.Type);

            return new EvaluateResult(result.Value, result.Type);
        }

        public virtual EvaluateResult Subtraction(EvaluateResult left, EvaluateResult right, ParserOptions<EvaluateResult> options)
        {
            var result = ObjectOperator.Subtract(left.Value, left.Type, right.Value, right.Type);

            return new EvaluateResult(result.Value, result.Type);
        }

        public virtual EvaluateResult Multiply(EvaluateResult left, EvaluateResult right, ParserOptions<EvaluateResult> options)
        {
            var result = ObjectOperator.Multiply(left.Value, left.Type, right.Value, right.Type);

            return new EvaluateResult(result.Value, result.Type);
        }

        public virtual EvaluateResult Division(EvaluateResult left, EvaluateResult right, ParserOptions<EvaluateResult> options)
        {
            var result = ObjectOperator.Division(left.Value, left.Type, right.Value, right.Type);

            return new EvaluateResult(result.Value, result.Type);
        }

        public virtual EvaluateResult Modulus(EvaluateResult left, EvaluateResult right, ParserOptions<EvaluateResult> options)
        {
            var result = ObjectOperator.Modulus(left.Value, left.Type, right.Value, right.Type);

            return new EvaluateResult(result.Value, result.Type);
        }

        public virtual EvaluateResult Caret(EvaluateResult left, EvaluateResult right, ParserOptions<EvaluateResult> options)
        {
            var result = ObjectOperator.Caret(left.Value, left.Type, right.Value, right.Type);

            return new EvaluateResult(result.Value, result.Type);
        }

        /// <summary>
        /// The comparison and logic hooks from here on are not virtual, so a subclass can replace
        /// only the arithmetic operators.
        /// </summary>
        public EvaluateResult Equal(EvaluateResult left, EvaluateResult right, ParserOptions<EvaluateResult> options)
        {
            var result = ObjectOperator.Equal(left.Value, left.Type, right.Value, right.Type);

            return new EvaluateResult(result.Value, result.Type);
        }

        public EvaluateResult NotEqual(EvaluateResult left, EvaluateResult right, ParserOptions<EvaluateResult> options)
        {
            var result = ObjectOperator.NotEqual(left.Value, left.Type, right.Value, right.Type);

            return new EvaluateResult(result.Value, result.Type);
        }

        public EvaluateResult LessThan(EvaluateResult left, EvaluateResult right, ParserOptions<EvaluateResult> options)
        {
            var result = ObjectOperator.LessThan(left.Value, left.Type, right.Value, right.Type);

            return new EvaluateResult(result.Value, result.Type);
        }

        public EvaluateResult GreaterThan(EvaluateResult left, EvaluateResult right, ParserOptions<EvaluateResult> options)
        {
            var result = ObjectOperator.GreaterThan(left.Value, left.Type, right.Value, right.Type);

            return new EvaluateResult(result.Value, result.Type);
        }

        public EvaluateResult LessThanOrEqual(EvaluateResult left, EvaluateResult right, ParserOptions<EvaluateResult> options)
        {
            var result = ObjectOperator.LessThanOrEqual(left.Value, left.Type, right.Value, right.Type);

            return new EvaluateResult(result.Value, result.Type);
        }

        public EvaluateResult GreaterThanOrEqual(EvaluateResult left, EvaluateResult right, ParserOptions<EvaluateResult> options)
        {
            var result = ObjectOperator.GreaterThanOrEqual(left.Value, left.Type, right.Value, right.Type);

            return new EvaluateResult(result.Value, result.Type);
        }

        /// <summary>
        /// The value is unboxed as bool, so a non-boolean value throws InvalidCastException and a
        /// null throws NullReferenceException. The result type is always bool.
        /// </summary>
        public EvaluateResult Not(EvaluateResult body)
        {
            return new EvaluateResult(!(bool)body.Value, typeof(bool));
        }

        /// <summary>
        /// Negation is bound at runtime through dynamic, so any type with a unary minus works; for
        /// example, int 5 becomes -5. body.Type is kept as the result type, and a value with no
        /// unary minus raises RuntimeBinderException.
        /// </summary>
        public EvaluateResult Negative(EvaluateResult body)
        {
            return new EvaluateResult(-(dynamic)body.Value, body.Type);
        }

        public EvaluateResult OrElse(EvaluateResult left, EvaluateResult right, ParserOptions<EvaluateResult> options)
        {
            var result = ObjectOperator.OrElse(left.Value, left.Type, right.Value, right.Type);

            return new EvaluateResult(result.Value, result.Type);
        }

        public EvaluateResult AndAlso(EvaluateResult left, EvaluateResult right, ParserOptions<EvaluateResult> options)
        {
            var result = ObjectOperator.AndAlso(left.Value, left.Type, right.Value, right.Type);

            return new EvaluateResult(result.Value, result.Type);
        }

        /// <summary>
        /// And and Or take no options, unlike AndAlso and OrElse. Both values and types go straight
        /// to ObjectOperator.
        /// </summary>
        public EvaluateResult And(EvaluateResult left, EvaluateResult right)
        {
            var result = ObjectOperator.And(left.Value, left.Type, right.Value, right.Type);

            return new EvaluateResult(result.Value, result.Type);
        }

        public EvaluateResult Or(EvaluateResult left, EvaluateResult right)
        {
            var result = ObjectOperator.Or(left.Value, left.Type, right.Value, right.Type);

            return new EvaluateResult(result.Value, result.Type);
        }

        /// <summary>
        /// Both branches arrive already evaluated, and the chosen one is returned as is, without
        /// copying.
        /// </summary>
        public EvaluateResult Condition(EvaluateResult test, EvaluateResult ifTrue, EvaluateResult ifFalse)
        {
            if (test.Value is bool isTrue && isTrue)
            {
                return ifTrue;
            }

            return ifFalse;
        }

        public EvaluateResult List(IEnumerable<EvaluateResult> args)
        {
            return new EvaluateResult(args);
        }

        public EvaluateResult Constant(object value)
        {
            return new EvaluateResult(value);
        }

        /// <summary>
        /// Convert.ChangeType converts the value before wrapping it; for example, the string "12"
        /// with typeof(int) becomes 12. A value that cannot be converted throws
        /// InvalidCastException or FormatException.
        /// </summary>
        public EvaluateResult Constant(object value, Type type)
        {
            return new EvaluateResult(Convert.ChangeType(value, type), type);
        }

        /// <summary>
        /// Only EvaluateParserOptions are served, and any other options get null. A data-source
        /// property wins over a parameter of the same name. A name that is neither throws
        /// IdentifierNotSupportedException instead of returning null.
        /// </summary>
        public EvaluateResult Identifier(string identifier, ParserOptions<EvaluateResult> options)
        {
            if (options is EvaluateParserOptions)
            {
                if (_metadatas.TryGetMetadata(MetadataType.Property, identifier, options, out var propertyMetadata)
                    && propertyMetadata is PropertyMetadata<EvaluateResult> property)
                {
                    return property.Value;
                }

                if (_metadatas.TryGetMetadata(MetadataType.Parameter, identifier, options, out var metadata)
                    && metadata is ParameterMetadata<EvaluateResult> value)
                {
                    return value.Value;
                }
                else
                {
                    throw new IdentifierNotSupportedException(identifier);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns false, with result left null, in these cases: no method metadata is found, the
        /// options are not EvaluateParserOptions, no overload fits, args.Value is not a sequence,
        /// or a call with arguments throws.
        /// </summary>
        public bool TryInvokeMethod(string name, EvaluateResult args, ParserOptions<EvaluateResult> options, out EvaluateResult result)
        {
            result = null;
            if (_metadatas.TryGetMetadata(MetadataType.Method, name, options, out var methodMetadata)
                && options is EvaluateParserOptions context
                && methodMetadata is EvaluateMethodMetadata methods)
            {
                var methodInfos = methods.OverLoads;

                // A null args means a call with no arguments. The first parameterless overload is
                // invoked as an instance method on the data source, and any exception it throws
                // reaches the caller uncaught.
                if (args == null)
                {
                    var method = methodInfos.FirstOrDefault(x => !x.Parameters.Any());

                    if (method?.Body.Value is System.Reflection.MethodInfo mInfo)
                    {
                        var invokeResult = mInfo.Invoke(context.DataSource, null);

                        result = new EvaluateResult(invokeResult, mInfo.ReturnType);

                        return true;
                    }
                }
                else if (args.Value is IEnumerable array)
                {
                    var outArgs = new List<EvaluateResult>();
                    // Every element must be an EvaluateResult, or Cast throws InvalidCastException
                    // outside the try block.
                    var nArgs = array.Cast<EvaluateResult>().ToArray();
                    // The lambda captures outArgs, so each MatchMethod call overwrites it.
                    // FirstOrDefault stops at the first overload that matches, which leaves
                    // outArgs holding that overload's converted arguments.
                    var method = methodInfos.FirstOrDefault(x => _matcher.MatchMethod(context, x, nArgs, out outArgs));

                    if (method?.Body.Value is System.Reflection.MethodInfo mInfo)
                    {
                        var parameters = outArgs.Select(x => x.Value);

                        try
                        {
                            // Calls with arguments use a null target, so the matched method has to
                            // be static. A non-static one throws TargetException, which the catch
                            // below turns into false.
                            var invokeResult = mInfo.Invoke(null, parameters.ToArray());

                            result = new EvaluateResult(invokeResult, mInfo.ReturnType);

                            return true;
                        }
                        catch (Exception)
                        {
                            // Every failure here, including an exception thrown inside the called
                            // method and wrapped in TargetInvocationException, becomes false
                            // instead of propagating.
                            return false;
                        }
                    }
                }
            }

            return false;
        }
    }
}
