using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Writable XHTML template.
/// </summary>
public interface IDwXhtmlTemplate : IDwReadOnlyXhtmlTemplate, IDw<IDwXhtmlTemplate>, IDw
{
}
