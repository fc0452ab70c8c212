using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyTextBand : IDwReadOnlyBand // TextBand
	{
		// Read-only properties from TextBand
		string Text { get; }
	}
}
