namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyPrintPreview // Print.Preview
	{
		// Read-only properties from Print.Preview
		bool Value { get; }
		/// <summary>
		/// Value is the bool read alongside Background, Buttons and Outline.
		/// </summary>
		bool Background { get; }
		bool Buttons { get; }
		bool Outline { get; }
	}
}
