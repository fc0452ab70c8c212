/*
 * Read-only check box settings, all plain values: the strings On, Off, Other and Text, beside
 * ThreeStates and the layout and style flags.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	#region ReadOnlyCheckBox interface

	public partial interface IDwReadOnlyCheckBox // CheckBox
	{
		// Read-only properties from CheckBox
		bool LeftText { get; }
		string Off { get; }
		string On { get; }
		string Other { get; }
		bool Scale { get; }
		string Text { get; }
		bool ThreeD { get; }
		bool ThreeStates { get; }
	}

	#endregion
}
