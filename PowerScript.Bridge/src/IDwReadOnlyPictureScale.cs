namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyPictureScale // Pic.Scale
	{
		// Read-only properties from Pic.Scale
		short X { get; }
		/// <summary>
		/// X and Y are shorts.
		/// </summary>
		short Y { get; }
	}
}
