/*
 * Turns a database response into the result of a DataWindow update. When the response is a
 * DataFormatResponse, the constructor copies out the buffer, row id, SQL syntax and row counts. On
 * success it also copies the result set, data format and affected row count. The payload sent to
 * the client is a ResultModelNameWrapper, which adds the module or model name to the envelope.
 * ProcedureResponseBody gives the reply's content its shape: result sets, events, errors and
 * stored procedure output parameters.
 */
using System.Text.Json.Serialization;
using PowerServer.Core;
using RalmeLia.Data;

internal sealed class DataWindowResult2 : BaseResult, IDataWindowUpdateResult, IBaseResult
{
    protected override ResultEnvelope CreatePayload() => new ResultModelNameWrapper(this);

    private readonly object? m_ResultSet;

    private readonly DataFormat m_DataFormat;

    private readonly string _sqlSyntax;

    private readonly int _dwBuffer;

    private readonly int _rowId;

    private readonly int _rowsInserted;

    private readonly int _rowsUpdated;

    private readonly int _rowsDeleted;

    /// <summary>
    /// For any other response type, every field keeps its default: null data and SQL syntax, and
    /// zero counts.
    /// </summary>
    public DataWindowResult2(RequestMainDataBase reqData, ResultBase dbResponse) : base(reqData, dbResponse)
    {
        if (dbResponse is DataFormatResponse executeResult)
        {
            if (executeResult.IsSuccess)
            {
                m_ResultSet = executeResult.GetResultSetData();
                m_DataFormat = executeResult.GetDataFormat();
                // The reply's content: the buffers sent back and the child DataWindows' rows, with
                // the UpdateEnd event's counts (inserted, updated, deleted); its rows: those touched.
                Content = new ProcedureResponseBody { Resultsets = m_ResultSet, Event = { ["UpdateEnd"] = new[] { executeResult.GetRowsInserted(), executeResult.GetRowsUpdated(), executeResult.GetRowsDeleted() } } };
                // SQLNRows comes from the response's own affected row count, which is separate
                // from the three event counts.
                transactionInfo.SQLNRows = executeResult.AffectedRowCount;
            }
            // These fields are copied whether or not the update succeeded, so a failed update
            // still reports its buffer, row id and counts.
            _dwBuffer = executeResult.GetDwBuffer();
            _rowId = executeResult.GetRowId();
            _sqlSyntax = executeResult.GetSqlSyntax();
            _rowsDeleted = executeResult.GetRowsDeleted();
            _rowsInserted = executeResult.GetRowsInserted();
            _rowsUpdated = executeResult.GetRowsUpdated();
        }
    }

    public object? Data => m_ResultSet;

    public DataFormat DataFormat => m_DataFormat;

    public string SqlSyntax => _sqlSyntax;

    public int DwBuffer => _dwBuffer;

    public int RowId => _rowId;

    public int RowsInserted => _rowsInserted;

    public int RowsUpdated => _rowsUpdated;

    public int RowsDeleted => _rowsDeleted;

    private sealed class ResultModelNameWrapper : ResultEnvelope
    {
        private readonly string _modeulOrModelName;

        public ResultModelNameWrapper(DataWindowResult2 result) : base(result)
        {
            // The name is read once, when the wrapper is built, and is serialized at order 20.
            _modeulOrModelName = result.GetModuleOrModelName();
        }

        [JsonPropertyOrder(20)]
        public string ModeulOrModelName => _modeulOrModelName;
    }

    private sealed class ProcedureResponseBody
    {
        private object? _resultsets;

        /// <summary>
        /// Event is get-only; the constructor's object initializer adds UpdateEnd to this existing
        /// dictionary rather than replacing it.
        /// </summary>
        private readonly IDictionary<string, object?> _event = new Dictionary<string, object?>();

        private readonly IList<object> _dbError = new List<object>();

        private IList<object?[]> _spOutParams = new List<object?[]>();

        public IDictionary<string, object?> Event => _event;

        public IList<object> DbError => _dbError;

        public object? Resultsets
        {
            get { return _resultsets; }

            set { _resultsets = value; }
        }

        public IList<object?[]> SpOutParams
        {
            get { return _spOutParams; }

            set { _spOutParams = value; }
        }
    }
}
