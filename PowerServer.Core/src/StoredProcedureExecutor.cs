/*
 * Runs a stored procedure or SQL statement for a NamedMessage and records the affected row count
 * in an ExtendedResult. The SQL text is resolved, possibly replaced by the data context, and
 * checked for an update blob column. That column's type decides how Encoding-tagged input becomes
 * the leading parameters. The remaining input follows in order, and then the call is tagged,
 * executed and its database code reported.
 */
using DallaVo.Data;
using System.Text;

[RegisterFor(typeof(NamedMessage))]
internal sealed class StoredProcedureExecutor : ProcedureHandler<NamedMessage, ExtendedResult>
{
    public StoredProcedureExecutor(IServiceProvider serviceProvider)
      : base(serviceProvider)
    {
    }

    protected override async Task ExecuteQueryInternal(HandlerContext<NamedMessage, ExtendedResult> request, CancellationToken cancellationToken)
    {
        request.Result = new ExtendedResult() { IsSuccess = true };

        string rawSql = ResolveProcedureName(request.GetTarget().CommandText(), request.GetTarget().SqlId(), string.Empty, request.GetDataContext());

        if (!string.IsNullOrWhiteSpace(rawSql))
        {
            // When the context yields a SQL context, its SqlText replaces the resolved text;
            // otherwise the resolved text is kept.
            rawSql = PowerScript.Bridge.DataContextExtensions.CreateSqlContext(request.GetDataContext(), rawSql)?.SqlText ?? rawSql;
        }

        var spBlobType = statementAnalyzer.ParseUpdateBlobColumn(request.GetDataContext(), rawSql);

        List<object> spParameters = new();

        var inputData = request.GetTarget().RequestInputData().ToList();
        // With a string blob column, the blob value is decoded to text and placed first among the
        // parameters.
        if (spBlobType == typeof(string))
        {
            var encodings = inputData.OfType<KeyValuePair<Encoding, object>>();

            if (encodings is null || encodings.Count() == 0)
            {
                // Without Encoding pairs, the first item must be a byte array or null. It is read
                // as UTF-8, with null giving empty text, and is then removed so the loop below
                // does not add it twice. Example: [bytes, 5, "x"] gives ["decoded text", 5, "x"].
                if (inputData != null && inputData.Count > 0)
                {
                    string bodyText = inputData[0] == null ? string.Empty : Encoding.UTF8.GetString((byte[])inputData[0]);
                    spParameters.Add(bodyText);

                    inputData.RemoveAt(0);
                }
            }
            else
            {
                foreach (var inputPart in encodings)
                {
                    string bodyText = string.Empty;
                    if (inputPart.Value is not null)
                    {
                        // The bytes are converted from the pair's own encoding to Encoding.Default
                        // before decoding; a null value gives empty text.
                        var ansiBytes = Encoding.Convert(inputPart.Key, Encoding.Default, (byte[])inputPart.Value!)!;
                        bodyText = Encoding.Default.GetString(ansiBytes);
                    }

                    spParameters.Add(bodyText);
                }
            }
        }
        else
        {
            // For other blob types, the raw values of the Encoding pairs go first without
            // conversion.
            var encodings = inputData.OfType<KeyValuePair<Encoding, object>>();
            foreach (var inputPart in encodings)
                spParameters.Add(inputPart.Value!);
        }

        // Items that are not Encoding pairs, nulls included, follow in their original order; the
        // pairs were handled above and are skipped here.
        foreach (var inputData1 in inputData)
        {
            if (inputData1 is null || inputData1.GetType() != typeof(KeyValuePair<Encoding, object>))
                spParameters.Add(inputData1!);
        }

        request.ExecuteSqlWithTag(request.GetTarget().SqlId(), rawSql, spParameters.ToArray());

        var result = request.Result;

        // Tagging and execution get the same parameter values, and the row count returned is added
        // to the result.
        int rows = await request.GetDataContext().SqlExecutor.PbExecuteAsync(rawSql, spParameters.ToArray(), cancellationToken);
        result.AffectRows(rows);

        request.ReportStatus(request.Result.SqlDbCode);
    }
}
