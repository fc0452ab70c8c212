/*
 * Provides expression-tree lambdas, one per operator, that each call the matching ObjectOperator
 * method with both values and both types and return its Value as object. Because they are
 * expression trees rather than delegates, they can be placed inside other expressions. Check
 * decides when an operand pair falls in the object-typed cases these wrappers take: either side
 * statically typed object and the other side object, string or a value type.
 */
using System;
using System.Linq.Expressions;

namespace RalmeLia.Expressions
{
    internal class WrapShellOperator
    {
        /// <summary>
        /// Each property is expression-bodied, so every read builds a new lambda expression. The
        /// parameter order is left value, left type, right value, right type.
        /// </summary>
        public static Expression<Func<object, Type, object, Type, object>> Add => (left, leftType, right, rightType)
               => ObjectOperator.Add(left, leftType, right, rightType).Value;

        public static Expression<Func<object, Type, object, Type, object>> Subtract => (left, leftType, right, rightType)
                           => ObjectOperator.Subtract(left, leftType, right, rightType).Value;

        public static Expression<Func<object, Type, object, Type, object>> Multiply => (left, leftType, right, rightType)
                           => ObjectOperator.Multiply(left, leftType, right, rightType).Value;

        public static Expression<Func<object, Type, object, Type, object>> Division => (left, leftType, right, rightType)
                           => ObjectOperator.Division(left, leftType, right, rightType).Value;

        public static Expression<Func<object, Type, object, Type, object>> Modulus => (left, leftType, right, rightType)
                           => ObjectOperator.Modulus(left, leftType, right, rightType).Value;

        public static Expression<Func<object, Type, object, Type, object>> Caret => (left, leftType, right, rightType)
                           => ObjectOperator.Caret(left, leftType, right, rightType).Value;

        public static Expression<Func<object, Type, object, Type, object>> OrElse => (left, leftType, right, rightType)
                           => ObjectOperator.OrElse(left, leftType, right, rightType).Value;

        public static Expression<Func<object, Type, object, Type, object>> AndAlso => (left, leftType, right, rightType)
                           => ObjectOperator.AndAlso(left, leftType, right, rightType).Value;

        public static Expression<Func<object, Type, object, Type, object>> And => (left, leftType, right, rightType)
                           => ObjectOperator.And(left, leftType, right, rightType).Value;

        public static Expression<Func<object, Type, object, Type, object>> Or => (left, leftType, right, rightType)
                           => ObjectOperator.Or(left, leftType, right, rightType).Value;

        public static Expression<Func<object, Type, object, Type, object>> Equal => (left, leftType, right, rightType)
                   => ObjectOperator.Equal(left, leftType, right, rightType).Value;

        public static Expression<Func<object, Type, object, Type, object>> NotEqual => (left, leftType, right, rightType)
                   => ObjectOperator.NotEqual(left, leftType, right, rightType).Value;

        public static Expression<Func<object, Type, object, Type, object>> LessThan => (left, leftType, right, rightType)
                           => ObjectOperator.LessThan(left, leftType, right, rightType).Value;

        public static Expression<Func<object, Type, object, Type, object>> GreaterThan => (left, leftType, right, rightType)
                   => ObjectOperator.GreaterThan(left, leftType, right, rightType).Value;

        public static Expression<Func<object, Type, object, Type, object>> LessThanOrEqual => (left, leftType, right, rightType)
                   => ObjectOperator.LessThanOrEqual(left, leftType, right, rightType).Value;

        public static Expression<Func<object, Type, object, Type, object>> GreaterThanOrEqual => (left, leftType, right, rightType)
                   => ObjectOperator.GreaterThanOrEqual(left, leftType, right, rightType).Value;

        /// <summary>
        /// Each line pairs two tests with &amp;&amp; and joins them with ||. For example, (object,
        /// int) returns true because int is a value type, (object, string) returns true, (string,
        /// string) returns false because neither side is object, and (object, a class type other
        /// than string) returns false.
        /// </summary>
        public static bool Check(Expression left, Expression right)
        {
            return left.Type == typeof(object) && right.Type == typeof(object)
                || left.Type == typeof(object) && right.Type == typeof(string)
                || right.Type == typeof(object) && left.Type == typeof(string)
                || left.Type == typeof(object) && right.Type.IsValueType
                ||right.Type == typeof(object) && left.Type.IsValueType;
        }
    }
}
