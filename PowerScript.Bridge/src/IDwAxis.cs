/*
 * Writable axis settings. Each property hides the same-named member of IDwReadOnlyAxis with new
 * and adds a setter. Most are IExpressionable<T> values, DispAttr and LabelDispAttr are nested
 * IDwDispAttr objects, and the axis itself is also an IExpressionable<string>.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwAxis : IDwReadOnlyAxis, IReadOnlyExpressionable<string>, IDw<IDwAxis>, IDw, IExpressionable<string>, IDw<IExpressionable<string>>
{
    new IExpressionable<bool> AutoScale { get; set; }

    new IDwDispAttr DispAttr { get; set; }

    new IExpressionable<short> DisplayEveryNLabels { get; set; }

    new IExpressionable<DwAxisDropLinesType> DropLines { get; set; }

    new IExpressionable<DwAxisDropLinesType> Frame { get; set; }

    new IExpressionable<string> Label { get; set; }

    new IDwDispAttr LabelDispAttr { get; set; }

    new IExpressionable<short> MajorDivisions { get; set; }

    new IExpressionable<DwAxisDropLinesType> MajorGridLine { get; set; }

    new IExpressionable<DwAxisTickType> MajorTic { get; set; }

    /// <summary>
    /// The upper bound is kept twice, as a double here and as a DateTime in MaxValDateTime, and
    /// this interface does not choose between them.
    /// </summary>
    new IExpressionable<double> MaximumValue { get; set; }

    new IExpressionable<DateTime> MaxValDateTime { get; set; }

    new IExpressionable<double> MinimumValue { get; set; }

    new IExpressionable<DateTime> MinValDateTime { get; set; }

    new IExpressionable<short> MinorDivisions { get; set; }

    new IExpressionable<DwAxisDropLinesType> MinorGridLine { get; set; }

    new IExpressionable<DwAxisTickType> MinorTic { get; set; }

    new IExpressionable<DwAxisDropLinesType> OriginLine { get; set; }

    new IExpressionable<DwAxisDropLinesType> PrimaryLine { get; set; }

    /// <summary>
    /// RoundTo holds the step as a double, and RoundToUnit gives its unit as a DwAxisRoundToUnits
    /// value.
    /// </summary>
    new IExpressionable<double> RoundTo { get; set; }

    new IExpressionable<DwAxisRoundToUnits> RoundToUnit { get; set; }

    new IExpressionable<DwAxisScaleType> ScaleType { get; set; }

    new IExpressionable<DwAxisScaleValueType> ScaleValue { get; set; }

    new IExpressionable<DwAxisDropLinesType> SecondaryLine { get; set; }

    new IExpressionable<bool> ShadeBackEdge { get; set; }

    new IExpressionable<DwAxisSortType> Sort { get; set; }
}
