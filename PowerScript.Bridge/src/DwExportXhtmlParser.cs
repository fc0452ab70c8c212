/*
 * Builds an XHTML export node from syntax text. Parse creates a fresh node with its own expression
 * manager and fills it through the base string TryParse. The tree overload reads UseTemplate as a
 * string expression. It then turns every item that is a Keyword with node type Template into a
 * template object and appends it to Templates in tree order.
 */
using DallaVo.Data;
using RalmeLia.Data;
using System;
using System.Linq;

namespace PowerScript.Bridge;

internal class DwExportXhtmlParser : DwNodeParser<IDwExportXhtml>
{
    public override IDwExportXhtml Parse(string syntax)
    {
        var result = new DwExportXhtml(new DwExpressionManager(null));
        TryParse(syntax, result);
        return result;
    }

    public override bool TryParse(DwSyntaxTree syntaxTree, IDwExportXhtml node)
    {
        var result = (DwExportXhtml)node;

        result.UseTemplate = ParseExprNode<string>(syntaxTree.GetValue("UseTemplate"), result.ExprManager);

        var templates = syntaxTree.Items.Where(m => m.Type == DwTokenType.Keyword && m.Node == DwNodeType.Template);
        foreach (var tmpl in templates)
        {
            var template = ParseTemplate(tmpl, result.ExprManager);
            result.Templates.Add(template);
        }

        return true;
    }

    /// <summary>
    /// Template fields are copied as plain strings, not wrapped as expressions, though each
    /// template still shares the export's expression manager.
    /// </summary>
    private DwXhtmlTemplate ParseTemplate(DwSyntaxTree tree, IDwExpressionManager exprManager)
    {
        var result = new DwXhtmlTemplate(exprManager);
        result.Name = tree.GetValue("Name");
        result.Comment = tree.GetValue("Comment");
        result.Xhtml = tree.GetValue("Xhtml");

        return result;
    }
}
