/*
 * Builds a button node from syntax. The shared text-control properties are parsed first, then the
 * button's own settings are read. Some become typed expressions on the node's expression manager,
 * while DefaultPicture, OriginalSize, SuppressEventProcessing and TabSequence are read as fixed
 * values. Parse creates the node and fills it through the string TryParse, returning it even if
 * the button section is missing.
 */
using DallaVo.Data;
using RalmeLia.Data;

namespace PowerScript.Bridge;

/// <inheritdoc/>
internal class DwoButtonParser : DwoControlBaseParser<IDwoButton>, IDwNodeParser<IDwoButton>
{
    /// <inheritdoc/>
    public override IDwoButton Parse(string syntax)
    {
        var result = new DwoButton(new DwExpressionManager(null));
        TryParse(syntax, result);
        return result;
    }

    /// <inheritdoc/>
    public override bool TryParse(DwSyntaxTree syntaxTree, IDwoButton node)
    {
        var result = (DwoButton)node;

        ParseTextControlProperty(syntaxTree, result);

        result.DefaultPicture = syntaxTree.GetValue<bool>(nameof(IDwoButton.DefaultPicture));
        // Enabled and Width are set after ParseTextControlProperty, so these values replace
        // anything that call assigned to them.
        result.Enabled = ParseExprNode<bool>(syntaxTree.GetValue(nameof(IDwoButton.Enabled)), result.ExprManager);
        result.Filename = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwoButton.Filename)), result.ExprManager);
        result.Height = ParseExprNode<int>(syntaxTree.GetValue(nameof(IDwoButton.Height)), result.ExprManager);
        result.HTextAlign = ParseExprNode<DwHTextAlignType>(syntaxTree.GetValue(nameof(IDwoButton.HTextAlign)), result.ExprManager);
        result.OriginalSize = syntaxTree.GetValue<bool>(nameof(IDwoButton.OriginalSize));
        result.SuppressEventProcessing = syntaxTree.GetValue<bool>(nameof(IDwoButton.SuppressEventProcessing));
        // TabSequence is a plain short from GetValue<T>, not an expression.
        result.TabSequence = syntaxTree.GetValue<short>(nameof(IDwoButton.TabSequence));
        result.Text = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwoButton.Text)), result.ExprManager);
        result.VTextAlign = ParseExprNode<DwVTextAlignType>(syntaxTree.GetValue(nameof(IDwoButton.VTextAlign)), result.ExprManager);
        result.Width = ParseExprNode<int>(syntaxTree.GetValue(nameof(IDwoButton.Width)), result.ExprManager);

        return true;
    }
}
