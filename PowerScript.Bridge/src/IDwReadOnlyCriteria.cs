using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyCriteria // Criteria
	{
		// Read-only properties from Criteria
		bool Override_Edit { get; }
		/// <summary>
		/// Required is a plain bool here, not an expression.
		/// </summary>
		bool Required { get; }
	}
}
