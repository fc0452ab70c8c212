/*
 * Read-only display attributes, shared here by axis, legend, title and pie. Alignment is a plain
 * value and Font a nested read-only font; the other five are expressionable.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	#region ReadOnlyDispAttr interface

	public partial interface IDwReadOnlyDispAttr // DispAttr
	{
		// Read-only properties from DispAttr
		DwAlignmentType Alignment { get; }
		IReadOnlyExpressionable<bool> AutoSize { get; }
		IReadOnlyExpressionable<int> BackColor { get; }
		IReadOnlyExpressionable<string> DisplayExpression { get; }
		IDwReadOnlyFont Font { get; }
		IReadOnlyExpressionable<string> Format { get; }
		IReadOnlyExpressionable<int> TextColor { get; }
	}

	#endregion
}
