/*
 * Read-only background fill: brush mode, color, mode and transparency are expressionable values,
 * and Gradient returns a nested read-only gradient.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyBackground // Background
	{
		// Read-only properties from Background
		IReadOnlyExpressionable<DwBrushModeType> BrushMode { get; }
		IReadOnlyExpressionable<int> Color { get; }
		IReadOnlyExpressionable<short> Mode { get; }
		IReadOnlyExpressionable<short> Transparency { get; }
		IDwReadOnlyGradient Gradient { get; }
	}
}
