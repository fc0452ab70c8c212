using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyRadioButtons // RadioButtons
	{
		// Read-only properties from RadioButtons
		bool ThreeD { get; }
		/// <summary>
		/// Columns is an int, while ThreeD, LeftText and Scale are bools.
		/// </summary>
		int Columns { get; }
		bool LeftText { get; }
		bool Scale { get; }
	}
}
