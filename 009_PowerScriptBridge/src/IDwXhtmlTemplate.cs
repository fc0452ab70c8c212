using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Writable XHTML template. Name is a plain string, not an expression.
/// </summary>
public interface IDwXhtmlTemplate : IDwReadOnlyXhtmlTemplate, IDw<IDwXhtmlTemplate>, IDw
{
    new string Name { get; set; }
}
