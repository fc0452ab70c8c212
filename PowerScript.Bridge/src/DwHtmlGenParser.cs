/*
 * Fills an HTML generation node from parsed syntax, reading each setting under the key spelled
 * like its interface property. All but one value are wrapped as typed expressions tied to the
 * node's expression manager; PagingMethod is read directly as a fixed enum value. Parse creates
 * the node with a new expression manager and delegates to the base string TryParse, which first
 * checks that the syntax contains this node type.
 */
using DallaVo.Data;
using RalmeLia.Data;

namespace PowerScript.Bridge;

/// <inheritdoc />
internal class DwHtmlGenParser : DwNodeParser<IDwHtmlGen>
{
    /// <inheritdoc />
    public override IDwHtmlGen Parse(string syntax)
    {
        // The node is returned whether or not TryParse found its section, so its defaults stay in
        // place when it did not.
        var result = new DwHtmlGen(new DwExpressionManager(null));
        TryParse(syntax, result);
        return result;
    }

    /// <inheritdoc />
    public override bool TryParse(DwSyntaxTree syntaxTree, IDwHtmlGen node)
    {
        // Direct cast: any other IDwHtmlGen implementation throws InvalidCastException here.
        var result = (DwHtmlGen)node;

        // Keys come from nameof, so renaming an interface property also changes the syntax key
        // that is looked up.
        result.Browser = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwHtmlGen.Browser)), result.ExprManager);
        result.ClientComputedFields = ParseExprNode<bool>(syntaxTree.GetValue(nameof(IDwHtmlGen.ClientComputedFields)), result.ExprManager);
        result.ClientEvents = ParseExprNode<bool>(syntaxTree.GetValue(nameof(IDwHtmlGen.ClientEvents)), result.ExprManager);
        result.ClientFormatting = ParseExprNode<bool>(syntaxTree.GetValue(nameof(IDwHtmlGen.ClientFormatting)), result.ExprManager);
        result.ClientScriptable = ParseExprNode<bool>(syntaxTree.GetValue(nameof(IDwHtmlGen.ClientScriptable)), result.ExprManager);
        result.ClientValidation = ParseExprNode<bool>(syntaxTree.GetValue(nameof(IDwHtmlGen.ClientValidation)), result.ExprManager);
        result.CommonJsFile = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwHtmlGen.CommonJsFile)), result.ExprManager);
        result.DateJsFile = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwHtmlGen.DateJsFile)), result.ExprManager);
        result.EncodeSelfLinkArgs = ParseExprNode<bool>(syntaxTree.GetValue(nameof(IDwHtmlGen.EncodeSelfLinkArgs)), result.ExprManager);
        result.GenerateDddwFrames = ParseExprNode<bool>(syntaxTree.GetValue(nameof(IDwHtmlGen.GenerateDddwFrames)), result.ExprManager);
        result.GenerateJavaScript = ParseExprNode<bool>(syntaxTree.GetValue(nameof(IDwHtmlGen.GenerateJavaScript)), result.ExprManager);
        result.HtmlVersion = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwHtmlGen.HtmlVersion)), result.ExprManager);
        result.NetscapeLayers = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwHtmlGen.NetscapeLayers)), result.ExprManager);
        result.NumberJsFile = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwHtmlGen.NumberJsFile)), result.ExprManager);
        result.ObjectName = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwHtmlGen.ObjectName)), result.ExprManager);
        result.PageSize = ParseExprNode<int>(syntaxTree.GetValue(nameof(IDwHtmlGen.PageSize)), result.ExprManager);
        // Read with GetValue<T> instead of ParseExprNode, so PagingMethod is a plain enum value
        // and not an expression.
        result.PagingMethod = syntaxTree.GetValue<DwWebPagingMethod>(nameof(IDwHtmlGen.PagingMethod));
        result.ResourceBase = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwHtmlGen.ResourceBase)), result.ExprManager);
        result.SelfLink = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwHtmlGen.SelfLink)), result.ExprManager);
        result.SelfLinkArgs = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwHtmlGen.SelfLinkArgs)), result.ExprManager);
        result.StringJsFile = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwHtmlGen.StringJsFile)), result.ExprManager);
        result.TabIndexBase = ParseExprNode<short>(syntaxTree.GetValue(nameof(IDwHtmlGen.TabIndexBase)), result.ExprManager);
        result.UserJsFile = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwHtmlGen.UserJsFile)), result.ExprManager);

        // Returns true unconditionally; the only false outcome comes from the base string overload
        // when the node is absent.
        return true;
    }
}
