namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyHelp // Help
	{
		// Read-only properties from Help
		DwHelpCommand Command { get; }
		string File { get; }
		/// <summary>
		/// TypeId is a nested object with its own Value and Retrieve members.
		/// </summary>
		IDwReadOnlyHelpTypeId TypeId { get; }
	}
}
