namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyPictureClip // Pic.Clip
	{
		// Read-only properties from Pic.Clip
		short Buttom { get; }
		/// <summary>
		/// Buttom keeps this spelling, and it is the name callers must use.
		/// </summary>
		short Left { get; }
		short Right { get; }
		short Top { get; }
	}
}
