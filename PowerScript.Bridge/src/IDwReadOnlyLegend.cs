using DallaVo.Data;

namespace PowerScript.Bridge
{
	#region ReadOnlyLegend interface

	public partial interface IDwReadOnlyLegend : IReadOnlyExpressionable<DwLegendLocationType> // Legend
	{
		// Read-only properties from Graph.Legend
		IDwReadOnlyDispAttr DispAttr { get; }
	}

	#endregion
}
