/*
 * Reflects a type's methods into metadata entries grouped by name, ignoring case, with one entry
 * per name that holds all its overloads. NeedParser picks the methods, public static ones by
 * default, and methods with ref, out or in parameters are skipped. For each method, a factory
 * collects parameter info and the params and optional positions and hands them to GenerateMethod.
 * GenerateParam and GenerateMethod are the derived class's hooks.
 */
using RalmeLia.Commons;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RalmeLia.Expressions;

public abstract class MethodMetaParser<TData, TParam>
{
    public virtual IDictionary<string, MethodMetadata<TData, TParam>> GetMethodMeta(Type type, object instance = null)
    {
        var dict = new ConcurrentDictionary<string, MethodMetadata<TData, TParam>>(StringComparer.OrdinalIgnoreCase);

        // GetMethods without flags returns only public methods, so NeedParser's default public
        // check removes nothing and the static check does the filtering.
        var spMethods = type.GetMethods();

        for (int i = 0; i < spMethods.Length; i++)
        {
            var method = spMethods[i];

            if (!NeedParser(method)) continue;
            var parameters = method.GetParameters();
            // IsByRef covers ref, out and in parameters; such methods are left out entirely.
            if (parameters.Any(x => x.ParameterType.IsByRef)) continue;

            Func<Type[], MethodDataInfo<TData, TParam>> createExecutor = typeArgs =>
            {
                var target = method;
                if (method.IsGenericMethod) target = method.MakeGenericMethod(typeArgs);

                Type paramsAttrType = typeof(ParamArrayAttribute);

                var paramInfos = new List<MethodParamInfo<TParam>>();
                int paramArrIndex = -1;
                int optionalParamIndex = -1;
                foreach (var parameter in parameters)
                {
                    // An optional parameter is never checked for ParamArray, and when several are
                    // optional the last position is kept. Example: f(int a, int b = 1, int c = 2)
                    // gives optional index 2 and no params index.
                    if (parameter.IsOptional) optionalParamIndex = parameter.Position;
                    else if (parameter.GetCustomAttribute(paramsAttrType) != null) paramArrIndex = parameter.Position;

                    var notBeNull = parameter.GetCustomAttribute<NotBeNullAttribute>() != null;
                    var paramInfo = GenerateParam(parameter, notBeNull);
                    paramInfos.Add(paramInfo);
                }

                // The params index, or the optional index when there is none, is passed in the
                // variableParamIndex slot, and the optional index in the optionalParamIndex slot.
                return GenerateMethod(target, paramInfos, paramArrIndex > -1 ? paramArrIndex : optionalParamIndex, optionalParamIndex);
            };

            MethodDataInfo<TData, TParam> executor = null;
            // A generic method cannot be closed until its type arguments are known, so the factory
            // is stored instead of being run now.
            if (method.IsGenericMethod)
            {
                executor = new MethodDataInfo<TData, TParam>(method, createExecutor);
            }
            else
            {
                executor = createExecutor(null);
            }

            // The first method with a name creates the entry; later overloads, matched ignoring
            // case, are added to it.
            if (dict.TryGetValue(method.Name, out var methodSource)) methodSource.AddMethod(executor);
            else
            {
                methodSource = new MethodMetadata<TData, TParam>(method.Name, executor);
                dict.TryAdd(method.Name, methodSource);
            }
        }

        return dict;
    }

    protected virtual bool NeedParser(MethodInfo methodInfo)
    {
        return methodInfo.IsPublic && methodInfo.IsStatic;
    }

    protected abstract MethodParamInfo<TParam> GenerateParam(ParameterInfo parameter, bool isNotNull);

    protected virtual MethodDataInfo<TData, TParam> GenerateMethod(MethodInfo method, List<MethodParamInfo<TParam>> paramInfos, int variableParamIndex, int optionalParamIndex)
    {
        return null;
    }
}
