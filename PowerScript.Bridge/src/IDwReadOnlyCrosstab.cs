using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyCrosstab // Crosstab
	{
		// Read-only properties from XSource
		IReadOnlyExpressionable<string> Columns { get; }
		/// <summary>
		/// Columns, Rows and SourceNames are XSource properties; StaticMode and Values are Crosstab
		/// ones.
		/// </summary>
		IReadOnlyExpressionable<string> Rows { get; }
		IReadOnlyExpressionable<string> SourceNames { get; }
		// Read-only properties from Crosstab
		bool StaticMode { get; }
		IReadOnlyExpressionable<string> Values { get; }
	}
}
