namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyHelpRetrieve // Help.TypeId.Retrieve
	{
		// Read-only properties from Help.TypeId.Retrieve
		string Argument { get; }
		/// <summary>
		/// Argument and Criteria are plain strings.
		/// </summary>
		string Criteria { get; }
	}
}
