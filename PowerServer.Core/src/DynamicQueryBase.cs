/*
 * Holds the mutable parts of a dynamic SQL request: the declared statement kind, the SQL text and
 * the parameter values, each filled in through setters after construction.
 */
using PowerServer.Core;

internal abstract class DynamicQueryBase : ConnectedRequestBase
{
	private DynamicDeclareType dynamicTypeOfQuery;
	private object[] generationData = new object[0];

	/// <summary>
	/// GetDynamicSql returns only what SetDynamicSql last stored, so it is empty until that setter
	/// runs.
	/// </summary>
	private string dynamicSql = string.Empty;

	protected DynamicQueryBase(string moduleOrModelName, string sqlId, string dynamicSql)
		: base(moduleOrModelName, sqlId, dynamicSql)
	{
	}

	public void SetDeclareType(DynamicDeclareType declareType) => dynamicTypeOfQuery = declareType;

	public DynamicDeclareType GetDynamicTypeOfQuery() => dynamicTypeOfQuery;

	public void SetDynamicSql(string sql) => dynamicSql = sql;

	public string GetDynamicSql() => dynamicSql;

	public void SetParameters(object[] parameters) => generationData = parameters;

	public object[] GetSqlParameters() => generationData;

	/// <summary>
	/// Dynamic SQL comes inline, so it has no SQL id to resolve.
	/// </summary>
	public string GetSqlId() => string.Empty;
}
