/*
 * Writable background: brush mode, color, mode and transparency as IExpressionable values, plus a
 * replaceable IDwGradient.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwBackground : IDwReadOnlyBackground, IDw<IDwBackground>, IDw
{
    new IExpressionable<DwBrushModeType> BrushMode { get; set; }

    new IExpressionable<int> Color { get; set; }

    new IExpressionable<short> Mode { get; set; }

    new IExpressionable<short> Transparency { get; set; }

    new IDwGradient Gradient { get; set; }
}
