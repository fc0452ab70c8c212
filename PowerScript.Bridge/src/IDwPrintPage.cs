/*
 * Writable page range settings, hiding the Range and RangeInclude getters of IDwReadOnlyPrintPage
 * with get/set properties.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwPrintPage : IDwReadOnlyPrintPage, IDw<IDwPrintPage> // Print.Page
	{
		// Properties from Print.Page
		new string Range { get; set; }
		new DwPrintRangeIncludeType RangeInclude { get; set; }
	}
}
