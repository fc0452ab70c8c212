using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyImportXml // Import.Xml
	{
		// Read-only properties from Import.Xml
		bool Trace { get; }
		string TraceFile { get; }
		/// <summary>
		/// Trace and TraceFile are plain values; UseTemplate can be an expression.
		/// </summary>
		IReadOnlyExpressionable<string> UseTemplate { get; }
	}
}
