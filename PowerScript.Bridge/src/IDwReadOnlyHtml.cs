/*
 * Read-only HTML settings: Link, LinkTarget and ValueIsHTML are expressionable, while AppendedHTML
 * and LinkArgs are plain strings.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyHtml // DW.Html
	{
		// Read-only properties from DW.Html
		string AppendedHTML { get; }
		IReadOnlyExpressionable<string> Link { get; }
		string LinkArgs { get; }
		IReadOnlyExpressionable<string> LinkTarget { get; }
		IReadOnlyExpressionable<bool> ValueIsHTML { get; }
	}
}
