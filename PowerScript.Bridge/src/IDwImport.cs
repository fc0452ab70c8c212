/*
 * Writable import settings exposing a replaceable Xml node, and also serving as IImportMeta.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwImport : IDwReadOnlyImport, IDw<IDwImport>, IDw, IImportMeta, IDw<IImportMeta>
{
    new IDwImportXml Xml { get; set; }
}
