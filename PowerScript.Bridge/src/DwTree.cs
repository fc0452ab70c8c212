/*
 * Holds tree-view settings as expressionable flags and numbers plus an ordered list of tree
 * levels. Every constructor gives the node its own List of levels. The read-only view returns the
 * same expression objects and casts the level list. Clone rebuilds the levels and expressions
 * against a new expression manager.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DallaVo.Data;

namespace PowerScript.Bridge
{
    /// <summary>
    /// Represents the parameters that affect the appearance of a DataWindow tree view control.
    /// </summary>
    [DebuggerDisplay("{GetDebugText()}")]
    internal class DwTree : DwNode<IDwTree>, IDwTree
    {
        public DwTree(string syntax) : base(syntax)
        {
            Levels = new List<IDwTreeLevel>();
        }
        internal DwTree(IDwExpressionManager exprManager) : base(exprManager)
        {
            Levels = new List<IDwTreeLevel>();
        }

        internal DwTree(IList<IDwTreeLevel> levels, 
            IDwExpressionManager exprManager) : base(exprManager)
        {
            // The elements are copied into a new list, so adding or removing items in the caller's
            // list afterward leaves Levels unchanged. The level objects themselves remain the
            // caller's instances.
            Levels = new List<IDwTreeLevel>(levels);
        }

        public override DwNodeType Node => DwNodeType.Tree;

        public IExpressionable<int> DefaultExpandToLevel { get; set; }

        public IExpressionable<int> Indent { get; set; }

        /// <summary>
        /// Levels has a public setter, so any IList can replace the constructor's List; the
        /// read-only view and Clone both depend on what is stored here.
        /// </summary>
        public IList<IDwTreeLevel> Levels { get; set; }

        public IExpressionable<bool> SelectNodeByMouse { get; set; }

        public IExpressionable<bool> ShowConnectLines { get; set; }

        public IExpressionable<bool> ShowLeafNodeConnectLines { get; set; }

        public IExpressionable<bool> ShowTreeNodeIcon { get; set; }

        public IExpressionable<DwStateIconAlignMode> StateIconAlignMode { get; set; }

        #region IDwReadOnlyTree members

        IReadOnlyExpressionable<int> IDwReadOnlyTree.DefaultExpandToLevel => DefaultExpandToLevel;

        IReadOnlyExpressionable<int> IDwReadOnlyTree.Indent => Indent;

        IReadOnlyExpressionable<bool> IDwReadOnlyTree.SelectNodeByMouse => SelectNodeByMouse;  

        IReadOnlyExpressionable<bool> IDwReadOnlyTree.ShowConnectLines => ShowConnectLines;

        IReadOnlyExpressionable<bool> IDwReadOnlyTree.ShowLeafNodeConnectLines => ShowLeafNodeConnectLines; 

        IReadOnlyExpressionable<bool> IDwReadOnlyTree.ShowTreeNodeIcon => ShowTreeNodeIcon;

        IReadOnlyExpressionable<DwStateIconAlignMode> IDwReadOnlyTree.StateIconAlignMode => StateIconAlignMode;

        /// <summary>
        /// This explicit cast succeeds only when the stored list object also implements the
        /// read-only list interface for these element types. Otherwise reading this member throws
        /// InvalidCastException.
        /// </summary>
        IReadOnlyList<IDwReadOnlyTreeLevel> IDwReadOnlyTree.Levels => (IReadOnlyList<IDwReadOnlyTreeLevel>)Levels;
        #endregion

        /// <summary>
        /// Each level is cloned against the new manager, so the clone's levels are its own. All
        /// expression properties must be set before cloning.
        /// </summary>
        internal override IDwTree Clone(IDwExpressionManager exprManager)
        {
            // Each level must be a DwElement<IDwTreeLevel>, or the cast throws
            // InvalidCastException. The list built by ToList is then copied again by the
            // list-taking constructor.
            return new DwTree(Levels.Select(m => ((DwElement<IDwTreeLevel>)m).Clone(exprManager)).ToList(), exprManager)
            {
                DefaultExpandToLevel = DefaultExpandToLevel.Clone(exprManager),
                Indent = Indent.Clone(exprManager),
                SelectNodeByMouse = SelectNodeByMouse.Clone(exprManager),
                ShowConnectLines = ShowConnectLines.Clone(exprManager),
                ShowLeafNodeConnectLines = ShowLeafNodeConnectLines.Clone(exprManager),
                ShowTreeNodeIcon = ShowTreeNodeIcon.Clone(exprManager),
                StateIconAlignMode = StateIconAlignMode.Clone(exprManager)
            };
        }
    }
}
