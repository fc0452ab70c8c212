using DallaVo.Data;

namespace PowerScript.Bridge;

/// <summary>
/// Data export node of an editable DataWindow; its values are read only.
/// </summary>
public interface IDwData : IDwReadOnlyData, IDw<IDwData>, IDw
{
}
