/*
 * Holds HTML output settings, mixing plain strings (AppendedHTML, LinkArgs) with
 * expression-capable values (Link, LinkTarget, ValueIsHTML). Clone copies the plain strings and
 * clones each expression-capable value onto the new expression manager. None of those three is
 * created in the constructor, so they are null until assigned.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

internal class DwHtml : DwElement<IDwHtml>, IDwHtml {
    public DwHtml(IDwExpressionManager exprManager) : base(exprManager) {
    }

    public string AppendedHTML { get; set; }

    public IExpressionable<string> Link { get; set; }

    public string LinkArgs { get; set; }

    public IExpressionable<string> LinkTarget { get; set; }

    public IExpressionable<bool> ValueIsHTML { get; set; }

    string IDwReadOnlyHtml.AppendedHTML => AppendedHTML;

    IReadOnlyExpressionable<string> IDwReadOnlyHtml.Link => Link;

    string IDwReadOnlyHtml.LinkArgs => LinkArgs;

    IReadOnlyExpressionable<string> IDwReadOnlyHtml.LinkTarget => LinkTarget;

    IReadOnlyExpressionable<bool> IDwReadOnlyHtml.ValueIsHTML => ValueIsHTML;

    /// <inheritdoc />
    internal override IDwHtml Clone(IDwExpressionManager exprManager) => new DwHtml(exprManager) {
        AppendedHTML = AppendedHTML,
        Link = Link.Clone(exprManager),
        LinkArgs = LinkArgs,
        LinkTarget = LinkTarget.Clone(exprManager),
        ValueIsHTML = ValueIsHTML.Clone(exprManager)
    };
}
