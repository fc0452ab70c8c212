/*
 * Turns a data-window reselect reply from the data layer into a result object. The base
 * constructor fills the request and transaction fields first, then this constructor copies row,
 * column, buffer and SQL details when the reply is a DataQueryState. CreatePayload feeds the base
 * CreateResponse and GetLogInfo with a ReportPayload, which adds the module or model name and the
 * report flag to the envelope. The nested DataEventArgs pairs a data string with a DbErrorInfo
 * holding a list of error objects.
 */
using RalmeLia.Data;
using System.Text.Json.Serialization;
using System.Text.Json;
using DallaVo.Data;
using PowerServer.Core;

/// <inheritdoc cref="IDataWindowReselectRowResult"/>
internal sealed partial class DataWindowReselectResult : BaseResult, IDataWindowReselectRowResult
{
	protected override ResultEnvelope CreatePayload() => new ReportPayload(this);

	private readonly int _rowCount = 0;
	private readonly string _data = "-1";
	private readonly DataFormat _format;
	private readonly int _columnCount = 0;
	private readonly string _columns = string.Empty;
	private readonly string _retrieveId;
	private readonly bool _isReport;
	private readonly string _sqlSyntax;
	private readonly int _tableCount = 0;
	private readonly int _sqlDbCode;
	private readonly string? _sqlErrText;
	private readonly int _rowId;
	private readonly DwBuffer? _buffer;

	public DataWindowReselectResult(RequestMainDataBase reqData, ResultBase? dbResponse)
		: base(reqData, dbResponse)
	{
		// Any other reply type, or null, leaves every field below at its default.
		if (dbResponse is DataQueryState dataResult)
		{
			if (dataResult.IsSuccess)
			{
				// Row, column and table figures are read only on success; a failed query keeps
				// Data at "-1" and the counts at 0.
				_rowCount = dataResult.GetRowsCount();
				// A null from GetData on success becomes an empty string, so only a failed or
				// non-DataQueryState reply gives "-1".
				_data = dataResult.GetData() ?? string.Empty;
				_columnCount = dataResult.GetColumnsCount();
				_columns = dataResult.GetColumns() ?? string.Empty;
				_tableCount = dataResult.GetTableCount();
			}

			// These are copied whether or not the query succeeded, so a failed reselect still
			// carries its row id, format, SQL syntax and error text.
			_buffer = dataResult.GetBuffer();
			_rowId = dataResult.GetRowId();
			_format = dataResult.GetFormat();
			_sqlSyntax = dataResult.GetSqlSyntax()!;
			_sqlDbCode = dataResult.SqlDbCode;
			_sqlErrText = dataResult.SqlErrText;
		}
	}

	/// <inheritdoc/>
	public int RowCount => _rowCount;

	/// <inheritdoc/>
	public string Data => _data;

	/// <inheritdoc/>
	public DataFormat DataFormat => _format;

	/// <inheritdoc/>
	public int ColumnCount => _columnCount;

	/// <inheritdoc/>
	public string Columns => _columns;

	/// <inheritdoc/>
	public string? RetrieveId => _retrieveId;

	/// <inheritdoc/>
	public bool IsReport => _isReport;

	/// <inheritdoc/>
	public string? SqlSyntax => _sqlSyntax;

	/// <inheritdoc/>
	public int TableCount => _tableCount;

	/// <inheritdoc/>
	public int SqlDbCode => _sqlDbCode;

	/// <inheritdoc/>
	public string? SqlErrText => _sqlErrText;

	private int RowID => _rowId;

	private DwBuffer? DwBuffer => _buffer;

	private sealed class DbErrorInfo
	{
		private IList<object>? _dbError;

		public IList<object>? DbError
		{
			get => _dbError;
			set => _dbError = value;
		}
	}

	private sealed class ReportPayload : ResultEnvelope
	{
		private readonly string? _moduleOrModelName;
		private readonly bool _isReport;
		public ReportPayload(DataWindowReselectResult result) :
			base(result)
		{
			_isReport = result.IsReport;
			_moduleOrModelName = result.GetModuleOrModelName();
		}

		[JsonPropertyOrder(20)]
		public string? ModuleOrModelName => _moduleOrModelName;

		[JsonPropertyOrder(20)]
		public bool IsReport => _isReport;
	}

	private sealed class DataEventArgs
	{
		private readonly DbErrorInfo _eventData;
		private readonly string _data;

		public DataEventArgs(string data, DbErrorInfo eventData)
		{
			_data = data;
			_eventData = eventData;
		}

		public DbErrorInfo Event => _eventData;

		[JsonConverter(typeof(RawStringJsonConverter))]
		public string Data => _data;
	}
}
