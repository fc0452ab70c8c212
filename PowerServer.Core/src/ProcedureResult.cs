/*
 * Turns a procedure call's outcome into a reply, copying result data into read-only properties and
 * setting SQLCode and SQLNRows on the transaction info. The first constructor takes one result, or
 * the first item of a ChildItems, and acts only when it is a DynamicModelReader. On success it
 * copies the data set, outputs, return value and counts and builds the JSON content; on failure it
 * sets SQLCode to -1. The second constructor keeps every item of a ChildItems and totals their
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

using PowerServer.Core;

using RalmeLia.Data;

internal sealed class ProcedureResult : BaseResult, IRpcProcedureResultSet, IBaseResult
{
    protected override ResultEnvelope CreatePayload() => new RowCountView(this);

    private readonly object _returnValue;
    private readonly string _outputData;
    private readonly string _resultSetData;
    private readonly DataFormat _dataFormat;
    private readonly int _columnsCount;
    private readonly string _columnsData;
    private readonly int _rowCount;
    private IList<ResultBase> _multiResults;

    public ProcedureResult(RequestMainDataBase requestMainData, ResultBase result) : base(requestMainData, result)
    {
        // Strings start empty, so the properties are not null when the result is no reader or the
        // call failed.
        _returnValue = String.Empty;
        _outputData = String.Empty;
        _resultSetData = String.Empty;
        _columnsData = String.Empty;

        // A ChildItems with no results gives null here, which fails the pattern and leaves SQLCode
        // untouched and Content unset.
        if ((result is ChildItems items ? items.Results.FirstOrDefault() : result) is DynamicModelReader rpcResult)
        {
            transactionInfo.SQLCode = rpcResult.RpcSqlCode;

            if (rpcResult.IsSuccess)
            {
                _resultSetData = rpcResult.DataSet;
                _outputData = rpcResult.OutputData;
                _dataFormat = rpcResult.DataFormat;
                _returnValue = rpcResult.ReturnValue;
                _columnsCount = rpcResult.ColumnCount;
                _columnsData = rpcResult.ColumnsData;
                _rowCount = rpcResult.RowData;
                transactionInfo.SQLNRows = rpcResult.RowData;

                // Values are copied into the fields before EmptyValues is called on the reader.
                // Example: a return value of 42 serializes to 42 and the text ok to "ok", while a
                // null one passes the data set string through.
                rpcResult.EmptyValues();
                // The reply's content, as JSON: the return value (a function's, which the database
                // returns as its result, when the call has no return parameter) and the outputs.
                Content = new MultiContentResult { ReturnValue = _returnValue is null ? _resultSetData : System.Text.Json.JsonSerializer.Serialize(_returnValue), OutputData = _outputData };
            }
            else
            {
                // This replaces the reader's own code set just above.
                transactionInfo.SQLCode = -1;
            }
        }
    }

    public ProcedureResult(RequestMainDataBase requestMainData, ChildItems multiBaseResult) : base(requestMainData, multiBaseResult)
    {
        _returnValue = String.Empty;
        _outputData = String.Empty;
        _resultSetData = String.Empty;
        _columnsData = String.Empty;

        if (multiBaseResult is not null)
        {
            // Kept even when the batch failed.
            MultiResults = multiBaseResult.Results;
            // Only SQLCode and SQLNRows are filled in this constructor; RowCount stays 0, so the
            // payload's SqlNRows is 0 here.
            if (multiBaseResult.IsSuccess)
            {
                // Every item must be a DynamicModelReader, or the cast throws InvalidCastException. SQLCode
                // ends up as the last item's code, and SQLNRows is the sum of all rows, for
                // example 3 + 5 gives 8.
                foreach (DynamicModelReader item in MultiResults)
                {
                    transactionInfo.SQLCode = item.RpcSqlCode;
                    transactionInfo.SQLNRows += item.RowData;
                }
            }
            else
            {
                transactionInfo.SQLCode = -1;
            }
        }
    }

    public object ReturnValue => _returnValue;

    public string OutputData => _outputData;

    public string ResultSetData => _resultSetData;

    public DataFormat DataFormat => _dataFormat;

    public int ColumnCount => _columnsCount;

    public string ColumnsData => _columnsData;

    public int RowCount => _rowCount;

    public IList<ResultBase> MultiResults { get => _multiResults; set => _multiResults = value; }

    private sealed class RowCountView : ResultEnvelope
    {
        public RowCountView(ProcedureResult result) : base(result)
        {
            SqlNRows = result.RowCount;
        }

        public int SqlNRows { get; }
    }

    private sealed class MultiContentResult : IRpcMultiContentResult
    {
        private string _returnValue;
        
        [JsonConverter(typeof(RawStringJsonConverter))]
        public string ReturnValue { get => _returnValue; set => _returnValue = value; }

        /// <summary>
        /// Starts as ApplicationContants.EmptyJson, so content built without output data still has
        /// a value for outparams.
        /// </summary>
        private string _outputData = ApplicationContants.EmptyJson;
        
        [JsonPropertyName("outparams")]
        [JsonConverter(typeof(RawStringJsonConverter))]
        public string OutputData { get => _outputData; set => _outputData = value; }
    }
}
