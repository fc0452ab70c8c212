namespace RalmeLia.Data;

/// <summary>
/// One item of the select list.
/// </summary>
public interface ISqlSelect
{
    // with alias decorated
    string SelectName { get; }

    // The raw form of the query string (no alias)
    string RawSelect { get; set; }
}
