/*
 * Builds the result of a dynamic select from a StatementResponse by reading its response reader
 * field by field. It exposes the row count, response data, column count and column text. Its JSON
 * payload, SqlSelectDetail, adds only the SQL statement, row count and column count to the common
 * envelope fields.
 */
using System.Text.Json.Serialization;
using RalmeLia.Data;
using PowerServer.Core;

internal sealed class DynamicSqlSelectResult : DynamicSqlResultBase, IDynamicSqlFormat3Result, IDynamicSqlBaseResult, IBaseResult
{
    protected override ResultEnvelope CreatePayload() => new SqlSelectDetail(this);

    private readonly int rowCount;
    private readonly string responseData;
    private readonly int columnCount;
    private readonly string columnsData;
    private readonly DataFormat dataFormat;
    public DynamicSqlSelectResult(StatementResponse response)
        : base(response)
    {
        // With a null response every field keeps its default and the SQL code is not touched here.
        if (response != null)
        {
            // The SQL code is read first, on success and failure alike; the other values are read
            // only on success, in this fixed order, before Complete.
            base.transactionInfo.SQLCode = response.GetResponseReader().ReadInt32();
            if (response.IsSuccess)
            {
                this.dataFormat = response.GetResponseReader().ReadDataFormat();
                this.rowCount = response.GetResponseReader().ReadCount();
                this.responseData = response.GetResponseReader().ReadText();
                this.columnCount = response.GetResponseReader().ReadInt32();
                this.columnsData = response.GetResponseReader().ReadColumnText();
                base.transactionInfo.SQLNRows = response.GetResponseReader().ReadCount();
                response.GetResponseReader().Complete();
            }
            else
            {
                // A failed response overwrites the code just read with -1.
                base.transactionInfo.SQLCode = -1;
            }
        }
    }
    public int RowCount
    {
        get { return this.rowCount; }
    }
    public string ResponseData
    {
        get { return this.responseData; }
    }
    public int ColumnCount
    {
        get { return this.columnCount; }
    }
    public string ColumnsData
    {
        get { return this.columnsData; }
    }
    private DataFormat DataFormat
    {
        get { return this.dataFormat; }
    }
    #region Private Class
    private sealed class SqlSelectDetail : ResultEnvelope
    {
        private readonly string sqlStatement;
        private readonly int rowCount;
        private readonly int columnCount;
        public SqlSelectDetail(DynamicSqlSelectResult result)
            : base(result)
        {
            this.rowCount = result.RowCount;
            this.columnCount = result.ColumnCount;
            this.sqlStatement = result.GetSqlStatement();
        }
        /// <summary>
        /// Order values 19 to 21 put these after the envelope's unordered properties and before
        /// ErrorCode (99) and ErrorMessage (100).
        /// </summary>
        [JsonPropertyOrder(19)]
        public string SqlStatement
        {
            get { return this.sqlStatement; }
        }
        [JsonPropertyOrder(20)]
        public int RowCount
        {
            get { return this.rowCount; }
        }
        [JsonPropertyOrder(21)]
        public int ColumnCount
        {
            get { return this.columnCount; }
        }

    }
    #endregion
}
