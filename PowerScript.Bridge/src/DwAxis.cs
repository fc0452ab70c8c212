/*
 * Models a chart axis whose own text is held in one string expression and whose settings are
 * expression-bound values, all tied to one expression manager. Value and Expression pass straight
 * through to the private expression object. The read-only interface members hand back the same
 * instances under narrower types. Clone rebuilds the whole tree against a different manager. The
 * expression-bound properties start as null and must be assigned before Clone runs, since Clone
 * dereferences each one.
 */
namespace PowerScript.Bridge;

using System;
using DallaVo.Data;

internal class DwAxis : DwElement<IDwAxis>, IDwAxis
{
    /// <summary>
    /// Backing store for the axis's own text. It is not readonly because Clone replaces it inside
    /// an object initializer after the constructor has already built a fresh one.
    /// </summary>
    private Expressionable<string> _expression;
    public DwAxis(string expression, IDwExpressionManager exprManager) : base(exprManager)
    {
        // Wraps the supplied text with the same manager the base class receives, so the axis and
        // its expression belong to one manager.
        _expression = new Expressionable<string>(expression, exprManager, false);

        // The two display attribute objects are the only sub-objects built here; every other
        // property stays null until assigned.
        DispAttr = new DwDispAttr(exprManager);
        LabelDispAttr = new DwDispAttr(exprManager);
    }

    /// <summary>
    /// Reads and writes go to the wrapped expression object, so Value and Expression always reflect
    /// its state rather than a copy held by the axis.
    /// </summary>
    public string Value
    {
        get => _expression.Value;
        set => _expression.Value = value;
    }

    public string Expression
    {
        get => _expression.Expression;
        set => _expression.Expression = value;
    }

    /// <summary>
    /// The null-forgiving operator makes the compiler treat these as non-null, but each is null
    /// until assigned. Clone below throws NullReferenceException for any of them left unset.
    /// </summary>
    public IExpressionable<bool> AutoScale { get; set; } = null!;
    public IDwDispAttr DispAttr { get; set; } = null!;
    public IExpressionable<short> DisplayEveryNLabels { get; set; } = null!;
    public IExpressionable<DwAxisDropLinesType> DropLines { get; set; } = null!;
    public IExpressionable<DwAxisDropLinesType> Frame { get; set; } = null!;
    public IExpressionable<string> Label { get; set; } = null!;
    public IDwDispAttr LabelDispAttr { get; set; } = null!;
    public IExpressionable<short> MajorDivisions { get; set; } = null!;
    public IExpressionable<DwAxisDropLinesType> MajorGridLine { get; set; } = null!;
    public IExpressionable<DwAxisTickType> MajorTic { get; set; } = null!;
    public IExpressionable<double> MaximumValue { get; set; } = null!;
    public IExpressionable<DateTime> MaxValDateTime { get; set; } = null!;
    public IExpressionable<double> MinimumValue { get; set; } = null!;
    public IExpressionable<DateTime> MinValDateTime { get; set; } = null!;
    public IExpressionable<short> MinorDivisions { get; set; } = null!;
    public IExpressionable<DwAxisDropLinesType> MinorGridLine { get; set; } = null!;
    public IExpressionable<DwAxisTickType> MinorTic { get; set; } = null!;
    public IExpressionable<DwAxisDropLinesType> OriginLine { get; set; } = null!;
    public IExpressionable<DwAxisDropLinesType> PrimaryLine { get; set; } = null!;
    public IExpressionable<double> RoundTo { get; set; } = null!;
    public IExpressionable<DwAxisRoundToUnits> RoundToUnit { get; set; } = null!;
    public IExpressionable<DwAxisScaleType> ScaleType { get; set; } = null!;
    public IExpressionable<DwAxisScaleValueType> ScaleValue { get; set; } = null!;
    public IExpressionable<DwAxisDropLinesType> SecondaryLine { get; set; } = null!;
    public IExpressionable<bool> ShadeBackEdge { get; set; } = null!;
    public IExpressionable<DwAxisSortType> Sort { get; set; } = null!;

    /// <summary>
    /// These explicit implementations for the read-only interfaces return the same objects as the
    /// writable properties, so changes made through the writable side are visible through them.
    /// </summary>
    string IReadOnlyExpressionable<string>.Expression => Expression;
    string IReadOnlyExpressionable<string>.Value => Value;
    IReadOnlyExpressionable<bool> IDwReadOnlyAxis.AutoScale => AutoScale;
    IDwReadOnlyDispAttr IDwReadOnlyAxis.DispAttr => DispAttr;
    IReadOnlyExpressionable<short> IDwReadOnlyAxis.DisplayEveryNLabels => DisplayEveryNLabels;
    IReadOnlyExpressionable<DwAxisDropLinesType> IDwReadOnlyAxis.DropLines => DropLines;
    IReadOnlyExpressionable<DwAxisDropLinesType> IDwReadOnlyAxis.Frame => Frame;
    IReadOnlyExpressionable<string> IDwReadOnlyAxis.Label => Label;
    IDwReadOnlyDispAttr IDwReadOnlyAxis.LabelDispAttr => LabelDispAttr;
    IReadOnlyExpressionable<short> IDwReadOnlyAxis.MajorDivisions => MajorDivisions;
    IReadOnlyExpressionable<DwAxisDropLinesType> IDwReadOnlyAxis.MajorGridLine => MajorGridLine;
    IReadOnlyExpressionable<DwAxisTickType> IDwReadOnlyAxis.MajorTic => MajorTic;
    IReadOnlyExpressionable<double> IDwReadOnlyAxis.MaximumValue => MaximumValue;
    IReadOnlyExpressionable<DateTime> IDwReadOnlyAxis.MaxValDateTime => MaxValDateTime;
    IReadOnlyExpressionable<double> IDwReadOnlyAxis.MinimumValue => MinimumValue;
    IReadOnlyExpressionable<DateTime> IDwReadOnlyAxis.MinValDateTime => MinValDateTime;
    IReadOnlyExpressionable<short> IDwReadOnlyAxis.MinorDivisions => MinorDivisions;
    IReadOnlyExpressionable<DwAxisDropLinesType> IDwReadOnlyAxis.MinorGridLine => MinorGridLine;
    IReadOnlyExpressionable<DwAxisTickType> IDwReadOnlyAxis.MinorTic => MinorTic;
    IReadOnlyExpressionable<DwAxisDropLinesType> IDwReadOnlyAxis.OriginLine => OriginLine;
    IReadOnlyExpressionable<DwAxisDropLinesType> IDwReadOnlyAxis.PrimaryLine => PrimaryLine;
    IReadOnlyExpressionable<double> IDwReadOnlyAxis.RoundTo => RoundTo;
    IReadOnlyExpressionable<DwAxisRoundToUnits> IDwReadOnlyAxis.RoundToUnit => RoundToUnit;
    IReadOnlyExpressionable<DwAxisScaleType> IDwReadOnlyAxis.ScaleType => ScaleType;
    IReadOnlyExpressionable<DwAxisScaleValueType> IDwReadOnlyAxis.ScaleValue => ScaleValue;
    IReadOnlyExpressionable<DwAxisDropLinesType> IDwReadOnlyAxis.SecondaryLine => SecondaryLine;
    IReadOnlyExpressionable<bool> IDwReadOnlyAxis.ShadeBackEdge => ShadeBackEdge;
    IReadOnlyExpressionable<DwAxisSortType> IDwReadOnlyAxis.Sort => Sort;

    /// <summary>
    /// Builds a deep copy bound to exprManager. The constructor makes a fresh expression and
    /// display attributes, and the object initializer, which runs after it, overwrites them with
    /// clones of this axis's members. The cast assumes that cloning an Expressionable&lt;string&gt;
    /// yields that same concrete type; otherwise it throws InvalidCastException. Any property added
    /// to the axis must be added here too, or the copy keeps the constructor default or null.
    /// </summary>
    internal override IDwAxis Clone(IDwExpressionManager exprManager) => new DwAxis(_expression.Expression, exprManager)
    {
        _expression = (Expressionable<string>)_expression.Clone(exprManager),
        AutoScale = AutoScale.Clone(exprManager),
        DispAttr = DispAttr.Clone(exprManager),
        DisplayEveryNLabels = DisplayEveryNLabels.Clone(exprManager),
        DropLines = DropLines.Clone(exprManager),
        Frame = Frame.Clone(exprManager),
        Label = Label.Clone(exprManager),
        LabelDispAttr = LabelDispAttr.Clone(exprManager),
        MajorDivisions = MajorDivisions.Clone(exprManager),
        MajorGridLine = MajorGridLine.Clone(exprManager),
        MajorTic = MajorTic.Clone(exprManager),
        MaximumValue = MaximumValue.Clone(exprManager),
        MaxValDateTime = MaxValDateTime.Clone(exprManager),
        MinimumValue = MinimumValue.Clone(exprManager),
        MinValDateTime = MinValDateTime.Clone(exprManager),
        MinorDivisions = MinorDivisions.Clone(exprManager),
        MinorGridLine = MinorGridLine.Clone(exprManager),
        MinorTic = MinorTic.Clone(exprManager),
        OriginLine = OriginLine.Clone(exprManager),
        PrimaryLine = PrimaryLine.Clone(exprManager),
        RoundTo = RoundTo.Clone(exprManager),
        RoundToUnit = RoundToUnit.Clone(exprManager),
        ScaleType = ScaleType.Clone(exprManager),
        ScaleValue = ScaleValue.Clone(exprManager),
        SecondaryLine = SecondaryLine.Clone(exprManager),
        ShadeBackEdge = ShadeBackEdge.Clone(exprManager),
        Sort = Sort.Clone(exprManager)
    };
}
