/*
 * Models one band of a layout as an editable node whose settings are mostly expression-capable
 * values bound to an expression manager. A band is built either from syntax text, where the base
 * node supplies the expression manager, or directly from a given expression manager, which is the
 * path Clone takes. Each writable property is also surfaced through the read-only band interface
 * by explicit members that return the same objects, so readers see later edits. Clone rebuilds the
 * band against another expression manager, copying plain values and cloning each expression and
 * the gradient through DwClone.
 */
namespace PowerScript.Bridge;

using System;
using System.Diagnostics.CodeAnalysis;
using DallaVo.Data;

#pragma warning disable CS1591
/// <summary>
/// Clone passes BandType to the constructor, so Node is derived again rather than copied. Level
/// starts at -1 until it is set, and Clone carries whatever value it holds.
/// </summary>
internal class DwBand : DwNode<IDwTextBand>, IDwTextBand
{
    /// <summary>
    /// Mutates instance of <see cref="IDwBand"/>
    /// </summary>
    public DwBand(string syntax, DwBandType bandType)
        : base(syntax)
    {
        this._parser = new DwTextBandParser();
        this.BandType = bandType;
        // The gradient is created from this.ExprManager, which the base constructor has already
        // set, so it shares the band's expression manager.
        this.Gradient = new DwGradient(this.ExprManager);

        // Maps the band type to a node type by member name: the name of bandType is parsed as a
        // DwNodeType. When bandType is undefined or no member of that name exists, TryParse fails
        // and Node keeps its default value.
        if (Enum.TryParse<DwNodeType>(Enum.GetName<DwBandType>(bandType), out DwNodeType d))
        {
            this.Node = d;
        }
    }

    /// <summary>
    /// Mutates instance of <see cref="IDwBand"/>
    /// </summary>
    internal DwBand(IDwExpressionManager exprManager, DwBandType bandType)
        : base(exprManager)
    {
        this.BandType = bandType;
        this.Gradient = new DwGradient(this.ExprManager);

        // This uses the same name-based mapping as the syntax constructor, and Clone relies on it
        // to give the copy the same Node.
        if (Enum.TryParse<DwNodeType>(Enum.GetName<DwBandType>(bandType), out DwNodeType d))
        {
            this.Node = d;
        }
    }

    /// <inheritdoc />
    public IExpressionable<DwBrushModeType>? Brushmode { get; set; }

    /// <inheritdoc />
    public IExpressionable<int>? Color { get; set; }

    /// <inheritdoc />
    public IExpressionable<int>? Height { get; set; }

    /// <inheritdoc />
    public bool HeightAutoSize { get; set; }

    /// <inheritdoc />
    public int Level { get; set; } = -1;

    /// <inheritdoc />
    public IExpressionable<string>? Pointer { get; set; }

    /// <inheritdoc />
    public bool Suppress { get; set; }

    /// <inheritdoc />
    public IExpressionable<short>? Transparency { get; set; }

    /// <inheritdoc />
    public IDwGradient Gradient { get; set; }

    /// <inheritdoc />
    public override DwNodeType Node { get; }

    /// <inheritdoc />
    public DwBandType BandType { get; }

    /// <inheritdoc />
    public string? Text { get; set; }

    /// <inheritdoc cref="DwBand.Brushmode" />
    IReadOnlyExpressionable<DwBrushModeType>? IDwReadOnlyBand.Brushmode => this.Brushmode;

    /// <inheritdoc cref="DwBand.Color" />
    IReadOnlyExpressionable<int>? IDwReadOnlyBand.Color => this.Color;

    /// <inheritdoc cref="DwBand.Height" />
    IReadOnlyExpressionable<int>? IDwReadOnlyBand.Height => this.Height;

    /// <inheritdoc cref="DwBand.Pointer" />
    IReadOnlyExpressionable<string>? IDwReadOnlyBand.Pointer => this.Pointer;

    /// <inheritdoc cref="DwBand.Transparency" />
    IReadOnlyExpressionable<short>? IDwReadOnlyBand.Transparency => this.Transparency;

    /// <inheritdoc cref="DwBand.Gradient" />
    IDwReadOnlyGradient? IDwReadOnlyBand.Gradient => this.Gradient;

    /// <inheritdoc cref="DwBand.Suppress" />
    bool IDwReadOnlyBand.Suppress => this.Suppress;

    /// <inheritdoc cref="DwBand.HeightAutoSize" />
    bool IDwReadOnlyBand.HeightAutoSize => this.HeightAutoSize;

    /// <inheritdoc />
    internal override IDwTextBand Clone([NotNull] IDwExpressionManager exprManager) =>
        new DwBand(exprManager, this.BandType)
        {
            Brushmode = DwClone.Clone(this.Brushmode, exprManager),
            Color = DwClone.Clone(this.Color, exprManager),
            Height = DwClone.Clone(this.Height, exprManager),
            HeightAutoSize = this.HeightAutoSize,
            Level = this.Level,
            Pointer = DwClone.Clone(this.Pointer, exprManager),
            Suppress = this.Suppress,
            Transparency = DwClone.Clone(this.Transparency, exprManager),
            Gradient = DwClone.Clone(this.Gradient, exprManager),
            Text = this.Text,
        };
}
#pragma warning restore CS1591
