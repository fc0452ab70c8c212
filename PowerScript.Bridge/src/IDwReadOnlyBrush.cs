using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyBrush // Brush
	{
		// Read-only properties from Brush
		IReadOnlyExpressionable<int> Color { get; }
		/// <summary>
		/// Hatch is read together with Color, as an IReadOnlyExpressionable value.
		/// </summary>
		IReadOnlyExpressionable<DwBrushHatchType> Hatch { get; }
	}
}
