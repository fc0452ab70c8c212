
/*
 * Clones an IDw node through its DwElement Clone, returning the node type's default for null.
 */
namespace DallaVo.Data
{
    internal static class DwClone
    {
        public static TNode Clone<TNode>(this IDw<TNode> dw, IDwExpressionManager exprManager)
        {
            if (dw == null) return default(TNode);
            return ((DwElement<TNode>)dw).Clone(exprManager);
        }
    }
}
