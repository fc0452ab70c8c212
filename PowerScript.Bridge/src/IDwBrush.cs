/*
 * Writable brush: color and hatch, both IExpressionable values hiding the read-only members.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwBrush : IDwReadOnlyBrush, IDw<IDwBrush>, IDw
{
    new IExpressionable<int> Color { get; set; }

    new IExpressionable<DwBrushHatchType> Hatch { get; set; }
}
