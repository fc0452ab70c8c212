using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyXhtmlGen // XhtmlGen
	{
		// Read-only properties from XhtmlGen
		IReadOnlyExpressionable<string> Browser { get; }
	}
}
