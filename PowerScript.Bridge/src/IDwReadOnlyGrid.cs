using DallaVo.Data;

namespace PowerScript.Bridge
{
	#region ReadOnlyGrid interface

	public partial interface IDwReadOnlyGrid // Grid
	{
		// Read-only properties from Grid
		bool ColumnMove { get; }
		/// <summary>
		/// Lines is a DwGridLineType value.
		/// </summary>
		DwGridLineType Lines { get; }
	}

	#endregion
}
