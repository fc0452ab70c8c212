using PowerServer.Core;

internal class ServiceStateHolder : ResultBase
{
	private int sqlNRows;

	/// <summary>
	/// The rows the statement affected.
	/// </summary>
	public void SetSqlNRows(int rowCount) => sqlNRows = rowCount;

	public int GetSqlNRows() => sqlNRows;
}
