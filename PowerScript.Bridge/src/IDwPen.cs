/*
 * Writable pen: color, line style and an unsigned width, each an IExpressionable value.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwPen : IDwReadOnlyPen, IDw<IDwPen>, IDw
{
    new IExpressionable<int> Color { get; set; }

    new IExpressionable<DwLineStyle> Style { get; set; }

    new IExpressionable<ushort> Width { get; set; }
}
