/*
 * Decides whether a call's arguments fit one method signature and, if so, builds the final
 * argument list with conversions, defaults and a packed params array. Derived classes supply how
 * data items are typed, converted, defaulted and packed, so the same walk works for any TData.
 * MatchMethod takes the parameters in order and consumes arguments through MatchParameter, which
 * applies the IsImplicitFrom rules.
 */
using RalmeLia.Commons;
using System;
using System.Collections.Generic;

namespace RalmeLia.Expressions;

internal abstract class MethodMatcher<TData, TParam>
{
    protected abstract TData CreateDefault(Type type, object defaultValue);

    protected abstract TData CreateParams(Type type, List<TData> initializers);

    protected abstract TData ConvertType(TData argExpr, Type type);

    protected abstract bool MatchDefaultParameter(ParserOptions<TData> options, TParam paramExpr, out TData outExp);

    protected abstract Type GetParamExprType(TParam paramExpr);

    protected abstract Type GetArgExprType(TData argExpr);

    protected abstract TData CharToString(TData argExpr);

    public bool MatchMethod(ParserOptions<TData> options, MethodDataInfo<TData, TParam> info, TData[] args, out List<TData> paramList)
    {
        // execNum counts the arguments consumed and defaultNum the parameters filled without one.
        // paramList gets one entry for each parameter that is satisfied.
        var execNum = 0;
        var defaultNum = 0;
        paramList = [];

        for (int i = 0; i < info.Parameters.Count; i++)
        {
            var paramInfo = info.Parameters[i];
            var paramType = GetParamExprType(paramInfo.Value);

            // At the variable index with no arguments left, a default is built and matching stops.
            // A null default also stops it, without adding an entry.
            if (i == info.VariableParamIndex && execNum >= args.Length)
            {
                var param = CreateDefault(paramType, paramInfo.Default);
                if (param == null) break;
                paramList.Add(param);
                defaultNum++;
                break;
            }

            // Once the arguments run out, the candidate fails here unless the call had no
            // arguments at all. In that case the default-parameter check below still gets its
            // chance.
            if (execNum >= args.Length)
            {
                if (execNum != args.Length || execNum != 0) return false;
            }

            // A params array at the variable index takes every remaining argument. An item whose
            // type differs from the element type is converted when that element type is nullable
            // or implicitly reachable. For object[] or Expression[] parameters the element type
            // widens to object instead and the item is left as is. Any other mismatch rejects the
            // candidate.
            if (info.VariableParamIndex == i && paramType.IsArray)
            {
                var expressions = new List<TData>();
                var itemType = paramType.GetElementType();
                var first = true;
                for (; execNum < args.Length; execNum++)
                {
                    var expression = args[execNum];
                    Type exprType = GetArgExprType(expression);

                    if (itemType != exprType)
                    {
                        if (paramType.IsAnyType()) itemType = typeof(object);
                        else if (itemType.IsNullable() || itemType.IsImplicitFrom(exprType)) expression = ConvertType(expression, itemType);
                        else
                        {
                            if (first) return false;
                            else throw new ArgumentException(paramInfo.Name);
                        }
                    }
                    expressions.Add(expression);
                }
                var expressionsNewArray = CreateParams(itemType, expressions);
                paramList.Add(expressionsNewArray);
            }
            else
            {
                // A parameter the derived matcher can fill from options is taken before any
                // argument is looked at, so it does not consume one.
                if (MatchDefaultParameter(options, paramInfo.Value, out var exp))
                {
                    paramList.Add(exp);
                    defaultNum++;
                }
                else if (args.Length > execNum && MatchParameter(options, paramInfo.Value, args[execNum], out exp))
                {
                    paramList.Add(exp);
                    execNum++;
                }
                else return false;
            }
        }

        // Example: (int a, params int[] b) called with 3 arguments fills 2 entries, and 3 >= 2
        // passes. (int a, int b) called with 3 arguments also fills 2, but 3 == 2 fails, so
        // surplus arguments reject a fixed signature.
        if (info.VariableParamIndex > -1) return args.Length + defaultNum >= paramList.Count;
        return args.Length + defaultNum == paramList.Count;
    }

    private bool MatchParameter(ParserOptions<TData> options, TParam paramExpr, TData argExpr, out TData outExp)
    {
        outExp = default;
        if (argExpr == null) return false;
        Type argType = GetArgExprType(argExpr);
        Type paramType = GetParamExprType(paramExpr);

        // A char argument satisfies a string parameter through CharToString before the general
        // rules are applied.
        if (typeof(char).IsAssignableFrom(argType) && paramType == typeof(string))
        {
            outExp = CharToString(argExpr);
            return true;
        }

        // Implicitly convertible arguments are wrapped in ConvertType only when the types differ,
        // so exact matches pass through untouched.
        if (paramType.IsImplicitFrom(argType))
        {
            if (paramType != argType)
            {
                outExp = ConvertType(argExpr, paramType);
            }
            else outExp = argExpr;
        }
        else if (argType == typeof(object))
        {
            // An object-typed argument is converted to the parameter type even though no implicit
            // rule covers it.
            outExp = ConvertType(argExpr, paramType);
        }
        // A ConvertType result of null also counts as no match.
        return outExp != null;
    }
}
