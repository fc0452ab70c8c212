/*
 * Writable XHTML export node with one setting, UseTemplate, an IExpressionable string.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwExportXhtml : IDwReadOnlyExportXhtml, IDwNode<IDwExportXhtml>, IDw<IDwExportXhtml>, IDw
{
    new IExpressionable<string> UseTemplate { get; set; }
}
