using PowerServer.Core;

internal class ServiceStateHolder : ResultBase
{
	private int base_SQLCode;

	/// <summary>
	/// The rows the statement affected.
	/// </summary>
	public void SetSqlNRows(int rowCount) => base_SQLCode = rowCount;

	public int GetSqlNRows() => base_SQLCode;
}
