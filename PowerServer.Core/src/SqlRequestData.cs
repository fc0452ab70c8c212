/*
 * Copies a SQL operation's identifiers, shortened dynamic SQL and joined parameter values into a
 * serializable request header; a null operation leaves all four properties null.
 */
using System.Linq;
using System.Text.Json.Serialization;
using PowerServer.Core;

internal partial class SqlRequestData : RequestHeader
{
	public SqlRequestData(RequestESqlMainData mainData, RequestSqlOperation operation) : base(mainData)
	{
		ModuleOrModelName = operation?.ModuleOrModelName;
		SqlId = operation?.SqlId;
		DynamicSql = StringTruncator.Truncate(operation?.DynamicSql, 100);

		// A lifted comparison with null is false, so a missing or empty parameter list leaves
		// SqlParameters null.
		if (operation?.SqlParameters?.Count > 0)
		{
			SqlParameters = string.Join(StringResolver.Resolve(-1034290120), operation.SqlParameters.Select<SqlParameter, object>(SelectParameterValue));
		}
	}

	[JsonPropertyOrder(21)]
	public string SqlId { get; set; }

	[JsonPropertyOrder(22)]
	public string DynamicSql { get; set; }

	[JsonPropertyOrder(23)]
	public string SqlParameters { get; set; }

	[JsonPropertyOrder(20)]
	public string ModuleOrModelName { get; set; }

	private static object SelectParameterValue(SqlParameter parameter) => parameter.ParameterValue;
}
