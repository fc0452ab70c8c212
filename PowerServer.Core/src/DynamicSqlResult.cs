/*
 * Reads a dynamic SQL result from a RequestState and exposes it, with a JSON payload that adds the
 * SQL statement, row count and column count.
 */
using System.Text.Json.Serialization;
using PowerServer.Core;
using RalmeLia.Data;

internal sealed class DynamicSqlResult : DynamicSqlResultBase, IDynamicSqlFormat4Result, IDynamicSqlBaseResult, IBaseResult
{
	protected override ResultEnvelope CreatePayload() => new DynamicSqlDetails(this);

	private readonly int rowCount;
	private readonly string responseData;
	private readonly int columnCount;
	private readonly string columnsData;
	private readonly DataFormat format;

	public DynamicSqlResult(RequestState response) : base(response)
	{
		if (response != null)
		{
			// Fields are read in a fixed order: SQL code, then on success the format, row count,
			// response data, column count, columns data and affected-row total. Changing this
			// order misreads every later field.
			this.transactionInfo.SQLCode = response.GetResultReader().ReadInt32();
			if (response.IsSuccess)
			{
				this.format = response.GetResultReader().ReadDataFormat();
				this.rowCount = response.GetResultReader().ReadInt32();
				this.responseData = response.GetResultReader().ReadString();
				this.columnCount = response.GetResultReader().ReadInt32();
				this.columnsData = response.GetResultReader().ReadString();
				this.transactionInfo.SQLNRows = response.GetResultReader().ReadInt32();
				response.GetResultReader().EndRead();
				return;
			}
			// A failed response overwrites the code just read with -1 and leaves the data fields
			// at their defaults; a null response reads nothing.
			this.transactionInfo.SQLCode = -1;
		}
	}

	public int RowCount => this.rowCount;

	public string ResponseData => this.responseData;

	public int ColumnCount => this.columnCount;

	public string ColumnsData => this.columnsData;

	public DataFormat DataFormat => this.format;

	private sealed class DynamicSqlDetails : ResultEnvelope
	{
		private readonly string sqlStatement;
		private readonly int rowCount;
		private readonly int columnCount;

		public DynamicSqlDetails(DynamicSqlResult result) : base(result)
		{
			this.rowCount = result.RowCount;
			this.columnCount = result.ColumnCount;
			this.sqlStatement = result.GetSqlStatement();
		}

		/// <summary>
		/// Orders 19 to 21 keep these three members in this sequence in the serialized payload.
		/// </summary>
		[JsonPropertyOrder(19)]
		public string SqlStatement => this.sqlStatement;

		[JsonPropertyOrder(20)]
		public int RowCount => this.rowCount;

		[JsonPropertyOrder(21)]
		public int ColumnCount => this.columnCount;
	}
}
