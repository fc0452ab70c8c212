namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyPrintPaper // Print.Paper
	{
		// Read-only properties from Print.Paper
		DwPrintPaperSize Size { get; }
		/// <summary>
		/// Size and Source are plain enums.
		/// </summary>
		DwPrintPaperSource Source { get; }
	}
}
