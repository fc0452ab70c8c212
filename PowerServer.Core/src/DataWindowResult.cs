using System.Collections.Generic;
using System.Text.Json.Serialization;
using PowerServer.Core;

/// <summary>
/// One DataWindow of a retrieve: its rows and columns, or the error it failed with.
/// </summary>
internal sealed class DataWindowResult : IDataWindowCompositeResult
{
    private readonly DynamicQueryState _state;
    private readonly int _retrieveOrder;
    private readonly string _retrieveId;
    private readonly bool _isReport;

    public DataWindowResult(DynamicQueryState state, int retrieveOrder, string retrieveId, bool isReport)
    {
        _state = state;
        _retrieveOrder = retrieveOrder;
        _retrieveId = retrieveId;
        _isReport = isReport;
    }

    public int RetrieveOrder => _retrieveOrder;

    public string RetrieveId => _retrieveId;

    public bool IsReport => _isReport;

    public string Data => _state.IsSuccess ? _state.GetData() : null;

    public string Columns => _state.IsSuccess ? _state.GetSchema() : null;

    public int DwSqlDbCode => _state.IsSuccess ? 0 : _state.SqlDbCode != 0 ? _state.SqlDbCode : -1;

    public string DwSqlErrText => _state.IsSuccess ? null : _state.SqlErrText ?? _state.FailedException?.Message;

    [JsonIgnore]
    public int AffectedRows => _state.GetRowCount();

    /// <summary>
    /// Retrieve id, row count, data format, SQL code, database code, the failed statement and its
    /// arguments, in these positions.
    /// </summary>
    public IList<object> Properties => new List<object>
    {
        _retrieveId,
        _state.GetRowCount(),
        (int)_state.GetDataFormat(),
        _state.IsSuccess ? 0 : -1,
        DwSqlDbCode,
        _state.GetName(),
        _state.ErrorSql,
        _state.ErrorArguments,
    };
}
