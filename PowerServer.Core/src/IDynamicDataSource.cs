using System.Collections.Generic;

using RalmeLia.Data;

/// <summary>
/// GetModels takes a start index and a count.
/// </summary>
internal interface IDynamicDataSource
{
    void SetEnabled(bool enabled);

    IList<DynamicModel> GetModels(int start, int count);

    void Clear();

    T GetValue<T>(int index);

    T Find<T>(string name);

    int GetSqlCode();

    int GetSqlNRows();

    /// <summary>
    /// The page of data the client fetches next, in the request's format.
    /// </summary>
    void SetFetchingContent(string content);

    string GetFetchingContent();

    int GetColumnCount();

    string GetColumnsData();

    DataFormat GetDataFormat();
}
