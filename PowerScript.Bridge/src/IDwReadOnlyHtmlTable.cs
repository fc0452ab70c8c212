/*
 * Read-only HTML table settings: border, cell padding and spacing, the CSS and wrap flags, and the
 * style sheet are all expressionable.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyHtmlTable // HtmlTable
	{
		// Read-only properties from HtmlTable
		IReadOnlyExpressionable<short> Border { get; }
		IReadOnlyExpressionable<short> CellPadding { get; }
		IReadOnlyExpressionable<short> CellSpacing { get; }
		IReadOnlyExpressionable<bool> GenerateCss { get; }
		IReadOnlyExpressionable<bool> NoWrap { get; }
		IReadOnlyExpressionable<string> StyleSheet { get; }
		/// <summary>
		/// Width, unlike the other members here, is a plain int.
		/// </summary>
		int Width { get; }
	}
}
