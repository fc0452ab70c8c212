/*
 * Holds the XHTML export settings: a list of templates and an expression naming the template to
 * use. The template list starts empty on the syntax and manager paths. The list-taking
 * constructor, which Clone uses, fills a new list with a DwClone copy of each given template, so
 * the copy shares no list with the source. The read-only view casts the same list to a read-only
 * list of read-only templates rather than wrapping it.
 */
namespace PowerScript.Bridge;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DallaVo.Data;

#pragma warning disable CS1591
/// <summary>
/// TemplateCount reads Templates each time it is called, so it follows both replacements of the
/// list and edits to it.
/// </summary>
internal class DwExportXhtml : DwNode<IDwExportXhtml>, IDwExportXhtml
{
    /// <summary>
    /// Mutates instance of <see cref="IDwExportXhtml"/>
    /// </summary>
    public DwExportXhtml(string syntax)
        : base(syntax)
        => this.Templates = [];

    /// <summary>
    /// Mutates instance of <see cref="IDwExportXhtml"/>
    /// </summary>
    internal DwExportXhtml(IDwExpressionManager exprManager)
        : base(exprManager)
        => this.Templates = [];

    /// <summary>
    /// Mutates instance of <see cref="IDwExportXhtml"/>
    /// </summary>
    internal DwExportXhtml(IList<IDwXhtmlTemplate> templates, IDwExpressionManager exprManager)
        : base(exprManager)
        => this.Templates = [.. templates.Select(m => DwClone.Clone(m, exprManager))];

    /// <inheritdoc />
    public override DwNodeType Node => DwNodeType.ExportXhtml;

    /// <inheritdoc />
    public IExpressionable<string>? UseTemplate { get; set; }

    /// <inheritdoc />
    public IList<IDwXhtmlTemplate> Templates { get; set; }

    /// <inheritdoc />
    public int TemplateCount => this.Templates.Count;

    /// <inheritdoc cref="IDwExportXhtml.UseTemplate" />
    IReadOnlyExpressionable<string>? IDwReadOnlyExportXhtml.UseTemplate => this.UseTemplate;

    /// <inheritdoc cref="IDwExportXhtml.Templates" />
    IReadOnlyList<IDwReadOnlyXhtmlTemplate> IDwReadOnlyExportXhtml.Templates => (IReadOnlyList<IDwReadOnlyXhtmlTemplate>)this.Templates;

    /// <inheritdoc />
    internal override IDwExportXhtml Clone([NotNull] IDwExpressionManager exprManager) =>
        new DwExportXhtml(this.Templates, exprManager)
        {
            UseTemplate = DwClone.Clone(this.UseTemplate, exprManager),
        };
}
#pragma warning restore CS1591
