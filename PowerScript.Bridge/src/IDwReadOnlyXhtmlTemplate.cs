namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyXhtmlTemplate // XhtmlTemplate
	{
		// Read-only properties from XhtmlTemplate
		string Name { get; }
	}
}
