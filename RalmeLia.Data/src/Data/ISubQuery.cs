/*
 * Describes a named subquery given either as raw SQL text or by a model type and a select name;
 * IsRawSql tells which.
 */
namespace RalmeLia.Data
{
    using System;
    public interface ISubQuery
    {
        string Name { get; }
        string RawSql { get; }
        Type ModelType { get; }
        string SelectName { get; }
        bool IsRawSql { get; }
    }
}
