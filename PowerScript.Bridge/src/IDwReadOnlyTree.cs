/*
 * Read-only tree settings: default expand level, indent, selection mode and the connector line and
 * icon flags are expressionable values.
 */
using DallaVo.Data;
using System.Collections.Generic;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyTree // Tree
	{
		// Read-only properties from Tree
		IReadOnlyExpressionable<int> DefaultExpandToLevel { get; }
		IReadOnlyExpressionable<int> Indent { get; }
		/// <summary>
		/// Levels is a plain list of per-level read-only settings, not an expressionable, so it is
		/// indexed through IReadOnlyList.
		/// </summary>
		IReadOnlyList<IDwReadOnlyTreeLevel> Levels { get; }
		IReadOnlyExpressionable<bool> SelectNodeByMouse { get; }
		IReadOnlyExpressionable<bool> ShowConnectLines { get; }
		IReadOnlyExpressionable<bool> ShowLeafNodeConnectLines { get; }
		IReadOnlyExpressionable<bool> ShowTreeNodeIcon { get; }
		IReadOnlyExpressionable<DwStateIconAlignMode> StateIconAlignMode { get; }
	}
}
