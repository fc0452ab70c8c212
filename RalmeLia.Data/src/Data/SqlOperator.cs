/*
 * Internal operator set that holds every SqlBinaryOperator member and adds Between, NotBetween,
 * Exists and NotExists after NotIn. Those four shift each ALL and ANY member up by four, so
 * LessThanOrEqualsAny is 27 here but 23 in SqlBinaryOperator.
 */
namespace RalmeLia.Data
{
    internal enum SqlOperator
    {
        Equals,
        NotEquals,
        LessThan,
        LessThanOrEquals,
        GreaterThan,
        GreaterThanOrEquals,
        Like,
        NotLike,
        Is,
        IsNot,
        In,
        NotIn,
        Between,
        NotBetween,
        Exists,
        NotExists,
        EqualsAll,
        NotEqualsAll,
        GreaterThanAll,
        GreaterThanOrEqualsAll,
        LessThanAll,
        LessThanOrEqualsAll,
        EqualsAny,
        NotEqualsAny,
        GreaterThanAny,
        GreaterThanOrEqualsAny,
        LessThanAny,
        LessThanOrEqualsAny
    }
}
