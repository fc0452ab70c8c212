namespace PowerScript.Bridge
{
	#region ReadOnlyPie interface

	public partial interface IDwReadOnlyPie // Pie
	{
		// Read-only properties from Pie
		IDwReadOnlyDispAttr DispAttr { get; }
	}

	#endregion
}
