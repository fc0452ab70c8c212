/*
 * Supplies the EvaluateResult-specific operations that the base matcher uses when fitting call
 * arguments to reflected parameters: building default values, packing params arrays, converting
 * argument types, turning a char into a string, and filling interface-typed parameters from
 * registered parameter metadata. Each hook wraps plain CLR values in EvaluateResult.
 */
using RalmeLia.Commons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RalmeLia.Expressions
{
    internal class EvaluateMethodMatcher : MethodMatcher<EvaluateResult, ParameterInfo>
    {
        protected readonly IMetadataManager<EvaluateResult> _metadatas;

        public EvaluateMethodMatcher(IMetadataManager<EvaluateResult> metadatas)
        {
            this._metadatas = metadatas;
        }

        /// <summary>
        /// Builds the value for an omitted optional parameter. A direct conversion is tried first,
        /// then conversion to the underlying type of a nullable parameter. For example, a default
        /// of 5 for a long? parameter fails on Nullable&lt;long&gt;, then converts to 5L and is
        /// returned typed as long?.
        /// </summary>
        protected override EvaluateResult CreateDefault(Type type, object defaultValue)
        {
            try
            {
                object? changedObj = null;

                try
                {
                    changedObj = Convert.ChangeType(defaultValue, type);
                }
                catch (Exception) when (type.IsNullable())
                {
                    var underlyingType = Nullable.GetUnderlyingType(type);
                    changedObj = Convert.ChangeType(defaultValue, underlyingType!);
                }

                return new EvaluateResult(changedObj, type);
            }
            catch (Exception)
            {
                // If both conversions fail and the type has a public constructor, a parameterless
                // instance is created. An exception from Activator is not caught here.
                if (type.GetConstructors().Length > 0)
                {
                    return new EvaluateResult(Activator.CreateInstance(type), type);
                }
            }

            // Reached only when conversion failed and the type has no public constructor.
            return new EvaluateResult(null, type);
        }

        protected override EvaluateResult? CreateParams(Type type, List<EvaluateResult> initializers)
        {
            // A zero-length array is created when there are no initializers. The array's element
            // type is the given type, filled with the unwrapped values.
            var result = Array.CreateInstance(type, initializers.Count);
            Array.Copy(initializers.Select(x => x.Value).ToArray(), result, initializers.Count);

            return new EvaluateResult(result, type);
        }

        /// <summary>
        /// Returns null when the conversion throws, so that the base matcher can treat this
        /// argument as not matching.
        /// </summary>
        protected override EvaluateResult? ConvertType(EvaluateResult argExpr, Type type)
        {
            try
            {
                return new EvaluateResult(Commons.Utils.ChangeType(argExpr.Value, type), type);
            }
            catch (Exception)
            { 
            }

            return null;
        }

        protected override Type GetArgExprType(EvaluateResult argExpr)
        {
            return argExpr.Type;
        }

        protected override Type GetParamExprType(ParameterInfo paramExpr)
        {
            return paramExpr.ParameterType;
        }

        protected override EvaluateResult CharToString(EvaluateResult argExpr)
        {
            // This assumes a non-null value: a null char argument would throw here.
            return new EvaluateResult(argExpr.Value!.ToString(), typeof(string));
        }

        /// <summary>
        /// Only interface-typed parameters can be filled without an argument. The value comes from
        /// parameter metadata registered under that interface type.
        /// </summary>
        protected override bool MatchDefaultParameter(ParserOptions<EvaluateResult> options, ParameterInfo paramExpr, out EvaluateResult? outExp)
        {
            if (paramExpr.ParameterType.IsInterface)
            {
                if (this._metadatas.TryGetMetadata(MetadataType.Parameter, paramExpr.ParameterType, options, out var meta) && meta is ParameterMetadata<EvaluateResult> parameterMeta)
                {
                    outExp = parameterMeta.Value;
                }
                else
                {
                    outExp = null;
                    // A missing registration means no match, and outExp is null.
                    return false;
                }

                return true;
            }

            outExp = default;
            // Non-interface parameters are never filled here.
            return false;
        }
    }
}
