namespace RalmeLia.Data;

/// <summary>
/// One part of a union, built either from raw SQL or from a query builder.
/// </summary>
public interface ISqlUnion
{
    // UnionAll operator
    bool UnionAll { get; set; }

    // raw sql 
    string RawSql { get; }

    // query ModelType
    Type ModelType { get; }

    // SelectName (alias)
    string SelectName { get; }

    // true : raw sql ; false : query builder
    bool IsRawSql { get; }
}
