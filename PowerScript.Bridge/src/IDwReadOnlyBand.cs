/*
 * Read-only settings of one band. Brushmode, Color, Height, Pointer and Transparency are
 * expressionable. BandType, HeightAutoSize, Level and Suppress are plain values, and Gradient is a
 * nested read-only object.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	#region ReadOnlyBand interface

	public partial interface IDwReadOnlyBand // Band
	{
		// Read-only properties from Band
		DwBandType BandType { get; }
		IReadOnlyExpressionable<DwBrushModeType> Brushmode { get; }
		IReadOnlyExpressionable<int> Color { get; }
		IReadOnlyExpressionable<int> Height { get; }
		bool HeightAutoSize { get; }
		int Level { get; }
		IDwReadOnlyGradient Gradient { get; }
		IReadOnlyExpressionable<string> Pointer { get; }
		bool Suppress { get; }
		IReadOnlyExpressionable<short> Transparency { get; }
	}

	#endregion
}
