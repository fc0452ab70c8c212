/*
 * Read-only axis settings. The axis is itself an IReadOnlyExpressionable<string>, so it carries a
 * string value next to its properties. Every property except DispAttr and LabelDispAttr is an
 * expressionable of its own value type; those two return nested read-only display attributes.
 */
using DallaVo.Data;
using System;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyAxis : IReadOnlyExpressionable<string> // Axis
	{
		// Read-only properties from Axis
		IReadOnlyExpressionable<bool> AutoScale { get; }
		IDwReadOnlyDispAttr DispAttr { get; }
		IReadOnlyExpressionable<short> DisplayEveryNLabels { get; }
		/// <summary>
		/// DropLines, Frame, the major and minor grid lines, OriginLine, PrimaryLine and
		/// SecondaryLine all share the DwAxisDropLinesType enum.
		/// </summary>
		IReadOnlyExpressionable<DwAxisDropLinesType> DropLines { get; }
		IReadOnlyExpressionable<DwAxisDropLinesType> Frame { get; }
		IReadOnlyExpressionable<string> Label { get; }
		IDwReadOnlyDispAttr LabelDispAttr { get; }
		IReadOnlyExpressionable<short> MajorDivisions { get; }
		IReadOnlyExpressionable<DwAxisDropLinesType> MajorGridLine { get; }
		/// <summary>
		/// MajorTic and MinorTic share DwAxisTickType, just as MajorDivisions and MinorDivisions
		/// are both short.
		/// </summary>
		IReadOnlyExpressionable<DwAxisTickType> MajorTic { get; }
		IReadOnlyExpressionable<double> MaximumValue { get; }
		/// <summary>
		/// The DateTime bounds are separate members beside the double bounds, because each
		/// expressionable is typed to a single value type.
		/// </summary>
		IReadOnlyExpressionable<DateTime> MaxValDateTime { get; }
		IReadOnlyExpressionable<double> MinimumValue { get; }
		IReadOnlyExpressionable<DateTime> MinValDateTime { get; }
		IReadOnlyExpressionable<short> MinorDivisions { get; }
		IReadOnlyExpressionable<DwAxisDropLinesType> MinorGridLine { get; }
		IReadOnlyExpressionable<DwAxisTickType> MinorTic { get; }
		IReadOnlyExpressionable<DwAxisDropLinesType> OriginLine { get; }
		IReadOnlyExpressionable<DwAxisDropLinesType> PrimaryLine { get; }
		/// <summary>
		/// RoundTo holds a double amount, and RoundToUnit next to it holds its unit as a
		/// DwAxisRoundToUnits value.
		/// </summary>
		IReadOnlyExpressionable<double> RoundTo { get; }
		IReadOnlyExpressionable<DwAxisRoundToUnits> RoundToUnit { get; }
		IReadOnlyExpressionable<DwAxisScaleType> ScaleType { get; }
		IReadOnlyExpressionable<DwAxisScaleValueType> ScaleValue { get; }
		IReadOnlyExpressionable<DwAxisDropLinesType> SecondaryLine { get; }
		IReadOnlyExpressionable<bool> ShadeBackEdge { get; }
		IReadOnlyExpressionable<DwAxisSortType> Sort { get; }
	}
}
