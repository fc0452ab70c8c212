/*
 * Holds the collapsed and expanded node icon names for one tree level as nullable expressionable
 * strings, exposed read-only through IDwReadOnlyTreeLevel by returning the same instances.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
    internal class DwTreeLevel : DwElement<IDwTreeLevel>, IDwTreeLevel
    {
        public DwTreeLevel(IDwExpressionManager exprManager) : base(exprManager) { }

        public IExpressionable<string?>? CollapsedTreeNodeIconName { get; set; }
        public IExpressionable<string?>? ExpandedTreeNodeIconName { get; set; }

        IReadOnlyExpressionable<string?>? IDwReadOnlyTreeLevel.CollapsedTreeNodeIconName => CollapsedTreeNodeIconName;
        IReadOnlyExpressionable<string?>? IDwReadOnlyTreeLevel.ExpandedTreeNodeIconName => ExpandedTreeNodeIconName;

        /// <summary>
        /// Builds a new level on the given manager and clones both icon names through the Clone
        /// extension, so the copy resolves its expressions against that manager.
        /// </summary>
        internal override IDwTreeLevel Clone(IDwExpressionManager exprManager) => new DwTreeLevel(exprManager)
        {
            CollapsedTreeNodeIconName = CollapsedTreeNodeIconName.Clone(exprManager),
            ExpandedTreeNodeIconName = ExpandedTreeNodeIconName.Clone(exprManager)
        };
    }
}
