/*
 * Writable radio button settings. Each getter of IDwReadOnlyRadioButtons is hidden by a get/set
 * property of the same type, so one public property per name can implement both.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	#region RadioButtons interface

	public partial interface IDwRadioButtons : IDwReadOnlyRadioButtons, IDw<IDwRadioButtons> // RadioButtons
	{
		// Properties from RadioButtons
		new bool ThreeD { get; set; }
		new int Columns { get; set; }
		new bool LeftText { get; set; }
		new bool Scale { get; set; }
	}

	#endregion
}
