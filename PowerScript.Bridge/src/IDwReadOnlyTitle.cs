using DallaVo.Data;

namespace PowerScript.Bridge
{
	#region ReadOnlyTitle interface

	public partial interface IDwReadOnlyTitle : IReadOnlyExpressionable<string> // Title
	{
		// Read-only properties from Title
		IDwReadOnlyDispAttr DispAttr { get; }
	}

	#endregion
}
