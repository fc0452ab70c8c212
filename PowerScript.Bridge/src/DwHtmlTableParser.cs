/*
 * Reads HTML table settings from parsed syntax into a table node. The border, padding, spacing,
 * CSS, wrap and style sheet values become typed expressions on the node's expression manager,
 * while Width is read as a plain integer. Parse creates the node and runs the base string
 * TryParse.
 */
using DallaVo.Data;
using RalmeLia.Data;

namespace PowerScript.Bridge;

/// <inheritdoc />
internal class DwHtmlTableParser : DwNodeParser<IDwHtmlTable>
{
    /// <inheritdoc />
    public override IDwHtmlTable Parse(string syntax)
    {
        var result = new DwHtmlTable(new DwExpressionManager(null));
        TryParse(syntax, result);
        return result;
    }

    /// <inheritdoc />
    public override bool TryParse(DwSyntaxTree syntaxTree, IDwHtmlTable node)
    {
        var result = (DwHtmlTable)node;

        result.Border = ParseExprNode<short>(syntaxTree.GetValue(nameof(IDwHtmlTable.Border)), result.ExprManager);
        result.CellPadding = ParseExprNode<short>(syntaxTree.GetValue(nameof(IDwHtmlTable.CellPadding)), result.ExprManager);
        result.CellSpacing = ParseExprNode<short>(syntaxTree.GetValue(nameof(IDwHtmlTable.CellSpacing)), result.ExprManager);
        result.GenerateCss = ParseExprNode<bool>(syntaxTree.GetValue(nameof(IDwHtmlTable.GenerateCss)), result.ExprManager);
        result.NoWrap = ParseExprNode<bool>(syntaxTree.GetValue(nameof(IDwHtmlTable.NoWrap)), result.ExprManager);
        result.StyleSheet = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwHtmlTable.StyleSheet)), result.ExprManager);
        // Width goes through GetValue<int>, so unlike the other fields it is a fixed number and
        // cannot carry an expression.
        result.Width = syntaxTree.GetValue<int>(nameof(IDwHtmlTable.Width));

        return true;
    }
}
