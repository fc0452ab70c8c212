/*
 * Evaluates DataWindow-style expression operators on top of the base EvaluatePolicyProvider,
 * working on EvaluateResult values that pair a value with its type. It covers string addition
 * where a null string yields null, IS NULL, CASE defaults, IN, BETWEEN and LIKE, and several
 * operators reuse base ones such as AndAlso, Identifier, the comparison operators, And and Not.
 * DwEvaluateMethodDataInfo adds an IsForQuery flag to method overloads, and IsForQueryFunction
 * reads that flag back from the method metadata so visitors can tell query functions apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using RalmeLia.Expressions;

namespace DallaVo.Data
{
    #region Provider
    /// <summary>
    /// Method evaluate support funtions
    /// </summary>
    internal class DwEvaluatePolicyProvider : EvaluatePolicyProvider, IDwPolicyProvider<EvaluateResult>
    {
        public DwEvaluatePolicyProvider(IServiceProvider provider) : base(provider) { }

        public override EvaluateResult Addition(EvaluateResult left, EvaluateResult right, ParserOptions<EvaluateResult> options)
        {
            // Types are synchronized first, so the null check sees the synchronized types; if
            // either side is then a string holding null, the sum is null typed as the left side
            // instead of going to base addition.
            _synchronizer.SynchronizeType(ref left, ref right);
            if (((left.Type == typeof(string)) && (left.Value == null)) || ((right.Type == typeof(string)) && (right.Value == null)))
                return new EvaluateResult(null, left.Type);

            return base.Addition(left, right, options);
        }

        public EvaluateResult IsNull(EvaluateResult value)
        {
            return new EvaluateResult(value.Value == null, typeof(bool));
        }

        public EvaluateResult Case(IEnumerable<(EvaluateResult, EvaluateResult)> whens, EvaluateResult elseValue)
        {
            // Only the else branch is produced here. With no else value and at least one when, the
            // result carries the first when's result type and whatever DefaultValue gives for that
            // type; if that when result is null, both value and type are null. With no whens and
            // no else, null is returned.
            if ((elseValue == null) && whens.Any())
            {
                var value = whens.First().Item2;
                elseValue = new EvaluateResult(value != null ? value.Type.DefaultValue() : null, value?.Type);
            }

            return elseValue;
        }

        public EvaluateResult To(EvaluateResult left, EvaluateResult right, ParserOptions<EvaluateResult> options)
        {
            // A To range is treated as a logical AndAlso of its two operands.
            return this.AndAlso(left, right, options);
        }

        public EvaluateResult Column(string column, ParserOptions<EvaluateResult> options)
        {
            return this.Identifier(column, options);
        }

        public EvaluateResult GroupBy(int level, ParserOptions<EvaluateResult> options)
        {
            // Grouping levels cannot be evaluated by this provider, so any call throws.
            throw new InvalidOperationException();
        }

        public EvaluateResult In(EvaluateResult factor, EvaluateResult values, bool isNot, ParserOptions<EvaluateResult> options)
        {
            // Values must hold an IEnumerable<EvaluateResult>; otherwise nothing matches, so NOT
            // IN yields true. Matching compares the raw boxed values with default equality and no
            // type synchronization, so an int 1 does not match a long 1.
            var enumerable = values.Value as IEnumerable<EvaluateResult>;
            var inLike = enumerable != null && enumerable.Select(x => x.Value).Contains(factor.Value);
            return new EvaluateResult(isNot ? !inLike : inLike, typeof(bool));
        }

        public EvaluateResult Between(EvaluateResult factor, EvaluateResult andLeft, EvaluateResult andRight, bool isNot, ParserOptions<EvaluateResult> options)
        {
            // The factor is checked against each bound separately and the two boolean results are
            // combined with And, then negated for NOT BETWEEN.
            var left = handler(andLeft, GreaterThanOrEqual);
            var right = handler(andRight, LessThanOrEqual);
            var result = And(left, right);
            return isNot ? Not(result) : result;


            EvaluateResult handler(EvaluateResult expr, Func<EvaluateResult, EvaluateResult, ParserOptions<EvaluateResult>, EvaluateResult> comparer)
            {
                // When both the bound and the factor are strings, a culture-sensitive
                // string.Compare result is compared against 0 instead of the strings themselves;
                // for factor "b" between "a" and "c", Compare gives 1 and -1, so 1 >= 0 and -1 <=
                // 0 both hold.
                if ((expr.Value is string key) && (factor.Value is string value))
                {
                    // A bound containing '_' or '%' is reduced by ToPBBoundary, and the factor
                    // text is cut to the same length before comparing.
                    if ((key.IndexOf('_') > -1) || (key.IndexOf('%') > -1))
                    {
                        var match = key.ToPBBoundary(true);
                        value = factor.ToString().Substring(0, match.Length);
                    }

                    var compareResult = string.Compare(value, key);
                    return comparer.Invoke(new EvaluateResult(compareResult, typeof(int)), new EvaluateResult(0, typeof(int)), options);
                }

                // Non-string operands are copied so the synchronization does not change the factor
                // seen by the other bound's call.
                var source = factor;
                _synchronizer.SynchronizeType(ref source, ref expr);
                return comparer.Invoke(source, expr, options);
            }
        }

        public EvaluateResult Like(EvaluateResult factor, EvaluateResult pattern, EvaluateResult escape, bool isNot, ParserOptions<EvaluateResult> options)
        {
            // Only the first character of the escape value is used; without one the escape
            // character stays '\0'.
            var strPattern = pattern.Value.ToString();
            var placeHolder = escape?.Value?.ToString();
            var escapeChar = default(char);
            if (!string.IsNullOrEmpty(placeHolder))
                escapeChar = placeHolder[0];

            // The pattern is turned into a regular expression by ToPBPattern, and the factor's
            // text is tested with Regex.IsMatch.
            var regexPattern = strPattern.ToPBPattern(escapeChar);
            var isMatched = Regex.IsMatch(factor.Value.ToString(), regexPattern);
            return new EvaluateResult(isNot ? !isMatched : isMatched, typeof(bool));
        }

        internal Boolean IsForQueryFunction(string name, ParserOptions<EvaluateResult> options)
        {
            // True only when method metadata exists, is EvaluateMethodMetadata and every overload
            // is a DwEvaluateMethodDataInfo with IsForQuery set; any other overload type makes it
            // false.
            if (_metadatas.TryGetMetadata(MetadataType.Method, name, options, out Metadata<EvaluateResult> metadata))
            {
                if (metadata is EvaluateMethodMetadata method)
                    return method.OverLoads.All(x => x is DwEvaluateMethodDataInfo datas && datas.IsForQuery);
            }

            return false;
        }
    }
    #endregion

    #region Prepare Class
    /// <summary>
    /// Method evaluate support funtions
    /// </summary>
    public class DwEvaluateMethodDataInfo : EvalMethodDataInfo
    {
        /// <summary>
        /// Read by IsForQueryFunction to route a call through nested query evaluation.
        /// </summary>
        public bool IsForQuery { get; }
        public DwEvaluateMethodDataInfo(MethodInfo method, bool isForQuery, Func<Type[], DwEvaluateMethodDataInfo> makeGeneric) : base(method, makeGeneric)
        {
            IsForQuery = isForQuery;
        }
        /// <summary>
        /// Builds an overload from a body expression; isForQuery defaults to false and both index
        /// arguments are passed to the base unchanged.
        /// </summary>
        public DwEvaluateMethodDataInfo(string name, EvaluateResult body, List<MethodParamInfo<ParameterInfo>> parameters, bool isForQuery = false, int variableParamIndex = -1, int optionalParamIndex = -1)
            : base(name, body, parameters, variableParamIndex, optionalParamIndex)
        {
            IsForQuery = isForQuery;
        }
    }
    #endregion
}
