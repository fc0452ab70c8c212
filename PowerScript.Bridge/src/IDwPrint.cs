/*
 * Editable print settings: each read-only Print property is hidden by a same-named get/set
 * property. Nested settings come back as editable interfaces that also extend their read-only
 * ones.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwPrint : IDwReadOnlyPrint, IDw<IDwPrint> // Print
	{
		// Properties from Print
		new bool Background { get; set; }
		new bool Buttons { get; set; }
		new bool CanUseDefaultPrinter { get; set; }
		new bool ClipText { get; set; }
		new bool Collate { get; set; }
		new int Columns { get; set; }
		new int ColumnsWidth { get; set; }
		new int CustomPageLength { get; set; }
		new int CustomPageWidth { get; set; }
		new string DocumentName { get; set; }
		/// <summary>
		/// This type differs from the IDwReadOnlyPrintMargin that the base Margin returns. An
		/// implementer must therefore also implement IDwReadOnlyPrint.Margin explicitly.
		/// </summary>
		new IDwPrintMargin Margin { get; set; }
		new DwPrintOrientation Orientation { get; set; }
		new bool OverridePrintJob { get; set; }
		new IDwPrintPage Page { get; set; }
		new IDwPrintPaper Paper { get; set; }
		new IDwPrintPreview Preview { get; set; }
		new string PrinterName { get; set; }
		new bool Prompt { get; set; }
	}
}
