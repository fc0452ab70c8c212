/*
 * Fills an XML generation node with its Inline flag, publish path and resource base, each read as
 * an expression through the node's expression manager.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    class DwXmlGenParser : DwNodeParser<IDwXmlGen>
    {
        public override IDwXmlGen Parse(string syntax)
        {
            DwXmlGen gen = new DwXmlGen(new DwExpressionManager(null));
            TryParse(syntax, gen);
            return gen;
        }

        public override bool TryParse(DwSyntaxTree syntaxTree, IDwXmlGen node)
        {
            // The node must be a DwXmlGen, and a missing setting is passed on as an empty string.
            DwXmlGen gen = (DwXmlGen)node;
            gen.Inline = ParseExprNode<bool>(syntaxTree.GetValue("Inline"), gen.ExprManager);
            gen.PublishPath = ParseExprNode<string>(syntaxTree.GetValue("PublishPath"), gen.ExprManager);
            gen.ResourceBase = ParseExprNode<string>(syntaxTree.GetValue("ResourceBase"), gen.ExprManager);

            return true;
        }
    }
}
