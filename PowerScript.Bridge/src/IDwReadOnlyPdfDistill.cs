using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyPdfDistill // Export.Pdf.Distill
	{
		// Read-only properties from Export.Pdf.Distill
		bool CustomPostScript { get; }
	}
}
