using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using DallaVo.Data;
using PowerServer.Core;

internal sealed partial class RequestHandler
{
	/// <summary>
	/// A select's result reads the rows it opened; any other statement's, what it changed.
	/// </summary>
	private static IDynamicSqlStatementResult CreateDynamicSqlResult(RequestDynamicSql request, DynamicDeclareType declareType, ResultBase result, ISessionValidationResult session)
	{
		DynamicSqlStatementResult output = declareType switch
		{
			DynamicDeclareType.SelectCommand => new DynamicSqlSelectResult2(request, result),
			DynamicDeclareType.NonSelectCommand => new NonSelectStatementResult(request, result),
			_ => new DynamicSqlStatementResult(request, result),
		};
		output.Session = session;
		return output;
	}

	/// <summary>
	/// The report a row of the parent holds in the column.
	/// </summary>
	private static IDataStoreBase GetNestedDataStore(IDataStoreBase parent, int row, string column)
	{
		return parent.GetItem<object>(row, column, DwBuffer.Primary, false) as IDataStoreBase;
	}

	/// <summary>
	/// The rows of several exports as one JSON array.
	/// </summary>
	private static string MergeData(IList<string> exports)
	{
		var rows = new List<JsonElement>();
		foreach (var export in exports.Where(e => !string.IsNullOrWhiteSpace(e)))
		{
			using var document = JsonDocument.Parse(export);
			if (document.RootElement.ValueKind == JsonValueKind.Array)
			{
				rows.AddRange(document.RootElement.EnumerateArray().Select(row => row.Clone()));
			}
			else
			{
				rows.Add(document.RootElement.Clone());
			}
		}
		return JsonSerializer.Serialize(rows);
	}
}
