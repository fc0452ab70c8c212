/*
 * Read-only help type id: a Value string plus plain strings named after operations such as SaveAs
 * and SetFilter. Retrieve is nested as its own read-only object.
 */
namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyHelpTypeId // Help.TypeId
	{
		// Read-only properties from Help.TypeId
		string Value { get; }
		string ImportFile { get; }
		IDwReadOnlyHelpRetrieve Retrieve { get; }
		string SaveAs { get; }
		string SetCrosstab { get; }
		string SetFilter { get; }
		string SetSort { get; }
		string SetSortExpr { get; }
	}
}
