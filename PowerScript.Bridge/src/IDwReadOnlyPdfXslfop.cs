using DallaVo.Data;

namespace PowerScript.Bridge
{
	public partial interface IDwReadOnlyPdfXslfop // Export.Pdf.Xslfop
	{
		// Read-only properties from Export.Pdf.Xslfop
		bool Print { get; }
	}
}
