namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyXmlTemplate // XmlTemplate
	{
		// Read-only properties from XmlTemplate
		string Name { get; }
	}
}
