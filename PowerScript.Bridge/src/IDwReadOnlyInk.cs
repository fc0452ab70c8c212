/*
 * Read-only ink settings as plain values; Width is a ushort while Height is an int.
 */
namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyInk // Ink
	{
		// Read-only properties from Ink
		bool AntiAliased { get; }
		int Color { get; }
		int Height { get; }
		bool IgnorePressure { get; }
		DwInkPentip Pentip { get; }
		short Transparency { get; }
		ushort Width { get; }
	}
}
