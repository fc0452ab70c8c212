/*
 * Fills an XSLT generation node with its publish path and resource base, read as string
 * expressions through the node's expression manager.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    class DwXsltGenParser : DwNodeParser<IDwXsltGen>
    {
        public override IDwXsltGen Parse(string syntax)
        {
            DwXsltGen gen = new DwXsltGen(new DwExpressionManager(null));
            TryParse(syntax, gen);
            return gen;
        }

        public override bool TryParse(DwSyntaxTree syntaxTree, IDwXsltGen node)
        {
            // The node must be a DwXsltGen or the cast throws, and TryParse always reports true.
            DwXsltGen gen = (DwXsltGen)node;
            gen.PublishPath = ParseExprNode<string>(syntaxTree.GetValue("PublishPath"), gen.ExprManager);
            gen.ResourceBase = ParseExprNode<string>(syntaxTree.GetValue("ResourceBase"), gen.ExprManager);

            return true;
        }
    }
}
