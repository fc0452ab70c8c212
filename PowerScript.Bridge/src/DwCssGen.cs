/*
 * Holds the CSS generation settings of a layout node as three expression-capable values: a publish
 * path, a resource base and a session-specific flag. It is created from syntax text or from an
 * expression manager. The read-only interface sees the same value objects through explicit
 * members, and Clone rebuilds all three against a target expression manager via DwClone.
 */
namespace PowerScript.Bridge;

using DallaVo.Data;

#pragma warning disable CS1591
/// <summary>
/// Node is fixed to DwNodeType.CssGen, and all three values start as null until they are assigned.
/// </summary>
internal class DwCssGen : DwNode<IDwCssGen>, IDwCssGen
{
    /// <summary>
    /// Mutates instance of <see cref="IDwCssGen"/>
    /// </summary>
    public DwCssGen(string syntax)
        : base(syntax)
    { }

    /// <summary>
    /// Mutates instance of <see cref="IDwCssGen"/>
    /// </summary>
    internal DwCssGen(IDwExpressionManager exprManager)
        : base(exprManager)
    { }

    /// <inheritdoc />
    public override DwNodeType Node => DwNodeType.CssGen;

    /// <inheritdoc />
    public IExpressionable<string>? PublishPath { get; set; }

    /// <inheritdoc />
    public IExpressionable<string>? ResourceBase { get; set; }

    /// <inheritdoc />
    public IExpressionable<bool>? SessionSpecific { get; set; }

    /// <inheritdoc cref="IDwCssGen.PublishPath" />
    IReadOnlyExpressionable<string>? IDwReadOnlyCssGen.PublishPath => this.PublishPath;

    /// <inheritdoc cref="IDwCssGen.ResourceBase" />
    IReadOnlyExpressionable<string>? IDwReadOnlyCssGen.ResourceBase => this.ResourceBase;

    /// <inheritdoc cref="IDwCssGen.SessionSpecific" />
    IReadOnlyExpressionable<bool>? IDwReadOnlyCssGen.SessionSpecific => this.SessionSpecific;

    /// <inheritdoc />
    internal override IDwCssGen Clone(IDwExpressionManager exprManager) =>
        new DwCssGen(exprManager)
        {
            PublishPath = DwClone.Clone(this.PublishPath, exprManager),
            ResourceBase = DwClone.Clone(this.ResourceBase, exprManager),
            SessionSpecific = DwClone.Clone(this.SessionSpecific, exprManager),
        };
}
#pragma warning restore CS1591
