using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyXsltGen // XsltGen
	{
		// Read-only properties from XsltGen
		IReadOnlyExpressionable<string> PublishPath { get; }
		/// <summary>
		/// PublishPath and ResourceBase are string expressions.
		/// </summary>
		IReadOnlyExpressionable<string> ResourceBase { get; }
	}
}
