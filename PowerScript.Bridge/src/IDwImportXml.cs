/*
 * Writable XML import node: Trace and TraceFile are plain values, and UseTemplate is an
 * IExpressionable string.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwImportXml : IDwReadOnlyImportXml, IDwNode<IDwImportXml>, IDw<IDwImportXml>, IDw, IImportXmlMeta, IDw<IImportXmlMeta>
{
    new bool Trace { get; set; }

    new string TraceFile { get; set; }

    new IExpressionable<string> UseTemplate { get; set; }
}
