/*
 * Reads a JavaScript generation node whose PublishPath and ResourceBase settings are both kept as
 * string expressions on the node's expression manager; Parse creates the node and fills it through
 * the base string TryParse.
 */
using DallaVo.Data;
using RalmeLia.Data;

namespace PowerScript.Bridge;

/// <inheritdoc />
internal class DwJsGenParser : DwNodeParser<IDwJsGen>
{
    /// <inheritdoc />
    public override IDwJsGen Parse(string syntax)
    {
        var result = new DwJsGen(new DwExpressionManager(null));
        TryParse(syntax, result);
        return result;
    }

    /// <inheritdoc />
    public override bool TryParse(DwSyntaxTree syntaxTree, IDwJsGen node)
    {
        var result = (DwJsGen)node;

        result.PublishPath = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwJsGen.PublishPath)), result.ExprManager);
        result.ResourceBase = ParseExprNode<string>(syntaxTree.GetValue(nameof(IDwJsGen.ResourceBase)), result.ExprManager);

        return true;
    }
}
