namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyPrintPage // Print.Page
	{
		// Read-only properties from Print.Page
		string Range { get; }
		/// <summary>
		/// Range is a string, while RangeInclude is an enum.
		/// </summary>
		DwPrintRangeIncludeType RangeInclude { get; }
	}
}
