/*
 * Read-only print settings as plain values, with margin, page, paper and preview as nested
 * read-only objects. IDwPrint hides each member with a writable counterpart.
 */
namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyPrint // Print
	{
		// Read-only properties from Print
		bool Background { get; }
		bool Buttons { get; }
		bool CanUseDefaultPrinter { get; }
		bool ClipText { get; }
		bool Collate { get; }
		int Columns { get; }
		int ColumnsWidth { get; }
		int CustomPageLength { get; }
		int CustomPageWidth { get; }
		string DocumentName { get; }
		IDwReadOnlyPrintMargin Margin { get; }
		DwPrintOrientation Orientation { get; }
		bool OverridePrintJob { get; }
		IDwReadOnlyPrintPage Page { get; }
		IDwReadOnlyPrintPaper Paper { get; }
		IDwReadOnlyPrintPreview Preview { get; }
		string PrinterName { get; }
		bool Prompt { get; }
	}
}
