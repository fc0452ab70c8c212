/*
 * Holds the crosstab settings of a layout node. The columns, rows, source names and values are
 * expression-capable strings, and StaticMode is a plain flag. The node is created from syntax text
 * or from an existing expression manager, and each writable member is echoed through the read-only
 * crosstab interface by explicit members that return the same objects. Clone builds a new crosstab
 * on the target expression manager, cloning every expression through DwClone and copying
 * StaticMode as is.
 */
namespace PowerScript.Bridge;

using System.Diagnostics.CodeAnalysis;
using DallaVo.Data;

#pragma warning disable CS1591
/// <summary>
/// Node is fixed to DwNodeType.Crosstab rather than stored, so a clone reports the same node type
/// without copying it.
/// </summary>
internal class DwCrosstab : DwNode<IDwCrosstab>, IDwCrosstab
{
    /// <summary>
    /// Mutates instance of <see cref="IDwCrosstab"/>
    /// </summary>
    public DwCrosstab(string syntax)
        : base(syntax)
    { }

    /// <summary>
    /// Mutates instance of <see cref="IDwCrosstab"/>
    /// </summary>
    internal DwCrosstab(IDwExpressionManager exprManager)
        : base(exprManager)
    { }

    /// <inheritdoc />
    public override DwNodeType Node => DwNodeType.Crosstab;

    /// <inheritdoc />
    public IExpressionable<string>? Columns { get; set; }

    /// <inheritdoc />
    public IExpressionable<string>? Rows { get; set; }

    /// <inheritdoc />
    public IExpressionable<string>? SourceNames { get; set; }

    /// <inheritdoc />
    public bool StaticMode { get; set; }

    /// <inheritdoc />
    public IExpressionable<string>? Values { get; set; }

    /// <inheritdoc cref="IDwCrosstab.Columns" />
    IReadOnlyExpressionable<string>? IDwReadOnlyCrosstab.Columns => this.Columns;

    /// <inheritdoc cref="IDwCrosstab.Rows" />
    IReadOnlyExpressionable<string>? IDwReadOnlyCrosstab.Rows => this.Rows;

    /// <inheritdoc cref="IDwCrosstab.SourceNames" />
    IReadOnlyExpressionable<string>? IDwReadOnlyCrosstab.SourceNames => this.SourceNames;

    /// <inheritdoc />
    bool IDwReadOnlyCrosstab.StaticMode => this.StaticMode;

    /// <inheritdoc cref="IDwCrosstab.Values" />
    IReadOnlyExpressionable<string>? IDwReadOnlyCrosstab.Values => this.Values;

    /// <inheritdoc />
    internal override IDwCrosstab Clone([NotNull] IDwExpressionManager exprManager) =>
        new DwCrosstab(exprManager)
        {
            Columns = DwClone.Clone(this.Columns, exprManager),
            Rows = DwClone.Clone(this.Rows, exprManager),
            SourceNames = DwClone.Clone(this.SourceNames, exprManager),
            StaticMode = this.StaticMode,
            Values = DwClone.Clone(this.Values, exprManager),
        };
}
#pragma warning restore CS1591
