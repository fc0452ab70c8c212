/*
 * Resolves method calls by name against a fixed table of public methods from string, Regex and
 * Queryable, and builds Expression.Call nodes for them. The static constructor fills the table
 * once. TryGetMethod picks the first overload whose parameter count and types fit the argument
 * expressions, closing generic methods from those arguments, and GetExpression and IsMatch turn
 * the chosen method into a call. Two helpers convert between T and Nullable<T>.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;

namespace RalmeLia.Expressions
{
    static class DynamicCall
    {
        /// <summary>
        /// Maps each method name to every loaded overload with that name, across all three types.
        /// </summary>
        static readonly IDictionary<string, List<MethodInfo>> _methods;

        static DynamicCall()
        {
            _methods = new ConcurrentDictionary<string, List<MethodInfo>>();
            LoadTypeReflections(typeof(string));
            LoadTypeReflections(typeof(Regex));
            LoadTypeReflections(typeof(System.Linq.Queryable));
        }

        private static void LoadTypeReflections(Type type)
        {
            foreach (var subMethod in type.GetMethods())
            {
                // ToString is kept only when declared on object, so a ToString lookup resolves to
                // object.ToString, which accepts any instance.
                if (subMethod.Name == nameof(ToString)
                    && subMethod.DeclaringType != typeof(object))
                {
                    continue;
                }

                if (!_methods.ContainsKey(subMethod.Name))
                {
                    _methods.Add(subMethod.Name, new List<MethodInfo> { subMethod });
                }
                else
                {
                    _methods[subMethod.Name].Add(subMethod);
                }
            }
        }

        /// <summary>
        /// Walks the candidates in load order and returns the first one that fits, and a failed
        /// candidate resets method to null. Returns false when the name is unknown or no candidate
        /// fits.
        /// </summary>
        static bool TryGetMethod(string name, Expression[] parameters, out MethodInfo method, Type instanceType = null)
        {
            method = null;
            if (_methods.TryGetValue(name, out var methods))
            {
                foreach (var delegMethod in methods)
                {
                    bool isMatched = true;
                    var delegParameters = delegMethod.GetParameters();
                    if (delegParameters.Length == parameters.Length)
                    {
                        // A parameterless candidate fits only when the instance type derives from
                        // its declaring type. With no instance type it never fits.
                        if (delegParameters.Length == 0 && delegMethod.DeclaringType.IsAssignableFrom(instanceType))
                        {
                            method = delegMethod;
                        }
                        else if (delegParameters.Length == 0)
                        {
                            isMatched = false;
                        }

                        // Infers type arguments from the leading arguments, one per generic
                        // parameter. A lambda gives its return type, a generic type gives its
                        // first type argument (IQueryable<Order> gives Order), and any other type
                        // is used as is.
                        if (delegMethod.ContainsGenericParameters)
                        {
                            int genericArgumentCount = delegMethod.GetGenericArguments().Length;
                            List<Type> paramTypes = new List<Type>();
                            for (int i = 0; i < genericArgumentCount; i++)
                            {
                                var item = parameters[i];
                                if (item is LambdaExpression lambdaParam)
                                {
                                    paramTypes.Add(lambdaParam.ReturnType);
                                    continue;
                                }

                                var genericTypes = item.Type.GetGenericArguments();
                                if (genericTypes.Length > 0)
                                {
                                    paramTypes.Add(genericTypes[0]);
                                }
                                else
                                {
                                    paramTypes.Add(item.Type);
                                }
                            }

                            method = delegMethod.MakeGenericMethod(paramTypes.ToArray());
                            delegParameters = method.GetParameters();
                        }

                        for (int i = 0; i < delegParameters.Length; i++)
                        {
                            var paramType = delegParameters[i].ParameterType;
                            // Expression<TDelegate> parameters are compared by their delegate
                            // type, so a lambda argument is checked against TDelegate.
                            if (delegParameters[i].ParameterType.BaseType == typeof(LambdaExpression))
                            {
                                paramType = delegParameters[i].ParameterType.GetGenericArguments()[0];
                            }

                            if (paramType != parameters[i].Type)
                            {
                                // A differing type still fits when the argument type implements an
                                // interface whose name matches the parameter type's name, ignoring
                                // case. For generic types only a name such as IEnumerable`1 is
                                // compared, not the type arguments.
                                var interfaceType = parameters[i].Type.GetInterface(delegParameters[i].ParameterType.Name, true);
                                if (null != interfaceType)
                                {
                                    method = method ?? delegMethod;
                                    continue;
                                }
                                isMatched = false;
                                break;
                            }

                            if (null == method)
                            {
                                method = delegMethod;
                            }
                        }

                        if (isMatched)
                        {
                            break;
                        }
                        else
                        {
                            method = null;
                        }
                    }
                }
                return method != null;
            }
            return false;
        }

        /// <summary>
        /// 生成方法表达式
        /// </summary>
        /// <param name="name"></param>
        /// <param name="instance"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static Expression GetExpression(string name, Expression instance, params Expression[] parameters)
        {
            if (TryGetMethod(name, parameters, out var method, instance?.Type))
            {
                // Closes a generic method that is still open, using the argument types, one per
                // argument.
                if (method.IsGenericMethodDefinition)
                {
                    List<Type> inputParamTypes = new List<Type>();
                    foreach (var item in parameters)
                    {
                        inputParamTypes.Add(item.Type);
                    }

                    method = method.MakeGenericMethod(inputParamTypes.ToArray());
                }

                if (method.IsStatic)
                    return Expression.Call(null, method, parameters);

                return Expression.Call(instance, method, parameters);
            }
            // When no method fits, the instance is returned unchanged, and it may be null.
            return instance;
        }

        public static Expression IsMatch(Expression value, string pattern)
        {
            // The Regex is built once from the pattern when the expression is made and sits in the
            // tree as a constant. The call uses its one-argument instance IsMatch, and value is
            // returned unchanged if no overload fits.
            var expr = Expression.Constant(new Regex(pattern));
            if (TryGetMethod(nameof(Regex.IsMatch), new[] { value }, out var method))
            {
                return Expression.Call(expr, method, value);
            }

            return value;
        }

        public static Expression NullableValue(Expression instance)
        {
            // Reads the Value property, turning a Nullable<T> expression into one of type T.
            var value = instance.Type.GetProperty("Value");

            return Expression.MakeMemberAccess(instance, value);
        }

        public static Expression GetNullableExpression(Expression expression)
        {
            // The input type must be a non-nullable value type, because Nullable<T> accepts only
            // those. For example, an int expression becomes an int? expression.
            var type = typeof(Nullable<>);
            var ctype = type.MakeGenericType(expression.Type);
            var method = ctype.GetConstructor(new[] { expression.Type });

            var exprValue = Expression.New(method, expression);

            if (expression.NodeType == ExpressionType.Constant)
            {
                // For constant input, the constant holds the value typed as the nullable type.
                return Expression.Constant(((ConstantExpression)expression).Value, ctype);
            }

            return exprValue;
        }
    }
}
