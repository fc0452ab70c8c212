/*
 * Carries one generated CRUD statement with its parameter collections; the non-nullable properties
 * start as null! and must be assigned before they are read.
 */
using System.Collections.Generic;

namespace RalmeLia.Data;

internal class PbCrudSqlInfo
{
    public string? PbSqlStatement { get; set; }

    public string SqlStatement { get; set; } = null!;

    public IReadOnlyList<IAdoDbParameter> BoundParameters { get; set; } = null!;

    public IReadOnlyDictionary<string, IAdoDbParameter> SqlParameters { get; set; } = null!;

    public IReadOnlyList<IAdoDbParameter> PlaceholderParameters { get; set; } = null!;
}
