/*
 * Chooses UNION, which in SQL drops duplicate rows, or UNION ALL, which keeps them.
 */
namespace RalmeLia.Data
{
    public enum SqlUnionType
    {
        Union,
        UnionAll,
    }
}
