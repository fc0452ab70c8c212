/*
 * Values are implicit from 0, so an unset operator reads as Like.
 */
namespace PowerServer.Core;

public enum FilterOperator
{
    Like,
    Unlike,
    Equals,
    NotEquals,
    Greater,
    Less
}
