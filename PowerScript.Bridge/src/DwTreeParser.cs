/*
 * Fills a DwTree from its syntax tree. Expand level, indent and display flags are read as
 * expression nodes that share the tree's expression manager, and each child whose keyword is Level
 * becomes a DwTreeLevel.
 */
using System.Linq;
using DallaVo.Data;

namespace PowerScript.Bridge
{
    class DwTreeParser : DwNodeParser<IDwTree>
    {
        public override IDwTree Parse(string syntax)
        {
            DwTree tree = new DwTree(new DwExpressionManager(null));
            TryParse(syntax, tree);
            return tree;
        }

        public override bool TryParse(DwSyntaxTree syntaxTree, IDwTree node)
        {
            // The node must be a DwTree; otherwise the cast throws.
            DwTree tree = (DwTree)node;

            tree.DefaultExpandToLevel = ParseExprNode<int>(syntaxTree.GetValue("DefaultExpandToLevel"), tree.ExprManager);
            tree.Indent = ParseExprNode<int>(syntaxTree.GetValue("Indent"), tree.ExprManager);

            // Only keyword children marked Level are taken, and each new level is appended to
            // Levels in syntax order.
            foreach (DwSyntaxTree subTree in syntaxTree.Items.Where(m => m.Type == DwTokenType.Keyword &&
                                                                    m.Node == DwNodeType.Level))
            {
                DwTreeLevel level = ParseLevel(subTree, tree.ExprManager);
                tree.Levels.Add(level);
            }

            tree.SelectNodeByMouse = ParseExprNode<bool>(syntaxTree.GetValue("SelectNodeByMouse"), tree.ExprManager);
            tree.ShowConnectLines = ParseExprNode<bool>(syntaxTree.GetValue("ShowConnectLines"), tree.ExprManager);
            tree.ShowLeafNodeConnectLines = ParseExprNode<bool>(syntaxTree.GetValue("ShowLeafNodeConnectLines"), tree.ExprManager);
            tree.ShowTreeNodeIcon = ParseExprNode<bool>(syntaxTree.GetValue("ShowTreeNodeIcon"), tree.ExprManager);
            tree.StateIconAlignMode = ParseExprNode<DwStateIconAlignMode>(syntaxTree.GetValue("StateIconAlignMode"), tree.ExprManager);

            return true;
        }

        /// <summary>
        /// Reads only the two icon names of a level; both use the expression manager passed in, so
        /// levels share it with the owning tree.
        /// </summary>
        private DwTreeLevel ParseLevel(DwSyntaxTree tree, IDwExpressionManager exprManager)
        {
            DwTreeLevel level = new DwTreeLevel(exprManager);
            level.CollapsedTreeNodeIconName = ParseExprNode<string>(tree.GetValue("CollapsedTreeNodeIconName"), exprManager);
            level.ExpandedTreeNodeIconName = ParseExprNode<string>(tree.GetValue("ExpandedTreeNodeIconName"), exprManager);

            return level;
        }
    }
}
