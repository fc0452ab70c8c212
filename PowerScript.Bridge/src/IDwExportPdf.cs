/*
 * Writable PDF export node: Method holds a DwPdfMethod, beside settable Distill, NativePdf and
 * Xslfop sub-objects.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwExportPdf : IDwReadOnlyExportPdf, IDwNode<IDwExportPdf>, IDw<IDwExportPdf>, IDw
{
    new IDwPdfDistill Distill { get; set; }

    new DwPdfMethod Method { get; set; }

    new IDwNativePdf NativePdf { get; set; }

    new IDwPdfXslfop Xslfop { get; set; }
}
