/*
 * Base class for the node parsers. Each subclass implements Parse and the tree overload of
 * TryParse, while this class turns raw syntax into a tree and wraps values as expressions.
 */
using DallaVo.Data;
using RalmeLia.Data;

namespace PowerScript.Bridge;

/// <inheritdoc />
internal abstract class DwNodeParser<TNode> : IDwNodeParser<TNode>
    where TNode : IDwNode<TNode>
{
    protected readonly IDwSyntaxTreeParser _parser;

    public DwNodeParser()
    {
        _parser = new DwSyntaxTreeParser();
    }

    /// <inheritdoc />
    public abstract TNode Parse(string syntax);

    /// <inheritdoc />
    public bool TryParse(string syntax, TNode node)
    {
        var tree = _parser.Parse(syntax);
        
        var nodeTree = tree.Items.Find(m => m.Node == node.Node);
        // The found item only gates the call: when no item in tree.Items has the node's type,
        // false is returned and the tree overload never runs.
        return nodeTree != null && TryParse(tree, node);
    }

    /// <inheritdoc />
    public abstract bool TryParse(DwSyntaxTree syntaxTree, TNode node);

    protected IExpressionable<TType> ParseExprNode<TType>(string expression, IDwExpressionManager exprManager, bool expressionOnly = false)
    {
        return new Expressionable<TType>(expression, exprManager, expressionOnly);
    }
}
