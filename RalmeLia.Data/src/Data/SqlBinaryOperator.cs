/*
 * Public comparison operators between a condition's left and right sides. Up to NotIn the members
 * match SqlOperator one for one. SqlOperator then inserts Between, NotBetween, Exists and
 * NotExists, so an integer cast from this enum pairs EqualsAll (12) with Between. Converting the
 * ALL and ANY members therefore needs a mapping by name.
 */
namespace RalmeLia.Data
{
    public enum SqlBinaryOperator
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
