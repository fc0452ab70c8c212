/*
 * Read-only label layout as plain values: column and row counts and spacing as ints, Height and
 * Width as shorts, plus Name, Sheet and TopDown.
 */
namespace PowerScript.Bridge
{
	#region ReadOnlyLabel interface

	public partial interface IDwReadOnlyLabel // Label
	{
		// Read-only properties from Label
		int Columns { get; }
		int ColumnsSpacing { get; }
		short Height { get; }
		string Name { get; }
		int Rows { get; }
		int RowsSpacing { get; }
		bool Sheet { get; }
		bool TopDown { get; }
		short Width { get; }
	}

	#endregion
}
