/*
 * Read-only tooltip settings: colors, flags, icon, width, position, tip text and title are
 * expressionable. Delay returns a nested object holding the initial and visible delays.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyTooltip // Dw.Tooltip
	{
		// Read-only properties from Dw.Tooltip
		IReadOnlyExpressionable<int> Backcolor { get; }
		IDwReadOnlyTooltipDelay Delay { get; }
		IReadOnlyExpressionable<bool> Enabled { get; }
		IReadOnlyExpressionable<bool> HasCloseButton { get; }
		IReadOnlyExpressionable<string> Icon { get; }
		IReadOnlyExpressionable<bool> Isbubble { get; }
		IReadOnlyExpressionable<short> MaxWidth { get; }
		IReadOnlyExpressionable<short> Position { get; }
		IReadOnlyExpressionable<string> Tip { get; }
		IReadOnlyExpressionable<string> Title { get; }
		IReadOnlyExpressionable<int> Textcolor { get; }
	}
}
