/*
 * Writable band settings redeclared with new to add setters, and also an IDwNode<IDwBand>.
 * HeightAutoSize and Suppress are plain bools, so unlike Height or Color they take no
 * IExpressionable value.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwBand : IDwReadOnlyBand, IDwNode<IDwBand>, IDw<IDwBand>, IDw
{
    new IExpressionable<DwBrushModeType> Brushmode { get; set; }

    new IExpressionable<int> Color { get; set; }

    new IExpressionable<int> Height { get; set; }

    new bool HeightAutoSize { get; set; }

    new IExpressionable<string> Pointer { get; set; }

    new bool Suppress { get; set; }

    new IExpressionable<short> Transparency { get; set; }

    new IDwGradient Gradient { get; set; }
}
