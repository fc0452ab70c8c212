/*
 * Join kinds: plain join, inner, left, right and full.
 */
namespace RalmeLia.Data
{
    public enum SqlJoinType
    {
        Join,
        Inner,
        Left,
        Right,
        Full
    }
}
