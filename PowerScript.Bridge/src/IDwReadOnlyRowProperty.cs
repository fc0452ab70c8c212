namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyRowProperty // RowProperty
	{
		// Read-only properties from RowProperty
		bool Resize { get; }
	}
}
