/*
 * Read-only RichEdit settings as plain values: selection, display, focus, scroll, required and nil
 * flags, plus a short Limit.
 */
namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyRichEdit // RichEdit
	{
		// Read-only properties from RichEdit
		bool AutoSelect { get; }
		bool DisplayOnly { get; }
		bool FocusRectangle { get; }
		short Limit { get; }
		bool NilIsNull { get; }
		bool Required { get; }
		bool VScrollBar { get; }
	}
}
