/*
 * Reads a sparse node: Parse creates a DwSparse with its own expression manager and fills Names
 * from the tree's Names value, bound to that manager, and TryParse always reports success.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwSparseParser : DwNodeParser<IDwSparse>
    {
        public override IDwSparse Parse(string syntax)
        {
            var item = new DwSparse(new DwExpressionManager(null));
            TryParse(syntax, item);
            return item;
        }

        public override bool TryParse(DwSyntaxTree syntaxTree, IDwSparse node)
        {
            var obj = (DwSparse)node;

            // 设置对象 Names
            obj.Names = ParseExprNode<string>(syntaxTree.GetValue("Names"), obj.ExprManager);

            return true;
        }
    }
}
