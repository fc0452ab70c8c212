namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlySelected // Selected
	{
		// Read-only properties from Selected
		bool Mouse { get; }
	}
}
