/*
 * Read-only font settings, each an expressionable value: character set, escapement, face, family,
 * pitch, size, style flags and weight.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	#region ReadOnlyFont interface

	public partial interface IDwReadOnlyFont // Dw.Font
	{
		// Read-only properties from Dw.Font
		IReadOnlyExpressionable<DwFontCharSetType> CharSet { get; }
		IReadOnlyExpressionable<short> Escapement { get; }
		IReadOnlyExpressionable<string> Face { get; }
		IReadOnlyExpressionable<DwFontFamilyType> Family { get; }
		/// <summary>
		/// Height and Weight are short expressionables, while Width further down is an int
		/// expressionable.
		/// </summary>
		IReadOnlyExpressionable<short> Height { get; }
		IReadOnlyExpressionable<bool> Italic { get; }
		IReadOnlyExpressionable<DwFontPitchType> Pitch { get; }
		IReadOnlyExpressionable<bool> Strikethrough { get; }
		IReadOnlyExpressionable<bool> Underline { get; }
		IReadOnlyExpressionable<short> Weight { get; }
		IReadOnlyExpressionable<int> Width { get; }
	}

	#endregion
}
