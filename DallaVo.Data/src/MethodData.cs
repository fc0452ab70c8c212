using System;
using System.Collections.Generic;
using RalmeLia.Expressions;

namespace DallaVo.Data
{
    /// <summary>
    /// The DataWindow expression functions: the public static methods of the function classes,
    /// gathered by name (without regard to case) with all their overloads.
    /// </summary>
    internal static class MethodData
    {
        private static readonly Type[] FunctionTypes =
        {
            typeof(StringExtend), typeof(DateTimeExtend), typeof(OtherExtend), typeof(GroupExtend),
            typeof(ForQueryExtend), typeof(GraphExtend), typeof(UiExtend)
        };

        public static IDictionary<string, TMeta> Get<TMeta, TData, TParam>(Func<Type, object, IDictionary<string, TMeta>> getMethodMeta)
            where TMeta : MethodMetadata<TData, TParam>
        {
            // Names are compared without regard to case, so "Left" in one class and "left" in
            // another end up under a single entry.
            var result = new Dictionary<string, TMeta>(StringComparer.OrdinalIgnoreCase);
            foreach (var type in FunctionTypes)
            {
                foreach (var item in getMethodMeta(type, null))
                {
                    // A name already seen in an earlier class keeps that class's metadata object
                    // and only gains the later overloads, so the order of FunctionTypes decides
                    // which entry survives.
                    if (result.TryGetValue(item.Key, out var existing))
                    {
                        existing.AddMethods(item.Value.OverLoads);
                    }
                    else
                    {
                        result.Add(item.Key, item.Value);
                    }
                }
            }

            return result;
        }
    }
}
