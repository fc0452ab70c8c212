/*
 * Helpers the expression code uses to judge argument types and to assemble statements.
 * IsImplicitFrom is the conversion rule the method matcher relies on. The other helpers test type
 * categories, build anonymous-object text and add parameters without duplicates.
 */
using RalmeLia.Commons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace RalmeLia.Expressions;

public static class Extensions
{
    /// <summary>
    /// Nullable wrappers are stripped from both sides first, so int? to int and int to long? are
    /// judged by their underlying types. Example: int? to int returns true.
    /// </summary>
    public static bool IsImplicitFrom(this Type toType, Type fromType)
    {
        if (toType.IsNullable())
        {
            toType = toType.GenericTypeArguments[0];
        }
        if (fromType.IsNullable())
        {
            fromType = fromType.GenericTypeArguments[0];
        }
        // Numeric pairs go through a table over TypeCode, whose order runs Char, SByte, Byte,
        // Int16, UInt16, Int32, UInt32, Int64, UInt64, Single, Double, Decimal. Each range check
        // therefore names a run of that order. Example: Int32 accepts Int64, Single, Double and
        // Decimal but not UInt32.
        if ((fromType.IsPrimitive || fromType == typeof(decimal)) && (toType.IsPrimitive || toType == typeof(decimal)))
        {
            var fromCode = Type.GetTypeCode(fromType);
            var toCode = Type.GetTypeCode(toType);

            if (fromCode == toCode) return true;

            switch (fromCode)
            {
                case TypeCode.Char: return toCode >= TypeCode.UInt16 && toCode <= TypeCode.Decimal;
                case TypeCode.SByte: return toCode is TypeCode.Int16 or TypeCode.Int32 or TypeCode.Int64 or >= TypeCode.Single and <= TypeCode.Decimal;
                case TypeCode.Byte: return toCode == TypeCode.Char || toCode >= TypeCode.Int16 && toCode <= TypeCode.Decimal;
                case TypeCode.UInt16: return toCode >= TypeCode.Int32 && toCode <= TypeCode.Decimal;
                case TypeCode.Int16: return toCode is TypeCode.Int32 or TypeCode.Int64 or >= TypeCode.Single and <= TypeCode.Decimal;
                case TypeCode.UInt32: return toCode >= TypeCode.Int64 && toCode <= TypeCode.Decimal;
                case TypeCode.Int32: return toCode == TypeCode.Int64 || toCode >= TypeCode.Single && toCode <= TypeCode.Decimal;
                case TypeCode.UInt64:
                case TypeCode.Int64: return toCode >= TypeCode.Single && toCode <= TypeCode.Decimal;
                // Single widens only to Double. Double, Decimal and Boolean reach only their own
                // type, through the equality check above.
                case TypeCode.Single: return toCode == TypeCode.Double;
                default: return false;
            }
        }
        // Non-numeric types fall back to assignability, which covers base classes, interfaces and
        // boxing to object.
        return toType.IsAssignableFrom(fromType);
    }

    public static bool IsInt(this Type type)
    {
        var code = Type.GetTypeCode(type);
        // Enums report their underlying TypeCode, so they count as integers too. Char sits just
        // below SByte and is excluded.
        return code >= TypeCode.SByte && code <= TypeCode.UInt64;
    }

    public static bool IsAnyType(this Type type)
    {
        // Only these exact three types match; for example, string[] does not.
        return new[] { typeof(object), typeof(object[]), typeof(Expression[]) }.Contains(type);
    }

    /// <summary>
    /// Example: ["a", " ", "b"] becomes "new { Prop0 = a,Prop1 = b }", while ["a"] comes back as
    /// "a". Input that is empty or all blank throws.
    /// </summary>
    public static string GetNewStr(this IEnumerable<string> properties)
    {
        properties = properties.Where(x => !string.IsNullOrWhiteSpace(x));
        if (!properties.Any()) throw new ArgumentException("Invalid parameters.", nameof(properties));
        string statement = "";
        if (properties.Count() == 1)
        {
            statement = properties.First();
        }
        else
        {
            int index = 0;
            // index is captured and increases once per item while string.Join enumerates, so
            // properties are numbered from 0.
            var strs = properties.Select(x => $"Prop{index++} = {x}");
            statement = $"new {{ {string.Join(",", strs)} }}";
        }

        return statement;
    }

    /// <summary>
    /// Returns false and leaves the collection unchanged when the parameter is already present,
    /// which is how TryAddRange skips duplicates.
    /// </summary>
    public static bool TryAdd(this ICollection<ParameterExpression> useds, ParameterExpression parameter)
    {
        if (useds.Contains(parameter)) return false;
        useds.Add(parameter);
        return true;
    }

    public static void TryAddRange(this ICollection<ParameterExpression> useds, IEnumerable<ParameterExpression> parameters)
    {
        foreach (var p in parameters)
        {
            useds.TryAdd(p);
        }
    }
}
