using System.Collections.Generic;
using System.Linq;
using RalmeLia.Data;

/// <summary>
/// The columns of a set of rows, taken from its first row.
/// </summary>
internal static class PropertyMetaCache
{
    public static IReadOnlyList<IPropertyMeta> GetProperties(IEnumerable<DynamicModel> models) => models.FirstOrDefault()?.Properties ?? new List<IPropertyMeta>();
}

/// <summary>
/// The columns of a procedure's result set, as its schema gives them.
/// </summary>
internal static class PropertyMetaReader
{
    public static IReadOnlyList<IPropertyMeta> OperSchemaMeta(IReadOnlyList<IPropertyMeta> schema) => schema ?? new List<IPropertyMeta>();
}
