/*
 * Evaluates binary operators on loosely typed operands, each passed as a value plus a declared
 * Type. Most operators hand a dynamic lambda to Worker, which lets the shared synchronizer adjust
 * both pairs before the operator is bound at run time to the values' actual types. The comparison
 * operators go through StringWorker, which compares text with string.Compare when both sides are
 * strings and otherwise falls back to the same synchronize-then-apply path. The returned
 * TypeValuePair carries either the synchronized left type or a fixed double or bool.
 */
using System;

namespace RalmeLia.Expressions;

internal class ObjectOperator
{
    /// <summary>
    /// A single instance, created once by the static constructor, is shared by every operator call.
    /// </summary>
    private static readonly TypeValueSynchronizer _synchronizer;

    static ObjectOperator()
    {
        _synchronizer = new TypeValueSynchronizer();
    }

    public static TypeValuePair Add(object left, Type leftType, object right, Type rightType)
    {
        // The lambda's parameters are dynamic, so + is resolved at run time from the values'
        // actual types and can mean numeric addition or string concatenation; an unsupported
        // pairing throws a runtime binder exception.
        return Worker(left, leftType, right, rightType, (dynamic x, dynamic y) => x + y);
    }

    public static TypeValuePair Subtract(object left, Type leftType, object right, Type rightType)
    {
        return Worker(left, leftType, right, rightType, (dynamic x, dynamic y) => x - y);
    }

    public static TypeValuePair Multiply(object left, Type leftType, object right, Type rightType)
    {
        return Worker(left, leftType, right, rightType, (dynamic x, dynamic y) => x * y);
    }

    public static TypeValuePair Division(object left, Type leftType, object right, Type rightType)
    {
        // For integer operands the dynamic / truncates, so 7 and 2 give 3, and an integer zero
        // divisor throws.
        return Worker(left, leftType, right, rightType, (dynamic x, dynamic y) => x / y);
    }

    public static TypeValuePair Modulus(object left, Type leftType, object right, Type rightType)
    {
        return Worker(left, leftType, right, rightType, (dynamic x, dynamic y) => x % y);
    }

    public static TypeValuePair Caret(object left, Type leftType, object right, Type rightType)
    {
        // Math.Pow takes doubles, so the operands bind through conversion to double and the result
        // is relabelled double whatever type synchronization chose; for example, 2 and 10 give
        // 1024.0.
        return new TypeValuePair(Worker(left, leftType, right, rightType, (dynamic x, dynamic y) => Math.Pow(x, y)).Value, typeof(double));
    }

    public static TypeValuePair OrElse(object left, Type leftType, object right, Type rightType)
    {
        // Both operands are already evaluated when the lambda runs, so nothing short-circuits
        // here; the type is forced to bool because Worker reports the left type.
        return new TypeValuePair(Worker(left, leftType, right, rightType, (dynamic x, dynamic y) => x || y).Value, typeof(bool));
    }

    public static TypeValuePair AndAlso(object left, Type leftType, object right, Type rightType)
    {
        return new TypeValuePair(Worker(left, leftType, right, rightType, (dynamic x, dynamic y) => x && y).Value, typeof(bool));
    }

    public static TypeValuePair And(object left, Type leftType, object right, Type rightType)
    {
        // With bool operands & is logical and with integers it is bitwise; the result keeps the
        // synchronized left type.
        return Worker(left, leftType, right, rightType, (dynamic x, dynamic y) => x & y);
    }

    public static TypeValuePair Or(object left, Type leftType, object right, Type rightType)
    {
        return Worker(left, leftType, right, rightType, (dynamic x, dynamic y) => x | y);
    }

    public static TypeValuePair Equal(object left, Type leftType, object right, Type rightType)
    {
        return new TypeValuePair(Worker(left, leftType, right, rightType, (dynamic x, dynamic y) => x == y).Value, typeof(bool));
    }

    public static TypeValuePair NotEqual(object left, Type leftType, object right, Type rightType)
    {
        return new TypeValuePair(Worker(left, leftType, right, rightType, (dynamic x, dynamic y) => x != y).Value, typeof(bool));
    }

    public static TypeValuePair LessThan(object left, Type leftType, object right, Type rightType)
    {
        // The int lambda maps a string.Compare result onto this operator and is used only when
        // both sides end up as strings; the dynamic lambda serves every other case.
        return new TypeValuePair(StringWorker(left, leftType, right, rightType, x => x < 0, (dynamic x, dynamic y) => x < y), typeof(bool));
    }

    public static TypeValuePair GreaterThan(object left, Type leftType, object right, Type rightType)
    {
        return new TypeValuePair(StringWorker(left, leftType, right, rightType, x => x > 0, (dynamic x, dynamic y) => x > y), typeof(bool));
    }

    public static TypeValuePair LessThanOrEqual(object left, Type leftType, object right, Type rightType)
    {
        return new TypeValuePair(StringWorker(left, leftType, right, rightType, x => x <= 0, (dynamic x, dynamic y) => x <= y), typeof(bool));
    }

    public static TypeValuePair GreaterThanOrEqual(object left, Type leftType, object right, Type rightType)
    {
        return new TypeValuePair(StringWorker(left, leftType, right, rightType, x => x >= 0, (dynamic x, dynamic y) => x >= y), typeof(bool));
    }

    private static TypeValuePair Worker(object left, Type leftType, object right, Type rightType, Func<object, object, object> func)
    {
        var leftPair  = new TypeValuePair(left, leftType);
        var rightPair = new TypeValuePair(right, rightType);

        // Both pairs are passed by reference, so the values given to func and the Type of the
        // result come from the synchronized pairs, not from the original arguments.
        _synchronizer.SynchronizeType(ref leftPair, ref rightPair, false, null);

        return new TypeValuePair(func(leftPair.Value, rightPair.Value), leftPair.Type);
    }

    private static object StringWorker(object left, Type leftType, object right, Type rightType, Func<int, bool> comparer, Func<object, object, object> func)
    {
        var  leftPair  = new TypeValuePair(left, leftType);
        var  rightPair = new TypeValuePair(right, rightType);
        // The first attempt uses the raw pairs, so two strings are compared as text without going
        // through the synchronizer.
        bool isString  = NonSynchronizeWork(leftPair, rightPair, out object value);

        if (!isString)
        {
            // The string test is repeated after synchronization in case it produced string
            // operands; only then does the dynamic operator run.
            _synchronizer.SynchronizeType(ref leftPair, ref rightPair, false, null);
            isString = NonSynchronizeWork(leftPair, rightPair, out value);
            if (!isString)
            {
                return func(leftPair.Value, rightPair.Value);
            }
        }

        return value;

        bool NonSynchronizeWork(TypeValuePair leftPair, TypeValuePair rightPair, out object value)
        {
            // A side counts as text if its declared Type or its runtime value is string, so a null
            // value declared as string still qualifies.
            if (leftPair.Type == typeof(string) || leftPair.Value is string)
            {
                if (rightPair.Type == typeof(string) || rightPair.Value is string)
                {
                    object x = leftPair.Value;
                    object y = rightPair.Value;

                    // ToString is applied only to a side that is not already string; a null value
                    // stays null, and string.Compare sorts null before any string.
                    if (leftPair.Type != typeof(string) && x is not string)
                    {
                        x = x?.ToString();
                    }

                    if (rightPair.Type != typeof(string) && y is not string)
                    {
                        y = y?.ToString();
                    }

                    // Only the sign of the result matters: "apple" against "banana" gives a
                    // negative number, which LessThan's comparer turns into true.
                    int comparisonResult = string.Compare((string) x, (string) y);
                    value = comparer(comparisonResult);
                    return true;
                }
            }

            // When the two sides are not both strings, value is cleared to satisfy the out
            // parameter, and the caller takes the other path.
            value = null;
            return false;
        }
    }
}
