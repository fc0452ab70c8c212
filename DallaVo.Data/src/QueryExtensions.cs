/*
 * Adds boxed Sum and Average over DataWindow rows when the selector's element type is only known
 * at run time. Each method unwraps a generic return type to its first type argument. It then picks
 * the LINQ overload for that type code and returns the result as object. Nullable forms skip
 * nulls, while non-nullable forms need every selected value to be non-null.
 */
namespace DallaVo.Data;

public static class QueryExtensions
{
    public static object? Sum(this IQueryable<IDwRow> query, Func<IDwRow, object> selector, Type selectorReturnType)
    {
        // Any constructed generic type is treated as nullable and reduced to its first type
        // argument; for example, int? gives Int32.
        var isNullable = selectorReturnType.IsConstructedGenericType;

        var type = isNullable ? selectorReturnType.GetGenericArguments()[0] : selectorReturnType;
        switch (Type.GetTypeCode(type))
        {
            // SByte, Byte and Int16 share the int overload because the values are converted to int.
            case TypeCode.SByte:
            case TypeCode.Byte:
            case TypeCode.Int16:
            case TypeCode.Int32:
                // Convert.ToInt32 accepts any convertible boxed number, and a null is kept as null
                // so Sum skips it; for 1, null, 3 the result is 4.
                if (isNullable)
                    return query.Select(selector).Sum(v => v == null ? (int?)null : Convert.ToInt32(v));
                else
                    return query.Sum(x => Convert.ToInt32(selector(x)));
            // The casts below unbox, so the selector's boxed value must be exactly this type (or
            // null on the nullable path), otherwise an InvalidCastException is thrown.
            case TypeCode.Int64:
                if (isNullable)
                    return query.Sum(x => (long?)selector(x));
                else
                    return query.Sum(x => (long)selector(x));
            case TypeCode.Double:
                if (isNullable)
                    return query.Sum(x => (double?)selector(x));
                else
                    return query.Sum(x => (double)selector(x));
            case TypeCode.Decimal:
                if (isNullable)
                    return query.Sum(x => (decimal?)selector(x));
                else
                    return query.Sum(x => (decimal)selector(x));
            case TypeCode.Single:
                if (isNullable)
                    return query.Sum(x => (float?)selector(x));
                else
                    return query.Sum(x => (float)selector(x));
            // Other type codes, such as String, DateTime or UInt32, have no Sum overload here.
            default:
                throw new ArgumentException($"The parameter type is wrong! " + $"Parameters of type {type} can not be applied to method sum.");
        }
    }
    public static object? Average(this IQueryable<IDwRow> query, Func<IDwRow, object> selector, Type selectorReturnType)
    {
        // Uses the same unwrapping as Sum.
        var isNullable = selectorReturnType.IsConstructedGenericType;

        var type = isNullable ? selectorReturnType.GetGenericArguments()[0] : selectorReturnType;

        switch (Type.GetTypeCode(type))
        {
            case TypeCode.SByte:
            case TypeCode.Byte:
            case TypeCode.Int16:
            // Integer averages are returned as double; for 1, null, 3 as int? the nulls are
            // skipped and the result is 2.0.
            case TypeCode.Int32:
                if (isNullable)
                    return query.Select(selector).Average(v => v == null ? (int?)null : Convert.ToInt32(v));
                else
                    return query.Average(x => Convert.ToInt32(selector(x)));
            // A non-nullable Average over no rows throws InvalidOperationException, while a
            // nullable one returns null.
            case TypeCode.Int64:
                if (isNullable)
                    return query.Average(x => (long?)selector(x));
                else
                    return query.Average(x => (long)selector(x));
            case TypeCode.Double:
                if (isNullable)
                    return query.Average(x => (double?)selector(x));
                else
                    return query.Average(x => (double)selector(x));
            case TypeCode.Decimal:
                if (isNullable)
                    return query.Average(x => (decimal?)selector(x));
                else
                    return query.Average(x => (decimal)selector(x));
            // Single averages stay float rather than widening to double.
            case TypeCode.Single:
                if (isNullable)
                    return query.Average(x => (float?)selector(x));
                else
                    return query.Average(x => (float)selector(x));
            // Other type codes, such as String, DateTime or UInt32, have no Average overload here.
            default:
                throw new ArgumentException($"The parameter type is wrong! " + $"Parameters of type {type} can not be applied to method average.");
        }
    }
}
