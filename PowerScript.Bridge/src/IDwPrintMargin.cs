/*
 * Writable print margins: each int getter of IDwReadOnlyPrintMargin is hidden by a get/set
 * property with the same name.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwPrintMargin : IDwReadOnlyPrintMargin, IDw<IDwPrintMargin> // Print.Margin
	{
		// Properties from Print.Margin
		new int Bottom { get; set; }
		new int Left { get; set; }
		new int Right { get; set; }
		new int Top { get; set; }
	}
}
