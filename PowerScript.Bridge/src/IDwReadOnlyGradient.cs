/*
 * Read-only gradient fill: angle, color, focus, scale, spread and transparency are expressionable
 * values, and Repetition returns nested read-only repetition settings.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyGradient // Gradient
	{
		// Read-only properties from Gradient
		IReadOnlyExpressionable<short> Angle { get; }
		IReadOnlyExpressionable<int> Color { get; }
		IReadOnlyExpressionable<short> Focus { get; }
		IReadOnlyExpressionable<short> Scale { get; }
		IReadOnlyExpressionable<short> Spread { get; }
		IDwReadOnlyRepetition Repetition { get; }
		IReadOnlyExpressionable<short> Transparency { get; }
	}
}
