/*
 * Brings two operand nodes to a common type before a binary operation, rewriting them through
 * GetType, Convert and ToString, which subclasses implement for their node kind. SynchronizeType
 * first applies statement types recorded in the options to object-typed operands. A string on
 * either side then takes precedence, and otherwise GetPriorityType picks the common type. A
 * TypeMatchException is thrown where no common type is allowed.
 */
using RalmeLia.Commons;

namespace RalmeLia.Expressions;

internal abstract class TypeSynchronizer<T>
{
    protected abstract Type GetType(T node);
    protected abstract T Convert(T node, Type type);

    protected abstract T ToString(T node);

    /// <summary>
    /// 타입을 서로 일치시켜주는 역할을 수행합니다.
    /// <para>또한 이를 위해 Expression을 수정합니다.</para>
    /// </summary>
    /// <param name="left">좌항 Expression</param>
    /// <param name="right">우항 Expression</param>
    public void SynchronizeType(ref T left, ref T right, bool isStrict = false, ParserOptions<T>? options = null)
    {
        var leftType = GetType(left);
        var rightType = GetType(right);

        // 구문이 구해진 타입이 있는 경우 타입 캐스팅
        if (leftType == typeof(object) && options != null && options.StatementTypes.TryGetValue(left!, out var type))
        {
            leftType = type;
            left = Convert(left, type);
        }
        if (rightType == typeof(object) && options != null && options.StatementTypes.TryGetValue(right!, out type))
        {
            rightType = type;
            right = Convert(right, type);
        }

        // 타입이 다른 경우 타입 일치시킴
        if (leftType != rightType)
        {
            // String 형변환 우선
            if (leftType == typeof(string))
            {
                // In strict mode a string pairs only with char or object. For example, string with
                // int throws, while non-strict mode turns the int side into a string.
                if (isStrict && rightType != typeof(char) && rightType != typeof(object))
                {
                    throw new TypeMatchException(leftType, rightType);
                }
                right = ToString(right);
            }
            else if (rightType == typeof(string))
            {
                if (isStrict && leftType != typeof(char) && leftType != typeof(object))
                {
                    throw new TypeMatchException(leftType, rightType);
                }
                left = ToString(left);
            }
            else
            {
                // Neither side is a string, so the common type comes from the type ranking.
                var resultType = GetPriorityType(leftType, rightType, isStrict);

                if (resultType == null)
                {
                    throw new TypeMatchException(leftType, rightType);
                }

                // Only the side whose type differs from the result is converted. For example, int
                // and double give double, and only the int side is converted.
                if (resultType != leftType)
                {
                    left = Convert(left, resultType);
                }
                if (resultType != rightType)
                {
                    right = Convert(right, resultType);
                }
            }
        }
    }

    protected Type? GetPriorityType(Type left, Type right, bool isStrict)
    {
        // A nullable on either side makes the result nullable. For example, int? with double gives
        // double?.
        var nullable = false;

        if (left.IsNullable())
        {
            nullable = true;
            left = Nullable.GetUnderlyingType(left)!;
        }
        if (right.IsNullable())
        {
            nullable = true;
            right = Nullable.GetUnderlyingType(right)!;
        }

        var leftType = Type.GetTypeCode(left);
        var rightType = Type.GetTypeCode(right);

        // 우항: 기본값
        if (leftType >= TypeCode.SByte && leftType <= TypeCode.UInt64 && rightType >= TypeCode.Single && rightType <= TypeCode.Decimal)
        {
            // An integral left with a float, double or decimal right takes the right type. For
            // example, long with decimal gives decimal.
            return GetReturnType(right, nullable);
        }

        // 좌항: 기본값
        if (rightType >= TypeCode.SByte && rightType <= TypeCode.UInt64 && leftType >= TypeCode.Single && leftType <= TypeCode.Decimal)
        {
            return GetReturnType(left, nullable);
        }

        if (rightType == TypeCode.Boolean && leftType is >= TypeCode.SByte and <= TypeCode.Decimal)
        {
            // A bool paired with any numeric type takes the numeric type.
            return GetReturnType(left, nullable);
        }

        if (leftType == TypeCode.Boolean && rightType is >= TypeCode.SByte and <= TypeCode.Decimal)
        {
            return GetReturnType(right, nullable);
        }

        // 정해진 타입인 경우
        if (leftType is >= TypeCode.SByte and <= TypeCode.Decimal && rightType is >= TypeCode.SByte and <= TypeCode.Decimal)
        {
            // Two numeric types take the higher TypeCode. For example, Int32 (9) with Int64 (11)
            // gives long, and Int32 with UInt32 (10) gives uint.
            return leftType >= rightType ? GetReturnType(left, nullable) : GetReturnType(right, nullable);
        }

        if (leftType == TypeCode.Object)
        {
            // An object side yields to the other operand's type.
            return GetReturnType(right, nullable);
        }

        if (rightType == TypeCode.Object)
        {
            return GetReturnType(left, nullable);
        }

        if (isStrict)
        {
            // Strict mode rejects every remaining pair, and the null makes the caller throw.
            return null;
        }

        // Non-strict mode takes the higher TypeCode. For example, DateTime (16) with Boolean (3)
        // gives DateTime.
        return leftType >= rightType ? GetReturnType(left, nullable) : GetReturnType(right, nullable);
    }

    private static Type GetReturnType(Type type, bool nullable)
    {
        // For example, int with nullable set gives Nullable<int>.
        return nullable ? typeof(Nullable<>).MakeGenericType(type) : type;
    }
}
