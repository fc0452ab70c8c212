namespace PowerScript.Bridge
{
	#region ReadOnlyImport interface

	public partial interface IDwReadOnlyImport // Import
	{
		// Read-only properties from Import
		IDwReadOnlyImportXml Xml { get; }
	}

	#endregion
}
