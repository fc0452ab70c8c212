/*
 * Parses syntax text into a new TNode, or fills an existing one from text or from a DwSyntaxTree.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

internal interface IDwNodeParser<TNode>
{
    TNode Parse(string syntax);

    bool TryParse(string syntax, TNode node);

    bool TryParse(DwSyntaxTree syntaxTree, TNode node);
}
