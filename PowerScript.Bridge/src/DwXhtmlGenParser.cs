/*
 * Fills an XHTML generation node with its Browser setting, read as a string expression tied to the
 * node's own expression manager, which Parse creates fresh.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    class DwXhtmlGenParser : DwNodeParser<IDwXhtmlGen>
    {
        public override IDwXhtmlGen Parse(string syntax)
        {
            DwXhtmlGen gen = new DwXhtmlGen(new DwExpressionManager(null));
            TryParse(syntax, gen);
            return gen;
        }

        public override bool TryParse(DwSyntaxTree syntaxTree, IDwXhtmlGen node)
        {
            DwXhtmlGen gen = (DwXhtmlGen)node;
            gen.Browser = ParseExprNode<string>(syntaxTree.GetValue("Browser"), gen.ExprManager);

            return true;
        }
    }
}
