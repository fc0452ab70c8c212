using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyJsGen // JsGen
	{
		// Read-only properties from JsGen
		IReadOnlyExpressionable<string> PublishPath { get; }
		/// <summary>
		/// PublishPath and ResourceBase are string expressions.
		/// </summary>
		IReadOnlyExpressionable<string> ResourceBase { get; }
	}
}
