/*
 * Writable export settings holding replaceable Pdf, Xhtml and Xml nodes, and also serving as
 * IExportMeta.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwExport : IDwReadOnlyExport, IDw<IDwExport>, IDw, IExportMeta, IDw<IExportMeta>
{
    new IDwExportPdf Pdf { get; set; }

    new IDwExportXhtml Xhtml { get; set; }

    new IDwExportXml Xml { get; set; }
}
