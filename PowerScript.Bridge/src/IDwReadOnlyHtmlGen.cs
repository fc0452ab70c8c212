/*
 * Read-only HTML generation settings. Every member except PagingMethod is an expressionable value:
 * client feature flags, script file names, self-link settings, page size, object name and tab
 * index base.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyHtmlGen // HtmlGen
	{
		// Read-only properties from HtmlGen
		IReadOnlyExpressionable<string> Browser { get; }
		IReadOnlyExpressionable<bool> ClientComputedFields { get; }
		IReadOnlyExpressionable<bool> ClientEvents { get; }
		IReadOnlyExpressionable<bool> ClientFormatting { get; }
		IReadOnlyExpressionable<bool> ClientScriptable { get; }
		IReadOnlyExpressionable<bool> ClientValidation { get; }
		/// <summary>
		/// CommonJsFile, DateJsFile, NumberJsFile, StringJsFile and UserJsFile are parallel string
		/// expressionables for script file names.
		/// </summary>
		IReadOnlyExpressionable<string> CommonJsFile { get; }
		IReadOnlyExpressionable<string> DateJsFile { get; }
		/// <summary>
		/// EncodeSelfLinkArgs belongs with SelfLink and SelfLinkArgs further down.
		/// </summary>
		IReadOnlyExpressionable<bool> EncodeSelfLinkArgs { get; }
		IReadOnlyExpressionable<bool> GenerateDddwFrames { get; }
		IReadOnlyExpressionable<bool> GenerateJavaScript { get; }
		IReadOnlyExpressionable<string> HtmlVersion { get; }
		IReadOnlyExpressionable<string> NetscapeLayers { get; }
		IReadOnlyExpressionable<string> NumberJsFile { get; }
		IReadOnlyExpressionable<string> ObjectName { get; }
		IReadOnlyExpressionable<int> PageSize { get; }
		/// <summary>
		/// Unlike its neighbors, PagingMethod is a fixed DwWebPagingMethod value, not an
		/// expressionable.
		/// </summary>
		DwWebPagingMethod PagingMethod { get; }
		IReadOnlyExpressionable<string> ResourceBase { get; }
		IReadOnlyExpressionable<string> SelfLink { get; }
		IReadOnlyExpressionable<string> SelfLinkArgs { get; }
		IReadOnlyExpressionable<string> StringJsFile { get; }
		IReadOnlyExpressionable<short> TabIndexBase { get; }
		IReadOnlyExpressionable<string> UserJsFile { get; }
	}
}
