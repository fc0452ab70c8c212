/*
 * Read-only CSS generation settings; the publish path, resource base and session flag are all
 * expressionable values.
 */
using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyCssGen // CssGen
	{
		// Read-only properties from CssGen
		IReadOnlyExpressionable<string> PublishPath { get; }
		IReadOnlyExpressionable<string> ResourceBase { get; }
		IReadOnlyExpressionable<bool> SessionSpecific { get; }
	}
}
