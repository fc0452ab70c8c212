/*
 * Read-only tooltip delays, Initial and Visible, each a short expressionable value.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyTooltipDelay // Dw.Tooltip.Delay
	{
		// Read-only properties from Dw.Tooltip.Delay
		IReadOnlyExpressionable<short> Initial { get; }
		IReadOnlyExpressionable<short> Visible { get; }
	}
}
