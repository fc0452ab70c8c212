using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlySparse // Sparse
	{
		// Read-only properties from Sparse
		IReadOnlyExpressionable<string> Names { get; }
	}
}
