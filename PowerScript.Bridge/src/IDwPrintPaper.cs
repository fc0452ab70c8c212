/*
 * Writable paper settings, hiding the Size and Source getters of IDwReadOnlyPrintPaper with
 * same-typed get/set properties.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwPrintPaper : IDwReadOnlyPrintPaper, IDw<IDwPrintPaper> // Print.Paper
	{
		// Properties from Print.Paper
		new DwPrintPaperSize Size { get; set; }
		new DwPrintPaperSource Source { get; set; }
	}
}
