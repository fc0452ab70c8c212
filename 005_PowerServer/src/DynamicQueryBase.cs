using PowerServer.Core;

internal abstract class DynamicQueryBase : ConnectedRequestBase
{
	private DynamicDeclareType dynamicTypeOfQuery;
	/// <summary>
	/// Starts as an empty array, never null.
	/// </summary>
	private object[] generationData = new object[0];

	protected DynamicQueryBase(string moduleOrModelName, string sqlId, string dynamicSql)
		: base(moduleOrModelName, sqlId, dynamicSql)
	{
	}
}
