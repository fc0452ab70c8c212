/*
 * Read-only XML export settings: four expressionable options for head groups, whitespace and
 * metadata, then the template list, its count and the expressionable UseTemplate string.
 */
using DallaVo.Data;
using System.Collections.Generic;

namespace PowerScript.Bridge
{
	#region ReadOnlyExportXml interface

	public partial interface IDwReadOnlyExportXml // Export.Xml
	{
		// Read-only properties from Export.Xml
		IReadOnlyExpressionable<bool> HeadGroups { get; }
		IReadOnlyExpressionable<bool> IncludeWhitespace { get; }
		IReadOnlyExpressionable<DwXmlMetaDataType> MetaDataType { get; }
		IReadOnlyExpressionable<DwXmlSaveMetaDataType> SaveMetaData { get; }
		// Read-only properties from _Collection.Count
		int TemplateCount { get; }
		/// <summary>
		/// TemplateCount is exposed separately from Templates, even though Templates, as an
		/// IReadOnlyList, also has its own Count.
		/// </summary>
		IReadOnlyList<IDwReadOnlyXmlTemplate> Templates { get; }
		IReadOnlyExpressionable<string> UseTemplate { get; }
	}

	#endregion
}
