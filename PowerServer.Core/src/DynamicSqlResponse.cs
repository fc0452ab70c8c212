/*
 * Carries the outcome of a dynamic SQL request to DynamicSqlStatementResult. That class reads the
 * code, the row count, the primary result and the further results from it to fill the transaction
 * info.
 */
using RalmeLia.Data;
using System.Collections.Generic;

internal class DynamicSqlResponse : ResultBase
{
    private int sqlCode;
    private int rowCount;
    private string sqlId;
    private string statement;
    private DataFormat dataFormat;
    private int startRow;
    private int endRow;
    private bool hasResult;
    private bool isProcedure;
    private bool isMultiple;
    private IDynamicDataSource primaryResult;
    /// <summary>
    /// Starts as an empty list and is never replaced here, so callers can loop over GetResults
    /// without a null check.
    /// </summary>
    private IList<IDynamicDataSource> results = new List<IDynamicDataSource>();

    public void SetDataFormat(DataFormat format) => dataFormat = format;

    /// <summary>
    /// The result's rows, reported with its code.
    /// </summary>
    public int GetDataFormat() => rowCount;

    public int GetResultCode() => sqlCode;

    public void SetResultCode(int code) => sqlCode = code;

    public void SetHasResult(bool value) => hasResult = value;

    public void SetResultCount(int count) => rowCount = count;

    public int GetRowCount() => rowCount;

    /// <summary>
    /// Null until SetPrimaryResult is called, which is why readers use a null-conditional call on
    /// it.
    /// </summary>
    public IDynamicDataSource GetPrimaryResult() => primaryResult;

    public void SetPrimaryResult(IDynamicDataSource result) => primaryResult = result;

    public IList<IDynamicDataSource> GetResults() => results;
}
