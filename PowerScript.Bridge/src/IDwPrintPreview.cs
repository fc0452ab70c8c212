/*
 * Writable preview flags: the four bool getters of IDwReadOnlyPrintPreview are hidden by get/set
 * properties with the same names.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwPrintPreview : IDwReadOnlyPrintPreview, IDw<IDwPrintPreview> // Print.Preview
	{
		// Properties from Print.Preview
		new bool Value { get; set; }
		new bool Background { get; set; }
		new bool Buttons { get; set; }
		new bool Outline { get; set; }
	}
}
