using System.Collections.Generic;
using System.Text.Json.Serialization;
using PowerServer.Core;

/// <summary>
/// The reply to a SQL preview: the rows each statement affected and the values it returned.
/// </summary>
internal sealed class SqlPreviewResult : BaseResult, ISqlPreviewResult
{
    /// <summary>
    /// Empty by default, so Content holds lists even when the result failed.
    /// </summary>
    private readonly IList<int> _counts = new List<int>();
    private readonly IList<object> _outputValues = new List<object>();

    protected override ResultEnvelope CreatePayload() => new SqlPreviewPayload(this);

    public SqlPreviewResult(RequestMainDataBase reqData, ResultBase result) : base(reqData, result)
    {
        // Only a successful IntegerListHolder supplies counts; otherwise SQLNRows is left as it
        // was. For example, counts 3, 0 and 2 give SQLNRows 5.
        if (result is IntegerListHolder holder && holder.IsSuccess)
        {
            _counts = holder.GetCounts();
            _outputValues = holder.GetOutputValues();
            var total = 0;
            foreach (var count in _counts)
            {
                total += count;
            }
            transactionInfo.SQLNRows = total;
        }
        Content = new Dictionary<string, object> { ["counts"] = _counts, ["values"] = _outputValues };
    }

    public IList<int> Counts => _counts;

    private sealed class SqlPreviewPayload : ResultEnvelope
    {
        public SqlPreviewPayload(SqlPreviewResult result) : base(result)
        {
            Counts = result.Counts;
        }

        /// <summary>
        /// Counts come early in the payload JSON, at order 20.
        /// </summary>
        [JsonPropertyOrder(20)]
        public IList<int> Counts { get; }
    }
}
