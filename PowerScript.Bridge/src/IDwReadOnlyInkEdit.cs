/*
 * Read-only InkEdit settings, all plain values: display, focus and scroll flags, the DwInkMode, an
 * int Limit, an int RecognitionTimer and the Factoid string.
 */
namespace PowerScript.Bridge
{
	#region ReadOnlyInkEdit interface

	public partial interface IDwReadOnlyInkEdit // InkEdit
	{
		// Read-only properties from InkEdit
		bool AutoSelect { get; }
		bool DisplayOnly { get; }
		string Factoid { get; }
		bool FocusRectangle { get; }
		bool HScrollbar { get; }
		DwInkMode InkMode { get; }
		int Limit { get; }
		bool NilIsNull { get; }
		int RecognitionTimer { get; }
		bool Required { get; }
		bool UseMouseForInput { get; }
		bool VScrollbar { get; }
	}

	#endregion
}
