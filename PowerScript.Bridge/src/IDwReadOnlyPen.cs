/*
 * Read-only pen: color, line style and a ushort width, each an expressionable value.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	#region ReadOnlyPen interface

	public partial interface IDwReadOnlyPen // Pen
	{
		// Read-only properties from Pen
		IReadOnlyExpressionable<int> Color { get; }
		IReadOnlyExpressionable<DwLineStyle> Style { get; }
		IReadOnlyExpressionable<ushort> Width { get; }
	}

	#endregion
}
