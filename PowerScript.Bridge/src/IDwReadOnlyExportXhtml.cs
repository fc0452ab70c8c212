using DallaVo.Data;
using System.Collections.Generic;

namespace PowerScript.Bridge
{
	#region ReadOnlyExportXhtml interface

	public partial interface IDwReadOnlyExportXhtml // Export.Xhtml
	{
		// Read-only properties from Export.Xhtml
		IReadOnlyExpressionable<string> UseTemplate { get; }
		// Read-only properties from _Collection.Templates
		IReadOnlyList<IDwReadOnlyXhtmlTemplate> Templates { get; }
		// Read-only properties from _Collection.Count
		int TemplateCount { get; }
	}

	#endregion
}
