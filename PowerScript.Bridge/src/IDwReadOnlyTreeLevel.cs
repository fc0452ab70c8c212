/*
 * Read-only icon names for collapsed and expanded nodes of one tree level, both string
 * expressionables.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyTreeLevel // Tree.Level
	{
		// Read-only properties from Tree.Level
		IReadOnlyExpressionable<string> CollapsedTreeNodeIconName { get; }
		IReadOnlyExpressionable<string> ExpandedTreeNodeIconName { get; }
	}
}
