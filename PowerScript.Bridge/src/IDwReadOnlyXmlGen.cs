/*
 * Read-only XML generation settings: an Inline flag plus publish path and resource base, all
 * expressionable values.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyXmlGen // XmlGen
	{
		// Read-only properties from XmlGen
		IReadOnlyExpressionable<bool> Inline { get; }
		IReadOnlyExpressionable<string> PublishPath { get; }
		IReadOnlyExpressionable<string> ResourceBase { get; }
	}
}
