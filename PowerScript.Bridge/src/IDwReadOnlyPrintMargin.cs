namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyPrintMargin // Print.Margin
	{
		// Read-only properties from Print.Margin
		int Bottom { get; }
		/// <summary>
		/// All four margins are ints.
		/// </summary>
		int Left { get; }
		int Right { get; }
		int Top { get; }
	}
}
